using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Control.ButtonGroup;
using GALMEZA.Control.Charts.LineChart;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Controls;
using VTradeBoss.Forms;
using Xunit;

namespace VTradeBoss.Tests
{
    [Collection("App")]
    public class TraderDetailsTests
    {
        readonly StandInFixture fx;

        public TraderDetailsTests(StandInFixture fx) => this.fx = fx;

        static MouseEventArgs At(int x, int y) => new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);

        static Point Mid(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        /// <summary>A click at a point worked out after a paint.</summary>
        static void Click(Form f, Func<Point> at)
        {
            Ui.Draw(f);
            var p = at();
            Ui.Call(f, "OnMouseClick", At(p.X, p.Y));
        }

        static DrwButton Button(Form f, string group, int i) => Ui.Get<List<DrwButton>>(Ui.Get<ButtonGroup>(f, group), "_lstBtn")[i];

        /// <summary>The stand-in's deals of a dealer (date, net P&amp;L, amount), read from its own order list.</summary>
        List<(DateTime Date, decimal Net, decimal Amount)> Deals(int dealer) =>
            Ui.Get<IEnumerable>(fx.Server, "orders").Cast<object>()
                .Where(o => (dealer == 0 || Ui.Get<int>(o, "dealer") == dealer) && Ui.Get<int>(o, "filled") > 0)
                .Select(o => (Ui.Get<DateTime>(o, "Date"), Ui.Get<decimal>(o, "Net"), Ui.Get<decimal>(o, "Amount"))).ToList();

        /// <summary>Signs in as 8001, opens 资金概览 from FormNavi and clicks the account cell of the row'th dealer.</summary>
        static FormTraderDetails OpenFromFunds(int row, out HsAccountDealer dealer)
        {
            var navi = Session.TradeLogin("8001", "boss123");
            // The full dealer list is fetched once a process; an earlier test may have signed in as another boss.
            HsOmsTrade.GetInstance().hsAllAccountDealers = null;
            Ui.Get<DrwButton>(navi, "_btnFunds").OnClick(EventArgs.Empty);
            var funds = Ui.Get<FormFunds>(navi, "_formFunds");
            var table = Ui.Get<DrwTable<HsAccountDealer>>(funds, "_tbTraders");
            Assert.True(Ui.WaitFor(() => table.DataSource?.Count() > row), "no dealer list");
            dealer = table.DataSource.ElementAt(row);
            var before = Application.OpenForms.OfType<FormTraderDetails>().ToList();
            Ui.Draw(funds);
            var r = table.ClientRectangle;
            table.Control_MouseClick(funds, At(r.X + 10, r.Y + table.RowHeight * (row + 1) + table.RowHeight / 2));
            FormTraderDetails details = null;
            Assert.True(Ui.WaitFor(() => (details = Application.OpenForms.OfType<FormTraderDetails>().FirstOrDefault(f => !before.Contains(f))) != null, 3000), "no 交易员详情");
            return details;
        }

        /// <summary>Each point against the stand-in's deals of the dealer on that day; every day with deals in the range has its point.</summary>
        void AssertChart(ChartPanel chart, int dealer, int days)
        {
            var from = DateTime.Today.AddDays(1 - days);
            var deals = Deals(dealer).Where(d => d.Date >= from).ToList();
            Assert.Equal(days, (int)chart.ChartDateType);
            Assert.All(chart.Points, p => Assert.InRange(p.CurDate, from, DateTime.Today));
            Assert.Subset(new HashSet<DateTime>(chart.Points.Select(p => p.CurDate)), new HashSet<DateTime>(deals.Select(d => d.Date)));
            foreach (var p in chart.Points)
            {
                var day = deals.Where(d => d.Date == p.CurDate).ToList();
                Assert.Equal(day.Sum(d => d.Net), p.NPL);
                Assert.Equal(day.Count, p.DeliverCount);
                Assert.Equal(day.Sum(d => d.Amount), p.TradeVolumn);
            }
        }

        /// <summary>
        /// The statistics block against the stand-in's deals of the dealer over the last days: trading
        /// days (weekdays and today), deals, amount, net P&amp;L, its mean a day, the share of days won,
        /// and the net P&amp;L over the dealer's buying power; a colour that follows the sign.
        /// </summary>
        void AssertBlock(Form details, HsAccountDealer dealer, int days)
        {
            var info = Ui.Get<object>(details, "_accInfo");
            var range = Enumerable.Range(0, days).Select(i => DateTime.Today.AddDays(i + 1 - days))
                .Where(d => d == DateTime.Today || (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)).ToList();
            var deals = Deals(dealer.dealerAccountId).Where(d => d.Date >= range[0]).ToList();
            var net = deals.Sum(d => d.Net);
            Assert.Equal(dealer.Account, Ui.Get<string>(info, "AccNum"));
            Assert.Equal(range.Count, Ui.Get<decimal>(info, "NumberOfDay"));
            Assert.Equal(deals.Count.ToString("N0"), Ui.Get<string>(info, "TradeCountStr"));
            Assert.Equal(((int)deals.Sum(d => d.Amount)).ToString("N2"), Ui.Get<string>(info, "TradeVolStr"));
            Assert.Equal(net.ToString("N2"), Ui.Get<string>(info, "NPLStr"));
            Assert.Equal(Math.Round(net / range.Count, 2).ToString("N2"), Ui.Get<string>(info, "AvgNPLStr"));
            Assert.Equal(((decimal)range.Count(d => deals.Where(x => x.Date == d).Sum(x => x.Net) > 0) / range.Count).ToString("0.00%"), Ui.Get<string>(info, "TradeProfitRatioStr"));
            Assert.Equal((net / dealer.dealerTotalBalance).ToString("0.000%"), Ui.Get<string>(info, "TotalProfitRatioStr"));
            Assert.Equal(net > 0 ? Theme.CustomColor.CrRise : net < 0 ? Theme.CustomColor.CrFall : Color.FromArgb(241, 241, 241), Ui.Get<SolidBrush>(info, "NPLBr").Color);
        }

        [Fact]
        public void J5_a_dealers_chart_from_the_funds_window_switches_metric_range_and_dealer()
        {
            var details = OpenFromFunds(1, out var dealer);
            var chart = Ui.Get<ChartPanel>(details, "_chartPanel");
            var combo = Ui.Get<DrwComboBox>(details, "_traderComBox");
            Assert.Equal(dealer.dealerBasicInfo, combo.Text);
            Assert.Equal(ChartPanel.DataType.NPL, chart.ChartDataType);
            AssertChart(chart, dealer.dealerAccountId, 7);
            AssertBlock(details, dealer, 7);

            Click(details, () => Mid(Button(details, "_btnGrpChartTab", 2).ClientRectangle));   // 交易笔数
            Click(details, () => Mid(Button(details, "_btnGrpChartDate", 2).ClientRectangle));  // 最近30日
            Assert.Equal(ChartPanel.DataType.TSV, chart.ChartDataType);
            AssertChart(chart, dealer.dealerAccountId, 30);
            AssertBlock(details, dealer, 30);

            // The pointer at the chart's right edge reads today's number of deals.
            Ui.Draw(details);
            var rect = Ui.Get<Rectangle>(details, "_chartRect");
            Ui.Call(details, "OnMouseMove", At(rect.Right - 2, rect.Y + rect.Height / 2));
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + "  " + Deals(dealer.dealerAccountId).Count(d => d.Date == DateTime.Today).ToString("N0"), chart.PointText);

            // Another dealer from the drop-down: back to net P&L over 7 days.
            var other = HsOmsTrade.DicPosisionCache[MarketType.HK].AccountDealerList[2];
            Click(details, () => Mid(combo.ClientRectangle));
            var list = combo._dropDown;
            Click(details, () => new Point(list.ClientRectangle.X + list.ClientRectangle.Width / 2, list.ClientRectangle.Y + list.ItemHeight * 5 / 2));
            Assert.Equal(other.Alias + "(" + other.Account + ")", combo.Text);
            Assert.Equal(ChartPanel.DataType.NPL, chart.ChartDataType);
            AssertChart(chart, other.dealerAccountId, 7);
            AssertBlock(details, other, 7);
            details.Close();
        }

