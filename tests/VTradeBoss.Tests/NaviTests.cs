/*
 * Checks FormNavi after sign-in: its bar figures against the boss API, the big clock opened from
 * the title clock, the exit confirmation, and the kick-off notice when the same account signs in
 * elsewhere. Tests sign in through Session, fetch expected values with their own WebClient and
 * drive private controls by name. KickOffNotice registers its notice handler before starting the
 * second sign-in, then waits up to 20 seconds for the notice.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using GALMEZA.Common;
using GALMEZA.Common.Http;
using GALMEZA.Control.Bar;
using GALMEZA.Service.ProLoginManage.ServerImp;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using Newtonsoft.Json.Linq;
using VTradeBoss.Forms;
using Xunit;

namespace VTradeBoss.Tests
{
    [Collection("App")]
    public class NaviTests
    {
        [Fact]
        public void J3_the_navigation_bar_shows_the_month_and_day_figures_of_the_boss_api()
        {
            var navi = Session.TradeLogin("8001", "boss123");
            string json;
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers["x-access-token"] = VTradeLogin.Token;
                // Uses the program's own trade address and token, with channelCode=hk.
                json = web.DownloadString(HsOmsTradeHttp.TradeIP + "api/accountbusiness?channelCode=hk");
            }
            var served = JObject.Parse(json)["model"];
            var shown = new[] { ("月盈亏", "monthProfitAndLoss"), ("月交易笔数", "monthTradingCount"), ("月交易总量", "monthTradingAmount"),
                ("日盈亏", "dayNetProfit"), ("日交易笔数", "tradingCount"), ("日交易总量", "tradingAmount") };
            Assert.NotEqual(0m, (decimal)served["tradingCount"]); // so the bar's starting zeros cannot match by chance
            // Polls until all six figures equal the server's; on timeout, the message lists each
            // shown value beside the served one.
            Assert.True(Ui.WaitFor(() => shown.All(k => Ui.Get<BaseBar>(navi, "_baseBar")[k.Item1] == (decimal)served[k.Item2])),
                string.Join(", ", shown.Select(k => $"{k.Item1} {Ui.Get<BaseBar>(navi, "_baseBar")[k.Item1]} ≠ {served[k.Item2]}")));
        }

        [Fact]
        public void J12_clicking_the_clock_opens_the_big_clock_on_beijing_time()
        {
            var navi = Session.SignIn("8001", "boss123");
            // Closes any clock left over from an earlier test, so that the click below has to
            // create one.
            FormTimer.Instance?.Close();
            Assert.True(Ui.WaitFor(() => !Ui.Get<Rectangle>(navi, "_timerTextRect").IsEmpty));
            var at = Ui.Get<Rectangle>(navi, "_timerTextRect");
            // Sends a left press at the centre of the clock text, whose rectangle must already be
            // laid out.
            Ui.Call(navi, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X + at.Width / 2, at.Y + at.Height / 2, 0));
            var clock = FormTimer.Instance;
            Assert.True(clock.Visible);
            // FormNavi's clock timer keeps it going, to the second
            var opened = clock.NowTime;
            // Waits up to 3 s for the seconds to change.
            Assert.True(Ui.WaitFor(() => clock.NowTime != opened, 3000));
            // Beijing time is UTC+8 with no daylight saving, so the expected value is computed
            // from UtcNow.
            var beijing = DateTime.UtcNow.AddHours(8);
            // This second or the one before is accepted, in case the clock ticked just before it
            // was read.
            Assert.Contains(clock.NowTime, new[] { beijing.ToString("HH:mm:ss"), beijing.AddSeconds(-1).ToString("HH:mm:ss") });
            Assert.Equal($"北京（CN）{beijing:yyyy年MM月dd日}", clock.NowDate);
            // one clock at a time; once closed, the next click opens a new one
            Assert.Same(clock, FormTimer.ShowEx(Point.Empty));
            clock.Close();
            Assert.Null(FormTimer.Instance);
        }

        [Fact]
        public void J13_exit_asks_first_and_No_keeps_the_program()
        {
            var navi = Session.SignIn("8001", "boss123");
            string title = null;
            // Answers No on the confirmation and keeps its title for the check.
            Ui.WhenOpen<FrmMsg>(f => { title = f.Text; Ui.Get<DrwButton>(f, "_btnNo").OnClick(EventArgs.Empty); });
            Ui.Get<DrwButton>(navi, "_btnExit").OnClick(EventArgs.Empty);
            Assert.Equal("账号退出", title);
            Assert.True(navi.Visible);
            // the window's own close asks the same, and No keeps it open
            title = null;
            Ui.WhenOpen<FrmMsg>(f => { title = f.Text; Ui.Get<DrwButton>(f, "_btnNo").OnClick(EventArgs.Empty); });
            navi.Close();
            Assert.Equal("账号退出", title);
            Assert.True(navi.Visible);
            // Yes ends the process through Environment.Exit: not run in the test host.
        }

        /// <summary>Waits for the kick-off notice, reads it and closes it without its 退出 button (which ends the process).</summary>
        static void KickOffNotice(Action signInElsewhere)
        {
            string title = null, button = null;
            // Starts true, so the thread check fails unless the handler ran and found no invoke
            // required.
            var offThread = true;
            Ui.WhenOpen<FrmMsg>(f => { title = f.Text; button = Ui.Get<DrwButton>(f, "_btnYes").Text; offThread = f.InvokeRequired; f.Close(); });
            signInElsewhere();
            Assert.True(Ui.WaitFor(() => title != null, 20000), "no 下线通知");
            Assert.Equal("下线通知", title);
            Assert.Equal("退出", button);
            // shown on a timer thread, under Mono it leaves that thread unable to finish later requests
            Assert.False(offThread);
        }

        [Fact]
        public void J14_thrown_out_by_the_boss_api_when_the_account_trades_from_elsewhere()
        {
            Session.TradeLogin("8001", "boss123");
            // Signs the same account in again through the login URL with the MD5 of the password,
            // from outside the program's own session.
            KickOffNotice(() => HttpHelper.HttpPost(VTradeLogin.url,
                $"loginAccount={VTradeLogin.Instance.strategyNoAccount.account}&loginPassWord={Md5Util.getMD5str("boss123")}&platform=0&encryptFlag=true"));
            // After the kick-off, HK permission is cleared.
            Assert.False(VTradeLogin.HKStockPermission);
        }

        [Fact]
        public void J14_thrown_out_by_the_login_monitor_when_the_account_signs_in_elsewhere()
        {
            Session.SignIn("8001", "boss123");
            // A fresh ProLoginManageClient with its channel set to hk is the sign-in from
            // elsewhere that the running session must notice.
            KickOffNotice(() => new ProLoginManageClient().channelCodeStr = "hk");
        }
    }
}
