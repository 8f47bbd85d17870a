/*
 * Tests the program's login and boss-API service classes against data.json, the resource embedded
 * in StandInServer's assembly, and compares every figure the services return with sums worked out
 * directly from that JSON. The static helpers select a boss's dealers, their ids and today's
 * orders, so each expectation comes from the same data the server answers with. Most tests first
 * call Session.TradeLogin to hold a trade token. They then call HsOmsTrade getters, which fill
 * fields on the shared instance that the assertions read afterwards. The class is in the App
 * collection, so its tests share one StandInFixture with the other App classes and do not run in
 * parallel with them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALMEZA.Common;
using GALMEZA.Common.Http;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.ProLoginManage.ProLoginManageServer;
using GALMEZA.Service.ProLoginManage.ServerImp;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.VTrade.Map;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

namespace VTradeBoss.Tests
{
    /// <summary>The logins and the boss API through the program's service classes, against the stand-in's data.</summary>
    [Collection("App")]
    public class ServiceTests
    {
        /// <summary>
        /// Parsed once per class; every expected number in these tests is derived from this object.
        /// </summary>
        internal static readonly JObject Data = JObject.Parse(new StreamReader(typeof(StandInServer).Assembly.GetManifestResourceStream("data.json")).ReadToEnd());
        const MarketType HK = MarketType.HK;

        /// <summary>
        /// First throws InvalidOperationException when no boss has that strategy number.
        /// </summary>
        static JToken Boss(string no) => Data["bosses"].First(b => (string)b["strategyno"] == no);
        /// <summary>
        /// Dealers are matched by the boss's account, not by its strategy number.
        /// </summary>
        static JToken[] Dealers(string no) => Data["dealers"].Where(d => (string)d["boss"] == (string)Boss(no)["account"]).ToArray();
        static int[] Ids(string no) => Dealers(no).Select(d => (int)d["id"]).ToArray();
        /// <summary>
        /// An order is today's when its "day" is missing (null, read as 0) or is 0.
        /// </summary>
        static JToken[] TodaysOrders(string no) => Data["orders"].Where(o => ((int?)o["day"] ?? 0) == 0 && Ids(no).Contains((int)o["dealer"])).ToArray();
        /// <summary>
        /// Polls for completion for up to 30000; Result then returns the value, rethrows a fault
        /// wrapped in AggregateException, or blocks if the task is still running.
        /// </summary>
        static T Wait<T>(Task<T> task) { Ui.WaitFor(() => task.IsCompleted, 30000); return task.Result; }
        /// <summary>
        /// Holds a trade token for boss 8001 and returns the singleton whose getters fill the
        /// fields the tests read.
        /// </summary>
        static HsOmsTrade Trade() { Session.TradeLogin("8001", "boss123"); return HsOmsTrade.GetInstance(); }

        [Fact]
        public void Passport_login_checks_the_password_and_reports_a_non_premium_member()
        {
            var boss = Boss("8001");
            // Set to true beforehand, so the later False shows that LoginAsync itself cleared the
            // flag for a non-premium member.
            HsLogin.Instance.IsLv2 = true;
            Assert.True(Wait(HsLogin.Instance.LoginAsync("86", (string)boss["account"], (string)boss["password"])));
            Assert.False(HsLogin.Instance.IsLv2);
            // A refused login returns false and leaves the server's message in LastError.
            Assert.False(Wait(HsLogin.Instance.LoginAsync("86", (string)boss["account"], "wrong")));
            Assert.Equal("账号或密码错误", HsLogin.Instance.LastError);
        }

        [Fact]
        public void Trade_login_returns_a_token_and_refuses_a_wrong_password()
        {
            Session.TradeLogin("8001", "boss123");   // a password is held, as after any earlier login
            string account = VTradeLogin.Instance.strategyNoAccount.account;
            // The wrong password goes first, so the token in force afterwards is the one from the
            // accepted login.
            lock (Session.BossApiLock)
            {
                Assert.False(Wait(VTradeLogin.Instance.LoginTradeAsync(account, "wrong")));
                Assert.True(Wait(VTradeLogin.Instance.LoginTradeAsync(account, "boss123")));
            }
            Assert.NotNull(HsOmsTrade.GetInstance().GetBossFund(HK));   // the new token opens the boss API
        }

        [Fact]
        public void Todays_business_overview_and_dealer_results_sum_the_days_deals()
        {
            var trade = Trade();
            // Only orders with a filled quantity count as deals.
            var deals = TodaysOrders("8001").Where(o => (int)o["filled"] > 0).ToList();
            decimal Amount(JToken o) => (int)o["filled"] * (decimal)o["dealPrice"];
            // Net per deal is pnl minus the fee, where the fee is amount × feeRate rounded to
            // cents: 200 filled at 3.5 gives 700, and at a rate of 0.0003 the fee is 0.21, so a
            // pnl of 10 nets 9.79.
            decimal amount = deals.Sum(Amount), net = deals.Sum(o => (decimal)o["pnl"] - Math.Round(Amount(o) * (decimal)Data["history"]["feeRate"], 2));
            // Read through the HTTP layer directly, so the business figures are checked apart from
            // HsOmsTrade's own overview mapping.
            var business = (HsAccountBusiness)HsOmsTradeHttp.Instance.GetMsg(HK, MsgTradeType.AccountBusiness);
            trade.GetHsTodayTradeOverview(HK);
            trade.GetHsTodayDealerTrade(HK, 1, 100);
            var (overview, rows) = (trade.hsTodayTradeOverview, trade.hsTodayDealerTrade);
            // All three sources must agree: the raw business message, the overview and the
            // per-dealer rows.
            Assert.Equal((deals.Count, amount, net), (business.tradingCount, business.tradingAmount, business.dayNetProfit));
            Assert.Equal((deals.Count, amount, net), (overview.tradingCount, overview.tradingAmount, overview.dayNetProfit));
            // Every dealer gets a row, with or without deals, so the row count equals the dealer
            // count when there are 100 dealers or fewer.
            Assert.Equal((Ids("8001").Length, Ids("8001").Length, deals.Count, net), (overview.haveDealerCount, rows.Count, rows.Sum(r => r.dealerTradingCount), rows.Sum(r => r.dayNetProfit)));
        }

        [Fact]
        public void A_business_reply_maps_amounts_with_cents_and_one_that_does_not_parse_gives_no_figures_not_half_of_them()
        {
            // Amounts with cents come out truncated to whole numbers: '4152.5' becomes 4152 and
            // '830.5' becomes 830.
            var overview = new MapHsTodayTradeOverview(JObject.Parse("{success:true,model:{monthTradingAmount:'4152.5',averageTradeAmount:'830.5',tradingCount:'5'}}")).hsTodayTradeOverview;
            Assert.Equal((4152, 830, 5), (overview.monthTradingAmount, overview.averageTradeAmount, overview.tradingCount));
            // The empty tradingCount does not parse, so both mappers give null rather than an
            // object with only some fields set.
            var reply = JObject.Parse("{success:true,model:{dayNetProfit:'12.5',tradingCount:'',tradingAmount:'99.5'}}");
            Assert.Null(new MapAccountBusiness(reply).accountBusiness);
            Assert.Null(new MapHsTodayTradeOverview(reply).hsTodayTradeOverview);
        }

        [Fact]
        public void Fund_and_dealer_list_page_two_come_from_the_bosses_dealers()
        {
            var trade = Trade();
            var dealers = Dealers("8001");
            var fund = trade.GetBossFund(HK);
            decimal power = (decimal)Boss("8001")["buyingPower"], allocated = dealers.Sum(d => (decimal)d["balance"]);
            // Available balance is buying power minus what the dealers hold: 1,000,000 of power
            // with 300,000 allocated leaves 700,000.
            Assert.Equal((power, allocated, power - allocated), (fund.totalBalance, fund.allocatedBalanceD, fund.enableBalance));

            trade.GetListAccDealer(HK, 2, 20);
            var page = trade.mapAccountDealer;
            // totalPages is the count divided by 20 and rounded up: 25 dealers give (25 + 19) / 20
            // = 2.
            Assert.Equal((2, dealers.Length, (dealers.Length + 19) / 20), (page.pageNo, page.totalCount, page.totalPages));
            // the mapper splits "Alias(Account)"
            Assert.Equal(dealers.Skip(20).Select(d => ((string)d["alias"], (string)d["account"])), page.hsAccountDealers.Select(d => (d.Alias, d.Account)));
        }

        [Fact]
        public void Positions_per_stock_and_per_dealer_hold_the_bosses_positions()
        {
            var trade = Trade();
            // Positions of boss 8001's dealers, kept in data order, which the per-dealer rows must
            // follow.
            var positions = Data["positions"].Where(p => Ids("8001").Contains((int)p["dealer"])).ToList();
            // Looks up a field of the dealer that holds position p.
            string Of(JToken p, string key) => (string)Data["dealers"].First(d => (int)d["id"] == (int)p["dealer"])[key];
            trade.GetHsPositionManageData1(HK);
            trade.GetHsPositionManageData2(HK);
            trade.GetHsDealerPosition(HK);
            // Quantities are summed on both sides because a stock may appear in more than one
            // aggregated row.
            foreach (var stock in positions.GroupBy(p => (string)p["stock"]))
                Assert.Equal(stock.Sum(p => (int)p["qty"]), trade.hsPositionManageData1s.Where(s => s.stockCode == stock.Key).Sum(s => s.longQty));
            Assert.Equal(positions.Select(p => (Of(p, "alias"), Of(p, "account"), (string)p["stock"], (int)p["qty"])), trade.hsPositionManageData2s.Select(r => (r.Alias, r.Account, r.stockCode, r.longQty)));
            Assert.Equal(positions.Select(p => ((int)p["dealer"], (string)p["stock"])), trade.hsDealerPosition.Select(r => (r.dealerAccountId, r.stockCode)));
        }

        [Fact]
        public void Orders_filtered_by_status_are_todays_orders_in_that_status()
        {
            var trade = Trade();
            // The status's description is a comma-separated list of status codes; an order matches
            // when its code is any of them.
            var codes = HsOrderStatus.deliver.GetDescription().Split(',');
            var expected = TodaysOrders("8001").Where(o => codes.Contains((string)o["status"])).ToList();
            // "全部" is the trader filter that covers every dealer; the request asks for page 1 with
            // 5 rows per page.
            trade.GetHsOrderDataByCondition(HK, HsOrderStatus.deliver, "全部", 1, 5);
            var page = trade.mapHsOrder;
            // totalCount is the whole match count, while the page holds at most 5 of the matches.
            Assert.Equal((expected.Count, Math.Min(5, expected.Count)), (page.totalCount, page.hsOrders.Count));
            // Statuses come back as display text, so each code is mapped through statusText before
            // comparing.
            Assert.All(page.hsOrders, o => Assert.Contains(o.status, codes.Select(c => (string)Data["statusText"][c])));
        }

        [Fact]
        public void A_days_overview_agrees_with_its_pages_and_the_months_daily_pnl()
        {
            var trade = Trade();
            // Starts from the most recent weekday before today: from a Monday, Sunday and then
            // Saturday are stepped over to reach Friday.
            var date = DateTime.Today.AddDays(-1);
            while (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday) date = date.AddDays(-1);
            string day = date.ToString("yyyy-MM-dd");
            trade.GetHsHisOverView(HK, day);
            trade.GetHsHisDealerDetail(HK, 1, 100, day);
            trade.GetHsHisStockDetail(HK, 1, 100, day);
            // Page 2 with a size of 5 covers entries 6 to 10, which the last assertion compares
            // with Skip(5).Take(5).
            trade.GetHsHisDeliverDetail(HK, 2, 5, day);
            // Uses the month of the chosen day, so the day's value is present in the monthly list
            // even when that day falls in the previous month.
            trade.GetHsHisProfit(HK, date.ToString("yyyy-MM"));
            var (all, overview, dealers) = (trade.GetHsHisDeliverDetailNoPage(HK, day), trade.hsHisOverView, trade.mapHsHisDealerDetail.hsHisDealerDetails);
            // One deal is one deliver record, so the overview count, the dealer trade counts and
            // the stock rows' deliverQty (a string, parsed here) must all equal the unpaged list's
            // length.
            Assert.Equal((all.Count, all.Count, all.Count), (overview.deliverQty, dealers.Sum(d => d.dealerTradingCount), trade.mapHsHisStockDetail.hsHisStockDetails.Sum(s => int.Parse(s.deliverQty))));
            // Decimals are compared to 2 decimal places.
            Assert.Equal(overview.dayNetProfitAndLoss, dealers.Sum(d => d.dayNetProfit), 2);
            Assert.Equal(overview.dayNetProfitAndLoss, trade.hisProfit.profitAndLoss.Single(v => v.date == date).valueAtDate, 2);
            Assert.Equal(all.Skip(5).Take(5).Select(o => o.entrustNo), trade.mapHsHisDeliverDetail.hsHisDeliverDetails.Select(o => o.entrustNo));
        }

        [Fact]
        public void A_months_daily_pnl_year_overview_and_pages_agree()
        {
            var trade = Trade();
            // Uses the whole previous month.
            var month = DateTime.Today.AddMonths(-1);
            string ym = month.ToString("yyyy-MM");
            trade.GetHsHisProfit(HK, ym);
            decimal net = trade.hisProfit.profitAndLoss.Sum(v => v.valueAtDate);
            var overview = trade.GetHsHisOverViewMonth(HK, ym);
            Assert.Equal(net, decimal.Parse(trade.hisProfit.profitAndLossSum), 2);
            // The year query's entry for the same month must carry the month's total.
            Assert.Equal(net, trade.GetHsHisProfitMonth(HK, month.Year.ToString()).profitAndLoss.Single(v => v.date.Month == month.Month).valueAtDate, 2);
            Assert.Equal(net, overview.dayNetProfitAndLoss, 2);
            Assert.Equal(net, trade.GetHsHisDealerDetailMonth(HK, 1, 100, ym).hsHisDealerDetails.Sum(d => d.dayNetProfit), 2);
            // deliverQty in the month overview counts the month's deals, one per deliver record.
            Assert.Equal(overview.deliverQty, trade.GetHsHisDeliverDetailMonthNoPage(HK, ym).Count);
            Assert.Equal(overview.deliverQty, trade.GetHsHisStockDetailMonth(HK, 1, 100, ym).hsHisStockDetails.Sum(s => int.Parse(s.deliverQty)));
        }

        [Fact]
        public void A_second_trade_login_of_the_account_kicks_the_first_client_off()
        {
            Session.TradeLogin("8003", "boss789");
            // FormNavi's handler (J14's notice) is set aside: only the event is watched here.
            var window = Ui.Get<EventHandler>(HsOmsTradeHttp.Instance, "TradeKickOffLine");
            bool kicked = false;
            Ui.Set(HsOmsTradeHttp.Instance, "TradeKickOffLine", (EventHandler)((s, e) => kicked = true));
            try
            {
                // Logs the same account in from outside the program, so the server replaces the
                // program's token; the password is sent as its MD5 string with encryptFlag=true.
                HttpHelper.HttpPost(VTradeLogin.url, $"loginAccount={Boss("8003")["account"]}&loginPassWord={Md5Util.getMD5str("boss789")}&platform=0&encryptFlag=true");
                // The next boss call is refused, so GetMsg returns false rather than a message.
                Assert.Equal(false, HsOmsTradeHttp.Instance.GetMsg(HK, MsgTradeType.Fund));
                Assert.True(kicked);
                // Being kicked off also withdraws the HK stock permission.
                Assert.False(VTradeLogin.HKStockPermission);
            }
            finally
            {
                // A poll that was already waiting for the lock is answered 401 too: it is let through first.
                Ui.WaitFor(() => Ui.Get<int>(HsOmsTrade.GetInstance(), "polling") == 0);
                Ui.Set(HsOmsTradeHttp.Instance, "TradeKickOffLine", window);
            }
        }

        [Fact]
        public void The_monitor_answers_104_to_an_older_login_of_the_account()
        {
            string account = HsLogin.Instance.Account;
            // A unique account, so the only logins involved are those of the two providers below.
            HsLogin.Instance.Account = "t23-" + Guid.NewGuid().ToString("N");   // an account no open window watches
            try
            {
                // Each provider gives its own client, so the account is logged in twice.
                var first = Program.BuildServiceProvider();
                string code = null;
                // The monitor's reply code arrives as the event's sender.
                first.GetRequiredService<IProLoginManageServerIo>().proLoginManageResponseEvent += (s, e) => code = (string)s;
                first.GetRequiredService<IProLoginManageClient>().channelCodeStr = "hk";
                // Setting the channel on a second client makes the newer login, after which the
                // first client's monitor answers.
                Program.BuildServiceProvider().GetRequiredService<IProLoginManageClient>().channelCodeStr = "hk";
                Ui.WaitFor(() => code != null, 10000);
                Assert.Equal("104", code);
            }
            finally { HsLogin.Instance.Account = account; }
        }
    }
}
