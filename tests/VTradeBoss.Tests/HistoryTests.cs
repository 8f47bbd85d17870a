/*
 * Drives the history windows opened from FormNavi and compares every figure, row and exported file
 * with the answer of the fixture's local server to the same query. Each test signs in through
 * Session.TradeLogin, opens FormHistoryQuery, and reaches private controls and handlers by name
 * through Ui.Get and Ui.Call. Renaming a field or handler in those forms therefore breaks these
 * tests. Api sends VTradeLogin.Token, so it only works after the trade login. AssertMonth,
 * AssertYear, AssertBar and AssertPage all take their expected values from it. Before any calendar
 * cell is addressed, ShowMonth steps the year panel back and clicks a month tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GALMEZA.Control.Bar;
using GALMEZA.Common;
using GALMEZA.Control.Calendar;
using GALMEZA.Control.DateTimePicker;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using Newtonsoft.Json.Linq;
using VTradeBoss.Component;
using VTradeBoss.Forms;
using Xunit;

namespace VTradeBoss.Tests
{
    /// <summary>
    /// J9-J11: the history calendar, one day's and one month's history, opened from FormNavi's 历史查询 and
    /// read against what the stand-in answers for the same query.
    /// </summary>
    [Collection("App")]
    public class HistoryTests
    {
        /// <summary>
        /// Supplies the port of the local server that Api queries.
        /// </summary>
        private readonly StandInFixture standIn;

        public HistoryTests(StandInFixture standIn) => this.standIn = standIn;

        [Fact]
        public void J9_calendar_shows_daily_pnl_and_total_of_a_month_and_monthly_pnl_of_the_year()
        {
            var cal = Calendar(OpenHistory());
            AssertMonth(cal, DateTime.Today);
            AssertYear(cal.MonthSelectionPanel);
            // Twelve months back always falls in the previous year, so ShowMonth must step the
            // year panel back once before picking the tile.
            var month = DateTime.Today.AddMonths(-12);
            ShowMonth(cal, month);
            AssertYear(cal.MonthSelectionPanel);
            AssertMonth(cal, month);
        }

        [Fact]
        public void J10_a_calendar_day_shows_overview_dealers_stocks_deals_pages_steps_and_exports()
        {
            var his = OpenHistory();
            // Searches the 60 days before today for the latest day whose deals run past one page,
            // so that paging to page 2 has rows to show. First throws if no such day exists.
            var day = Enumerable.Range(1, 60).Select(i => DateTime.Today.AddDays(-i)).First(d => (int)Api($"dealdetail?day={d:yyyy-MM-dd}")["totalPages"] > 1);
            ClickDay(Calendar(his), day);
            var form = Ui.Get<FormTurnoverHis>(his, "_formTurnoverHis");
            Assert.True(form.Visible);
            var table = Ui.Get<CmptHisQuery>(form, "TableHisQuery");
            AssertBar(form, $"queryhistorydetail?day={day:yyyy-MM-dd}");
            AssertPage($"alldealerdetail?day={day:yyyy-MM-dd}&pageNo=1", table, "TableTraders", "dealerBasicInfo");
            Press(form, "ConditionDetails");
            AssertPage($"stockdetail?day={day:yyyy-MM-dd}&pageNo=1", table, "TableStock", "stockCode");
            Press(form, "TurnoverDetails");
            // Pages the deal table only; the expected rows are page 2 of the same day.
            Next(Ui.Get<Pagination>(table, "CrPageTurnover"));
            AssertPage($"dealdetail?day={day:yyyy-MM-dd}&pageNo=2", table, "TableDeliver", "entrustNo");

            var date = Ui.Get<DrwDate_Simple>(form, "CrDateSimple");
            // "<" moves one day back and ">" returns to the chosen day; after each step the bar
            // and the first deal page must follow the shown date.
            foreach (var (button, shown) in new[] { ("_preDate", day.AddDays(-1)), ("_nextDate", day) })
            {
                Press(date, button);
                Assert.Equal(shown, date.DateTxt.Date);
                AssertBar(form, $"queryhistorydetail?day={shown:yyyy-MM-dd}");
                AssertPage($"dealdetail?day={shown:yyyy-MM-dd}&pageNo=1", table, "TableDeliver", "entrustNo");
            }

            // The expected file name carries the chosen day, and its rows must match the export
            // call's list by entrust number.
            AssertExport(form, $"港股-成交记录{day:yyyy-MM-dd}.xlsx", Api($"ExportDealDetail?day={day:yyyy-MM-dd}"));

            // the date text is centred in its strip, which starts 4 px in
            Ui.Draw(form);
            // Draw lays out DateRect first; its midpoint, found by integer division, must lie
            // within 1 px of half the client width.
            Assert.InRange(date.DateRect.X + date.DateRect.Width / 2, form.ClientSize.Width / 2f - 1, form.ClientSize.Width / 2f + 1);

            // the picker's month spinner steps last month's last day into this month, as today at the latest
            var picker = Ui.Get<DateTimePanel>(form, "Calendar");
            // Subtracting today's day number gives the last day of the previous month, for example
            // 31 March when today is 15 April.
            var last = DateTime.Today.AddDays(-DateTime.Today.Day);
            picker.SetSimpleValues(last);
            Press(Ui.Get<object>(picker, "_spinBoxMonth"), "_btnDown");
            // Worked cases: from 31 March with today 15 April, 31 > 15, so today is expected; from
            // 30 April with today 31 May, 30 < 31, so 30 May is expected.
            Assert.Equal(last.Day > DateTime.Today.Day ? DateTime.Today : last.AddMonths(1), Ui.Get<DateTime>(picker, "_currDate").Date);

            // once closed, the window no longer hears the overview changes
            form.Close();
            // Reads the private static event field by reflection; a null field means no listener
            // at all, which the ?? turns into an empty list.
            var heard = (Delegate)typeof(AppEvent).GetField("HsHisOverViewChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.DoesNotContain(form, heard?.GetInvocationList().Select(h => h.Target) ?? new object[0]);
        }

        [Fact]
        public void J11_the_month_window_shows_overview_dealers_stocks_pages_steps_picker_and_exports()
        {
            var his = OpenHistory();
            // Calls the month button's handler directly rather than pressing a control.
            Ui.Call(his, "_btnMonth_Click", null, EventArgs.Empty);
            var form = Ui.Get<FormTurnoverHisMonth>(his, "_formMonth");
            Assert.True(form.Visible);
            var table = Ui.Get<CmptHisQueryMonth>(form, "TableHisQuery");
            var month = DateTime.Today;
            AssertBar(form, $"queryMonthHistoryTotalView?yearMonth={month:yyyy-MM}");
            var date = Ui.Get<DrwDate_Simple>(form, "CrDateSimple");
            Press(date, "_preDate");
            var shown = month.AddMonths(-1); // a whole month: all 25 dealers traded, 2 pages
            AssertBar(form, $"queryMonthHistoryTotalView?yearMonth={shown:yyyy-MM}");
            Next(Ui.Get<Pagination>(table, "CrPageTraders"));
            // Page 2 follows from 25 dealers at 20 a page.
            AssertPage($"queryAllDealerMonthDetail?yearMonth={shown:yyyy-MM}&pageNo=2", table, "TableTraders", "dealerBasicInfo");
            Press(form, "ConditionDetails");
            AssertPage($"monthStockDetail?yearMonth={shown:yyyy-MM}&pageNo=1", table, "TableStock", "stockCode");
            Press(date, "_nextDate");
            AssertBar(form, $"queryMonthHistoryTotalView?yearMonth={month:yyyy-MM}");
            AssertPage($"monthStockDetail?yearMonth={month:yyyy-MM}&pageNo=1", table, "TableStock", "stockCode");

            // the year picker: the month text opens it on the shown month's year, "<" shows last year's
            // months, a click beside it closes it, a tile picks a month
            var picker = Ui.Get<MonthSelectionPanel>(form, "MonthSelectionPanel");
            // Two passes: the first closes the panel by clicking its parent, and the second leaves
            // it open so that the tile click below picks a month.
            foreach (var close in new[] { true, false })
            {
                date.DataTextClick();
                Assert.True(picker.Parent.Visible);
                AssertYear(picker);
                PreviousYear(picker);
                AssertYear(picker);
                if (close) Click(picker.Parent);
            }
            // After the second pass the panel shows last year, so this month's tile selects the
            // month twelve months back.
            month = DateTime.Today.AddMonths(-12);
            Click(Tile(picker, month.Month));
            Assert.False(picker.Parent.Visible);
            AssertBar(form, $"queryMonthHistoryTotalView?yearMonth={month:yyyy-MM}");

            AssertExport(form, $"港股-成交记录{month:yyyy-MM}.xlsx", Api($"exportMonthDealDetail?yearMonth={month:yyyy-MM}"));
        }

        [Fact]
        public void Calendar_months_have_42_cells_from_the_Sunday_before_the_first_and_0_on_days_without_deals()
        {
            var cal = Calendar(OpenHistory());
            // Walks each month of last year, January to December.
            for (var month = new DateTime(DateTime.Today.Year - 1, 1, 1); month.Year < DateTime.Today.Year; month = month.AddMonths(1))
            {
                ShowMonth(cal, month);
                // Forty-two cells are six rows of seven days.
                Assert.Equal(42, Cells(cal).Count);
                Assert.Equal(DayOfWeek.Sunday, cal.FirstDay.DayOfWeek);
                // the first of the month sits in the first row, or in the second when it is a Sunday
                Assert.Equal(month, cal.FirstDay.AddDays(month.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)month.DayOfWeek));
                AssertMonth(cal, month);
            }
        }

        [Fact]
        public void A_day_without_deals_shows_zeros_and_empty_pages_and_the_last_page_holds_the_rest()
        {
            var his = OpenHistory();
            // Stepping back today's weekday number plus one lands on the latest Saturday before
            // today: seven days back on a Saturday, one day back on a Sunday.
            var saturday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek - 1);
            ClickDay(Calendar(his), saturday);
            var form = Ui.Get<FormTurnoverHis>(his, "_formTurnoverHis");
            AssertBar(form, $"queryhistorydetail?day={saturday:yyyy-MM-dd}");
            Assert.Equal(0m, Ui.Get<BaseBar>(form, "_baseBar")["日交易笔数"]);
            var table = Ui.Get<CmptHisQuery>(form, "TableHisQuery");
            Assert.Empty(Rows(table, "TableTraders"));
            // With no rows the pager still reports one page, not zero.
            Assert.Equal(1, Ui.Get<Pagination>(table, "CrPageTraders").LastPage);

            // last month's dealers: ">" as often as there are pages ends on the last, which holds the rest
            ShowMonth(Calendar(his), DateTime.Today.AddMonths(-1));
            Ui.Call(his, "_btnMonth_Click", null, EventArgs.Empty);
            var month = Ui.Get<CmptHisQueryMonth>(Ui.Get<FormTurnoverHisMonth>(his, "_formMonth"), "TableHisQuery");
            var pager = Ui.Get<Pagination>(month, "CrPageTraders");
            var call = $"queryAllDealerMonthDetail?yearMonth={Calendar(his).DateTime:yyyy-MM}&pageNo=";
            // The page count comes from the server's first page.
            var last = (int)Api(call + 1)["totalPages"];
            Assert.Equal(last, pager.LastPage);
            // Starting on page 1, pressing ">" this many times is one press too many, so the pager
            // must ignore the press made on the last page.
            for (var i = 0; i < last; i++)
                Next(pager);
            Assert.Equal(last, pager.CurrentPage);
            AssertPage(call + last, month, "TableTraders", "dealerBasicInfo");
            // the day window keeps its own day's dealers
            Assert.Empty(Rows(table, "TableTraders"));
        }

        /// <summary>FormHistoryQuery as FormNavi's 历史查询 button opens it after the trade login.</summary>
        private static FormHistoryQuery OpenHistory()
        {
            var navi = Session.TradeLogin();
            Press(navi, "_btnHistory");
            var his = Ui.Get<FormHistoryQuery>(navi, "_formHistoryQuery");
            Assert.True(his.Visible);
            return his;
        }

        private static CalendarPanel Calendar(FormHistoryQuery his) => Ui.Get<CalendarPanel>(his, "_calendarPanel");

        /// <summary>
        /// Calls the private GetMonthBtn on the calendar's month object; index 0 of the result is
        /// FirstDay.
        /// </summary>
        private static List<DrwButton> Cells(CalendarPanel cal) => ((IEnumerable)Ui.Call(Ui.Get<object>(cal, "_monthDate"), "GetMonthBtn")).Cast<DrwButton>().ToList();

        private static void ClickDay(CalendarPanel cal, DateTime day)
        {
            ShowMonth(cal, day);
            // The index is the day's distance from FirstDay, for example 3 for the 1st of a month
            // that starts on a Wednesday. It only holds after ShowMonth has shown that day's
            // month.
            Cells(cal)[(day - cal.FirstDay).Days].OnClick(EventArgs.Empty);
        }

        private static void ShowMonth(CalendarPanel cal, DateTime month)
        {
            // Only steps backwards, so a month in a later year than the panel shows would pick the
            // tile of the panel's current year.
            while (cal.MonthSelectionPanel.SelectedYear > month.Year)
                PreviousYear(cal.MonthSelectionPanel);
            Click(Tile(cal.MonthSelectionPanel, month.Month));
        }

        private static void Press(object owner, string button) => Ui.Get<DrwButton>(owner, button).OnClick(EventArgs.Empty);

        private static void Click(Control control) => Ui.Call(control, "OnClick", EventArgs.Empty);

        /// <summary>
        /// The "&lt;" label sits in the top-left cell of the panel.
        /// </summary>
        private static void PreviousYear(MonthSelectionPanel panel) => Click(panel.GetControlFromPosition(0, 0).Controls.OfType<Label>().First(l => l.Text == "<"));

        /// <summary>
        /// Tiles are found by the names "Month1" to "Month12"; [0] throws if none matches.
        /// </summary>
        private static MonthPanel Tile(MonthSelectionPanel panel, int month) => (MonthPanel)panel.Controls.Find("Month" + month, false)[0];

        /// <summary>
        /// A table without a DataSource yields an empty sequence, not null.
        /// </summary>
        private static IEnumerable<object> Rows(object cmpt, string table) => Ui.Get<IEnumerable>(Ui.Get<object>(cmpt, table), "DataSource")?.Cast<object>() ?? new object[0];

        private static void Next(Pagination pager) => Ui.Get<List<DrwButton>>(pager, "_pageButtons").First(b => b.Text == ">").OnClick(EventArgs.Empty);

        /// <summary>What the stand-in answers the signed-in boss for api/{call}.</summary>
        private JToken Api(string call)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers["x-access-token"] = VTradeLogin.Token;
                // The "&" assumes each call already carries a query string; only the "model" part
                // of the answer is returned.
                return JObject.Parse(web.DownloadString($"http://127.0.0.1:{standIn.Port}/api/{call}&channelCode=x"))["model"];
            }
        }

        private void AssertMonth(CalendarPanel cal, DateTime month)
        {
            var answer = Api($"queryhistory?yearMonth={month:yyyy-MM}");
            // Keyed by date; any of the 42 cells without an entry must show 0.
            var days = answer["dayNetProfitAndLoss"]["dayNetProfit"].ToDictionary(d => ((DateTime)d["date"]).Date, d => (decimal)d["valueAtDate"]);
            Assert.Equal(42, cal.ProfitAndLossList.Count);
            for (var i = 0; i < 42; i++)
                Assert.Equal(days.TryGetValue(cal.FirstDay.AddDays(i), out var value) ? value : 0m, cal.ProfitAndLossList[i]);
            Assert.Equal((decimal)answer["monthNetProfitAndLoss"], cal.ProfitAndLossTotal);
            // The same total must also appear, parsed from its text, in the hisProfit sum of
            // HsOmsTrade.
            Assert.Equal((decimal)answer["monthNetProfitAndLoss"], decimal.Parse(HsOmsTrade.GetInstance().hisProfit.profitAndLossSum));
        }

        private void AssertYear(MonthSelectionPanel panel)
        {
            // Read as twelve entries in month order, so entry m-1 belongs to month m.
            var months = Api($"queryYearHistory?year={panel.SelectedYear}")["dataList"];
            for (var m = 1; m <= 12; m++)
                Assert.Equal((decimal)months[m - 1]["valueAtDate"], Tile(panel, m).ProfitAndLoss);
        }

        /// <summary>The overview bar of the day (日盈亏) or month (月盈亏) window shows the stand-in's overview.</summary>
        private void AssertBar(Form form, string call)
        {
            var bar = Ui.Get<BaseBar>(form, "_baseBar");
            var overview = Api(call);
            Assert.Equal((decimal)overview["deliverQty"], bar["日交易笔数"]);
            Assert.Equal((decimal)overview["deliverBalance"], bar["日交易总量"]);
            // The overview's dayNetProfitAndLoss fills the day figure in the day window and the
            // month figure in the month window.
            Assert.Equal((decimal)overview["dayNetProfitAndLoss"], bar[form is FormTurnoverHis ? "日盈亏" : "月盈亏"]);
            Assert.Equal((decimal)overview["totalFee"], bar["总费用"]);
        }

        /// <summary>The table shows the page the stand-in answers (20 a page), by the key column.</summary>
        private void AssertPage(string call, object cmpt, string table, string key) =>
            Assert.Equal(Api(call + "&pageSize=20")["dataList"].Select(r => (string)r[key]), Rows(cmpt, table).Select(r => Ui.Get<string>(r, key)));

        /// <summary>Exports through the window's button, choosing a new folder in the folder dialog.</summary>
        private static void AssertExport(Form form, string file, JToken deals)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vtb-" + Guid.NewGuid().ToString("N"))).FullName;
            // The folder dialog and the message box are answered by handlers registered before the
            // button is pressed.
            Ui.WhenFolderDialog(dir);
            Ui.WhenOpen<FrmMsg>(m => m.Close());
            Press(form, "_btnExportToExcel");
            // Reads the written workbook back and compares its entrustNo column, in order, with
            // the export call's rows.
            var rows = CommonLb.ExcelHelper.ExcelToDataTableNpoi(Path.Combine(dir, file));
            Assert.Equal(deals.Select(d => (string)d["entrustNo"]), rows.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["entrustNo"]));
        }
    }
}