        [Fact]
        public void The_range_sets_the_points_and_a_dealer_without_trades_has_none()
        {
            var details = OpenFromFunds(0, out var dealer);
            var chart = Ui.Get<ChartPanel>(details, "_chartPanel");
            // One point a trading day (a day on which any dealer dealt, and today) of the range.
            var tradingDays = Deals(0).Select(d => d.Date).Append(DateTime.Today).Distinct().ToList();
            for (int i = 0; i < 5; i++)
            {
                Click(details, () => Mid(Button(details, "_btnGrpChartDate", i).ClientRectangle));
                int days = (int)chart.ChartDateType;
                Assert.Equal(tradingDays.Count(d => d > DateTime.Today.AddDays(-days)), chart.Points.Count);
                AssertChart(chart, dealer.dealerAccountId, days);
            }
            details.Close();

            // A new dealer with no trades yet: an empty chart, whatever the range, metric and pointer.
            var fresh = new HsAccountDealer { dealerAccountId = 9999, Alias = "新人", Account = "8001999", dealerBasicInfo = "新人(8001999)" };
            HsOmsTrade.DicPosisionCache[MarketType.HK] = new HsBossMode { AccountDealerList = new List<HsAccountDealer> { fresh } };
            FormTraderDetails.NewAndShow(fresh.Alias, fresh.Account, MarketType.HK);
            details = Application.OpenForms.OfType<FormTraderDetails>().Last();
            chart = Ui.Get<ChartPanel>(details, "_chartPanel");
            Assert.Empty(chart.Points);
            Click(details, () => Mid(Button(details, "_btnGrpChartDate", 4).ClientRectangle));
            Click(details, () => Mid(Button(details, "_btnGrpChartTab", 3).ClientRectangle));
            Assert.Equal(ChartPanel.DateType.D365, chart.ChartDateType);
            Assert.Empty(chart.Points);
            Ui.Draw(details);
            var rect = Ui.Get<Rectangle>(details, "_chartRect");
            Ui.Call(details, "OnMouseMove", At(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
            Assert.Equal("", chart.PointText);
            details.Close();
            HsOmsTrade.GetInstance().hsAllAccountDealers = null;
        }
    }
}
