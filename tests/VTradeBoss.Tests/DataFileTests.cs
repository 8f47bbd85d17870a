/*
 * Checks the two workbooks SymbolDataService loads when it is constructed: the map from strategy
 * number to account, and the channel list. The first test reads the files the program ships and
 * compares them with ServiceTests.Data. The others write workbooks with NPOI into a scratch
 * directory. ReadFrom then points XDG_CONFIG_HOME at that directory around the constructor, so the
 * variable must be set before construction and restored after it.
 */
using System;
using System.IO;
using System.Linq;
using GALMEZA.Service.Storage;
using NPOI.XSSF.UserModel;
using Xunit;

namespace VTradeBoss.Tests
{
    /// <summary>The data files behind the sign-in, as SymbolDataService reads them.</summary>
    [Collection("App")]
    public class DataFileTests
    {
        [Fact]
        public void Shipped_files_map_each_strategy_number_to_its_account_and_list_the_channels()
        {
            // The constructor does the reading; nothing else is called before the fields are
            // checked.
            var service = new SymbolDataService();
            foreach (var boss in ServiceTests.Data["bosses"])
                Assert.Equal((string)boss["account"], service.strategyNoAccountDic[(string)boss["strategyno"]].account);
            var hk = service.channelInfos.First();
            Assert.Equal((1, "hk", 2, 1), (hk.number, hk.channelName, hk.channelCodePro, hk.channelCodeBoss));
        }

        [Fact]
        public void Without_the_workbook_the_map_is_empty_not_null()
        {
            var service = ReadFrom(dir => { });
            Assert.NotNull(service.strategyNoAccountDic);
            Assert.Empty(service.strategyNoAccountDic);
        }

        [Fact]
        public void Rows_are_read_by_the_rules_of_the_two_readers()
        {
            var service = ReadFrom(dir =>
            {
                // These cells are text, so the reader has to parse them: "1.3800000009E+10" must
                // come back as "13800000009" and " 9002 " as "9002".
                Sheet(Path.Combine(dir, "boss_strategyno_account.xlsx"),
                    new object[] { "account", "strategyno", "checkvpn", "checkip" },
                    new object[] { "1.3800000009E+10", "9001", "false", null },   // exponent text; a blank check is true
                    new object[] { "13800000001", "9001", "false", "false" },    // the same strategy number: the first row wins
                    new object[] { " 60000003 ", " 9002 ", "True", "false" });
                // Numbers are passed as doubles so that Sheet stores them as numeric cells.
                Sheet(Path.Combine(dir, "channellist.xlsx"),
                    new object[] { "number", "numberName", "channelName", "channelCodePro", "channelCodeBoss" },
                    new object[] { 1d, "港股", "hk", 2d, 1d },
                    new object[] { null, "空", "none", 9d, 9d },                 // no number: the row is skipped
                    new object[] { 2d, "港股二", "hk2", null, "=1+1" });         // a missing cell: the rest of the row loads; a formula gives its result
            });
            var map = service.strategyNoAccountDic;
            // Traced: the first 9001 row gives account 13800000009, checkvpn false and, from its
            // blank cell, checkip true.
            Assert.Equal(("13800000009", false, true), (map["9001"].account, map["9001"].checkvpn, map["9001"].checkip));
            Assert.Equal(("60000003", true, false), (map["9002"].account, map["9002"].checkvpn, map["9002"].checkip));
            // The row without a number is absent; hk2 gets Pro code 0 from its missing cell and
            // Boss code 2 from "=1+1".
            Assert.Equal(new[] { ("hk", 2, 1), ("hk2", 0, 2) }, service.channelInfos.Select(c => (c.channelName, c.channelCodePro, c.channelCodeBoss)));
        }

        /// <summary>Reads a scratch ApplicationData (Mono takes it from XDG_CONFIG_HOME).</summary>
        static SymbolDataService ReadFrom(Action<string> write)
        {
            // Saved so that the finally block restores the caller's value, null included, for
            // later tests.
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // A new GUID-named root on each call keeps calls from reading each other's files.
            string root = Path.Combine(Path.GetTempPath(), "t23-" + Guid.NewGuid().ToString("N"));
            write(Directory.CreateDirectory(Path.Combine(root, "VTradeBoss")).FullName);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
            try { return new SymbolDataService(); }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                // This runs only after the constructor has finished reading, and the recursive
                // delete removes the workbooks too.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Writes one sheet with one row per array. A double becomes a numeric cell, and a string
        /// starting with "=" becomes a formula without the "=". Any other string becomes a text
        /// cell, and null creates no cell at all.
        /// </summary>
        static void Sheet(string path, params object[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] is double d) row.CreateCell(c).SetCellValue(d);
                    else if (rows[r][c] is string f && f.StartsWith("=")) row.CreateCell(c).SetCellFormula(f.Substring(1));
                    else if (rows[r][c] != null) row.CreateCell(c).SetCellValue((string)rows[r][c]);
            }
            // Evaluating before writing stores each formula's result in the file.
            book.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            using (var file = File.Create(path)) book.Write(file);
        }
    }
}
