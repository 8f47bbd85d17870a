/*
 * Opens the table windows through FormNavi's buttons after a trade login of boss 8001, and checks
 * what their DrwTable shows against lists built once from data.json. Each test opens its window
 * with Open and waits through Shows until the rows match. The test then presses buttons,
 * page-strip entries or expand icons, and reads the private fields the window fills. ClickAt sends
 * a left click to the form and records the cell that the table's CellMouseClick event reports,
 * which lets the last two tests check row geometry under an expanded row and column indexes when
 * columns are hidden. Every test closes its window in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using Newtonsoft.Json.Linq;
using StandIn;
using VTradeBoss.Forms;
using Xunit;

namespace VTradeBoss.Tests
{
    /// <summary>
    /// J4, J6, J7, J8: the table windows FormNavi opens, against the stand-in's data of boss 8001;
    /// then the rules of DrwTable they rest on.
    /// </summary>
    [Collection("App")]
    public class TableTests
    {
        /// <summary>
        /// The same resource ServiceTests reads, parsed separately for this class.
        /// </summary>
        static readonly JObject Data = JObject.Parse(new StreamReader(typeof(StandInServer).Assembly.GetManifestResourceStream("data.json")).ReadToEnd());
        static readonly JToken Boss = Data["bosses"].First(b => (string)b["strategyno"] == "8001");
        static readonly List<JToken> Dealers = Data["dealers"].Where(d => (string)d["boss"] == (string)Boss["account"]).ToList();
        static readonly List<JToken> Positions = Data["positions"].Where(p => Dealers.Any(d => (int)d["id"] == (int)p["dealer"])).ToList();
        /// <summary>
        /// An order is today's when "day" is absent or 0; only orders of boss 8001's dealers are
        /// kept.
        /// </summary>
        static readonly List<JToken> Orders = Data["orders"].Where(o => Dealers.Any(d => (int)d["id"] == (int)o["dealer"]) && (int?)o["day"] is null or 0).ToList();
        /// <summary>Positions per stock and side, in the order the stand-in lists them: the rows of 持仓管理.</summary>
        static readonly List<IGrouping<string, JToken>> Stocks = Positions.GroupBy(p => (string)p["stock"] + ((int)p["qty"] > 0 ? "+" : "-")).ToList();

        /// <summary>
        /// Builds "alias(account)", the form dealerBasicInfo takes; alias A and account 100 give
        /// "A(100)".
        /// </summary>
        static string Basic(JToken dealer) => $"{dealer["alias"]}({dealer["account"]})";

        /// <summary>
        /// An order's key from data: dealer alias, stock and time, separated by spaces.
        /// </summary>
        static string Key(JToken order) => Dealers.First(d => (int)d["id"] == (int)order["dealer"])["alias"] + " " + order["stock"] + " " + order["time"];

        /// <summary>
        /// Substring(11) drops the 11-character date-and-space prefix of entrustTime, leaving the
        /// time so the key matches the data's "time" field.
        /// </summary>
        static string Key(HsOrder order) => order.dealerName + " " + order.stockCode + " " + order.entrustTime.Substring(11);

        /// <summary>Signs in with the trade password and opens a window through FormNavi's button.</summary>
        static TForm Open<TForm>(string button, string field, Action beforeClick = null) where TForm : Form
        {
            // Each call signs in again, so each window comes from a fresh FormNavi.
            var navi = Session.TradeLogin();
            // Runs after the trade login and before the click, so a test can reset state that the
            // login has just filled.
            beforeClick?.Invoke();
            Ui.Get<DrwButton>(navi, button).OnClick(EventArgs.Empty);
            return Ui.Get<TForm>(navi, field);
        }

        static List<string> Rows<T>(DrwTable<T> table, Func<T, string> cell)
        {
            // Projects DataSource while holding the table's DickLocker; a null DataSource reads as
            // no rows.
            lock (table.DickLocker) return table.DataSource?.Select(cell).ToList() ?? new List<string>();
        }

        /// <summary>
        /// Waits until the rows equal the expected list; with sorted set, both sides are ordered by
        /// string first, for tables whose row order is not under test.
        /// </summary>
        static bool Shows<T>(DrwTable<T> table, Func<T, string> cell, IEnumerable<string> expected, bool sorted = false) =>
            Ui.WaitFor(() => (sorted ? Rows(table, cell).OrderBy(s => s) : Rows(table, cell).AsEnumerable()).SequenceEqual(sorted ? expected.OrderBy(s => s) : expected));

        /// <summary>
        /// Clicks the page-strip button with that text, such as "&gt;" or "2"; First throws if the
        /// strip has no such button.
        /// </summary>
        static void Page(Form form, string text) => Ui.Get<List<DrwButton>>(Ui.Get<Pagination>(form, "_pagination"), "_pageButtons").First(b => b.Text == text).OnClick(EventArgs.Empty);

        /// <summary>Clicks the window as the mouse does; the cell clicked in the table, or null.</summary>
        static (int col, T item)? ClickAt<T>(Form form, DrwTable<T> table, int x, int y)
        {
            (int, T)? hit = null;
            // Attached only for this one click; a click outside every cell leaves hit as null.
            EventHandler<GALMEZA.UI.Core.ExtendEventArgs.TableCellMouseClickEventArgs<T>> handler = (s, e) => hit = (e.ColumnIndex, e.Element);
            table.CellMouseClick += handler;
            Ui.Call(form, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            table.CellMouseClick -= handler;
            return hit;
        }

        [Fact]
        public void J4_funds_show_the_boss_fund_and_the_dealers_20_a_page()
        {
            var form = Open<FormFunds>("_btnFunds", "_formFunds");
            try
            {
                var table = Ui.Get<DrwTable<HsAccountDealer>>(form, "_tbTraders");
                var names = Dealers.Select(Basic).ToList();
                // The first page shows the first 20 dealers in data order.
                Assert.True(Shows(table, d => d.dealerBasicInfo, names.Take(20)));
                var bar = Ui.Get<BaseBar>(form, "_baseBar");
                Assert.Equal((decimal)Boss["buyingPower"], bar["总购买力"]);
                // Distributable buying power is total buying power minus the sum of the dealers'
                // balances.
                Assert.Equal((decimal)Boss["buyingPower"] - Dealers.Sum(d => (decimal)d["balance"]), bar["可分配购买力"]);

                // The page strip is redrawn where it stands when the next page's count arrives.
                var strip = Ui.Get<Pagination>(form, "_pagination");
                // Draws once before subscribing, so invalidations from earlier drawing do not
                // count.
                form.Refresh();
                var redrawn = false;
                // Counts only an invalidation whose rectangle contains the whole strip rectangle.
                form.Invalidated += (s, e) => redrawn |= e.InvalidRect.Contains(strip.ClientRectangle);
                Page(form, ">");
                // The second page shows every dealer after the first 20.
                Assert.True(Shows(table, d => d.dealerBasicInfo, names.Skip(20)));
                Assert.True(Ui.WaitFor(() => redrawn));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void J6_traders_show_today_per_dealer_and_expand_one_or_all_dealers_positions()
        {
            var form = Open<FormTradersManage2>("_btnTraders", "_formTraders");
            try
            {
                var table = Ui.Get<DrwTable<HsTodayDealerTrade>>(form, "drwTable");
                var names = Dealers.Select(Basic).ToList();
                Assert.True(Shows(table, d => d.dealerBasicInfo, names.Take(20)));
                var bar = Ui.Get<BaseBar>(form, "_baseBar");
                Assert.Same(form, bar.Control);
                // Waited on because the bar's figures arrive after the table rows; the deal count
                // is today's filled orders.
                Assert.True(Ui.WaitFor(() => bar["交易员数"] == Dealers.Count && bar["日交易笔数"] == Orders.Count(o => (int)o["filled"] > 0)));

                // The first dealer's positions open under its row, through its expand icon, drawn
                // from the first page's load.
                var buttons = Ui.Get<ConcurrentDictionary<int, DrwButton>>(form, "dicSecondTableExpandButtons");
                // Key 0 is the first row's expand icon.
                Assert.True(buttons.ContainsKey(0));
                buttons[0].OnClick(EventArgs.Empty);
                var first = Positions.Where(p => (int)p["dealer"] == (int)Dealers[0]["id"]).Select(p => (string)p["stock"]).ToList();
                // SecondTableDic maps a row index to the number of sub-rows shown under it, here
                // the first dealer's positions.
                Assert.Equal(first.Count, table.SecondTableDic[0]);
                var sub = Ui.Get<ConcurrentDictionary<int, List<HsDealerPosition>>>(form, "dicSecondDataDic");
                // The sub-data is keyed by dealer id and keeps the data's order of stocks.
                Assert.Equal(first, sub[(int)Dealers[0]["id"]].Select(p => p.stockCode));

                var expandAll = Ui.Get<DrwButton>(form, "_btnExpandAll");
                // The first click opens every row on the page with its dealer's position count;
                // the second click sets them all back to 0.
                expandAll.OnClick(EventArgs.Empty);
                var counts = Dealers.Take(20).Select(d => Positions.Count(p => (int)p["dealer"] == (int)d["id"]));
                Assert.Equal(counts, Enumerable.Range(0, 20).Select(i => table.SecondTableDic[i]));
                expandAll.OnClick(EventArgs.Empty);
                Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(0, table.SecondTableDic[i]));

                // Page "2" is reached by its number instead of ">", and shows the remaining
                // dealers.
                Page(form, "2");
                Assert.True(Shows(table, d => d.dealerBasicInfo, names.Skip(20)));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void J7_positions_show_each_stock_and_expand_the_dealers_holding_it()
        {
            var form = Open<FormPositionManage2>("_btnPosition", "_formPosition");
            try
            {
                var table = Ui.Get<DrwTable<HsPositionManageData1>>(form, "drwTable");
                // A row's text is stock, side sign and signed quantity: holdings of 100 and 200 in
                // X give "X+300", and a short row gives "X--300", matching the group key plus its
                // sum.
                Assert.True(Shows(table, p => p.stockCode + (p.longQty > 0 ? "+" : "-") + p.longQty, Stocks.Select(g => g.Key + g.Sum(p => (int)p["qty"]))));
                Assert.Same(form, Ui.Get<BaseBar>(form, "_baseBar").Control);

                // The dealers under a stock row are those holding it on the row's side.
                var sub = Ui.Get<ConcurrentDictionary<string, List<HsPositionManageData2>>>(form, "dicSecondDataDic");
                // Sub-data loads after the rows, so the test waits for it before expanding.
                Assert.True(Ui.WaitFor(() => sub.Count > 0));
                Ui.Get<ConcurrentDictionary<int, DrwButton>>(form, "dicSecondTableExpandButtons")[0].OnClick(EventArgs.Empty);
                // The first row opens one sub-row per position in its stock and side group.
                Assert.Equal(Stocks[0].Count(), table.SecondTableDic[0]);
                // Sub-data is keyed by stock code and holds both sides, so the long holders are
                // picked out by longQty > 0.
                Assert.Equal(Stocks[0].Select(p => Basic(Dealers.First(d => (int)d["id"] == (int)p["dealer"]))),
                    sub[(string)Stocks[0].First()["stock"]].Where(p => p.longQty > 0).Select(p => p.dealerBasicInfo));

                var expandAll = Ui.Get<DrwButton>(form, "_btnExpandAll");
                expandAll.OnClick(EventArgs.Empty);
                // Expand all opens each stock row with its group's position count; the second
                // click closes every row again.
                Assert.Equal(Stocks.Select(g => g.Count()), Enumerable.Range(0, Stocks.Count).Select(i => table.SecondTableDic[i]));
                expandAll.OnClick(EventArgs.Empty);
                Assert.All(Enumerable.Range(0, Stocks.Count), i => Assert.Equal(0, table.SecondTableDic[i]));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void J8_orders_filter_by_status_and_by_trader()
        {
            // As on the first window after the trade login: the dealers are not fetched yet.
            var form = Open<FormOrder>("_btnOrder", "_formOrder", () => HsOmsTrade.GetInstance().hsAllAccountDealers = null);
            try
            {
                var table = Ui.Get<DrwTable<HsOrder>>(form, "_tbOrders");
                // Compared sorted: all of today's orders, in any order.
                Assert.True(Shows(table, Key, Orders.Select(Key), true));

                Ui.Get<DrwButton>(form, "_btnTransaction").OnClick(EventArgs.Empty);
                // The filter button keeps the orders with status 5 or 9.
                var filled = Orders.Where(o => (int)o["status"] == 5 || (int)o["status"] == 9).ToList();
                Assert.True(Shows(table, Key, filled.Select(Key), true));

                var combo = Ui.Get<DrwComboBox>(form, "_comboTraders");
                // The trader combo fills once the dealers arrive: "全部" first, then the aliases in
                // data order.
                Assert.True(Ui.WaitFor(() => combo.Items.SequenceEqual(new[] { "全部" }.Concat(Dealers.Select(d => (string)d["alias"])))));
                // Index 1 is the first dealer, so only that dealer's filled orders remain.
                combo.SelectedIndex = 1;
                Assert.True(Shows(table, Key, filled.Where(o => (int)o["dealer"] == (int)Dealers[0]["id"]).Select(Key), true));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void J8_export_writes_todays_deals_and_a_cancelled_export_nothing()
        {
            var form = Open<FormOrder>("_btnOrder", "_formOrder");
            // A new folder with a unique name, so the file count starts at zero and no earlier
            // file can match.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t5-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var export = Ui.Get<DrwButton>(form, "_btnExportToExcel");
                // The folder dialog is answered with cancel, and the export must write nothing.
                Ui.WhenFolderDialog(dir, false);
                export.OnClick(EventArgs.Empty);
                Assert.Empty(Directory.GetFiles(dir));

                Ui.WhenFolderDialog(dir, true);
                // Closes the message box that appears after a successful export.
                Ui.WhenOpen<FrmMsg>(m => m.Close());
                export.OnClick(EventArgs.Empty);
                var file = Assert.Single(Directory.GetFiles(dir));
                // The file name is the prefix followed by today's date.
                Assert.Equal($"港股-成交记录{DateTime.Today:yyyy-MM-dd}.xlsx", Path.GetFileName(file));
                var rows = CommonLb.ExcelHelper.ExcelToDataTableNpoi(file).Rows.Cast<DataRow>();
                // Each sheet row must match a deal of today, with deliverQty equal to the order's
                // filled quantity.
                Assert.Equal(Orders.Where(o => (int)o["filled"] > 0).Select(o => Key(o) + " " + o["filled"]).OrderBy(s => s),
                    rows.Select(r => $"{r["dealerName"]} {r["stockCode"]} {((string)r["entrustTime"]).Substring(11)} {r["deliverQty"]}").OrderBy(s => s));
            }
            finally { form.Close(); Directory.Delete(dir, true); }
        }

        [Fact]
        public void Table_click_under_an_expanded_row_reaches_the_next_row_and_a_sub_row_none()
        {
            var form = Open<FormPositionManage2>("_btnPosition", "_formPosition");
            try
            {
                var table = Ui.Get<DrwTable<HsPositionManageData1>>(form, "drwTable");
                // Waits for all stock rows and for the sub-data, because expanding needs both.
                Assert.True(Ui.WaitFor(() => Rows(table, p => p.stockCode).Count == Stocks.Count && Ui.Get<ConcurrentDictionary<string, List<HsPositionManageData2>>>(form, "dicSecondDataDic").Count > 0));
                Ui.Get<ConcurrentDictionary<int, DrwButton>>(form, "dicSecondTableExpandButtons")[0].OnClick(EventArgs.Empty);
                // n is the number of sub-rows under the first row, and h is the height every row
                // is drawn with.
                int n = table.SecondTableDic[0], h = table.RowHeight;
                // Scrolling covers every row, sub-row and sub-table header.
                Assert.Equal(h * (Stocks.Count + n + 1), table.ScrollY.CalcHeight());
                Assert.True(Ui.WaitFor(() => table.ClientRectangle.Height > 0));

                // top is the middle of the first data row, one row height below the column header.
                int x = table.ClientRectangle.X + table.ClientRectangle.Width / 2, top = table.ClientRectangle.Y + h + h / 2;
                // With n = 2 the rows sit at top, top + h (sub-header), top + 2h and top + 3h
                // (sub-rows), and the second stock row at top + 4h = top + h × (n + 2).
                Assert.Equal((string)Stocks[1].First()["stock"], ClickAt(form, table, x, top + h * (n + 2))?.item.stockCode);
                Assert.Equal((string)Stocks[0].First()["stock"], ClickAt(form, table, x, top)?.item.stockCode);
                // top + 2h lands on the first sub-row, which reports no cell.
                Assert.Null(ClickAt(form, table, x, top + h * 2));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Table_hidden_columns_take_no_place_and_clicks_keep_the_column_index()
        {
            var form = Open<FormOrder>("_btnOrder", "_formOrder");
            try
            {
                var table = Ui.Get<DrwTable<HsOrder>>(form, "_tbOrders");
                Assert.True(Shows(table, Key, Orders.Select(Key), true));
                Assert.True(Ui.WaitFor(() => table.ClientRectangle.Height > 0));
                // x is 40 pixels inside the right edge, in the last visible column; y is the
                // middle of the first data row.
                int x = table.ClientRectangle.Right - 40, y = table.ClientRectangle.Y + table.RowHeight * 3 / 2;
                // 全部: 成交均价, 总费用 and 总金额 (9, 11, 12) are hidden, so the last column is 成交金额.
                var hit = ClickAt(form, table, x, y);
                // The reported index counts the hidden columns, so the last visible column keeps
                // its index of 10.
                Assert.Equal(10, hit?.col);
                Assert.Equal(Rows(table, o => o.entrustNo).First(), hit?.item.entrustNo);

                Ui.Get<DrwButton>(form, "_btnTransaction").OnClick(EventArgs.Empty);
                Assert.True(Shows(table, Key, Orders.Where(o => (int)o["status"] == 5 || (int)o["status"] == 9).Select(Key), true));
                // Redraws so the column layout reflects the filter before the second click.
                form.Refresh();
                // After the filter, the columns up to 12 take place again, and the same point
                // reaches column 12.
                Assert.Equal(12, ClickAt(form, table, x, y)?.col);
            }
            finally { form.Close(); }
        }
    }
}
