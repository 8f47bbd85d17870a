/*
 * Exercises FormLogin's strategy-number sign-in and FormNavi's trade-password dialog, covering
 * their error texts and the cancel caused by a second click on a pending login. Session.SignIn and
 * Session.TradeLogin drive the successful paths. The other tests build FormLogin from Program's
 * service provider, call its private handlers by name and wait with Ui.WaitFor for the
 * asynchronous answer. Tests that expect no new window count the open FormNavi windows first, so
 * the count proves that a refused or cancelled sign-in opened none.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Controls;
using Microsoft.Extensions.DependencyInjection;
using VTradeBoss.Forms;
using Xunit;

namespace VTradeBoss.Tests
{
    [Collection("App")]
    public class LoginTests
    {
        [Fact]
        public void J1_sign_in_with_strategy_number_opens_the_navigation_window()
        {
            var navi = Session.SignIn("8001", "boss123");
            Assert.True(navi.Visible);
            Assert.DoesNotContain(Application.OpenForms.OfType<FormLogin>(), f => f.Visible);
        }

        [Fact]
        public void J1_without_a_chosen_channel_the_sign_in_still_opens_the_navigation_window()
        {
            Assert.True(Session.SignIn("8001", "boss123", channel: false).Visible);
        }

        [Fact]
        public void J1_a_second_click_cancels_the_pending_sign_in_and_its_answer_opens_nothing()
        {
            // Counted first, because windows from earlier tests in the collection may still be
            // open.
            var navis = Application.OpenForms.OfType<FormNavi>().Count();
            var login = Program.BuildServiceProvider().GetRequiredService<FormLogin>();
            login.Show();
            Ui.Get<DefTextBox>(login, "TxtAccount").Text = "8001";
            Ui.Get<DefTextBox>(login, "TxtPassword").Text = "boss123";
            // Cleared so that the wait below sees only this sign-in's answer.
            HsLogin.Instance.LastJSON = null;
            Ui.Call(login, "Login", login, EventArgs.Empty);
            // The second call arrives while the first is pending; the button's text returning to
            // its idle label shows the cancel took effect.
            Ui.Call(login, "Login", login, EventArgs.Empty);
            Assert.Equal("登  录", Ui.Get<DrwButton>(login, "BtnLogin").Text);
            // The server's answer still arrives and is recorded in LastJSON.
            Assert.True(Ui.WaitFor(() => HsLogin.Instance.LastJSON != null));
            // Gives a window that must not appear up to 3000 ms; the result is ignored because the
            // count is checked next.
            Ui.WaitFor(() => Application.OpenForms.OfType<FormNavi>().Count() > navis, 3000);
            Assert.Equal(navis, Application.OpenForms.OfType<FormNavi>().Count());
            Assert.True(login.Visible);
            login.Close();
        }

        [Theory]
        [InlineData("", "boss123", "请输入用户名", null)]
        [InlineData("8001", "", "请输入密码", null)]
        [InlineData("9999", "boss123", "策略编号不存在，请联系管理员", null)]
        [InlineData("8001", "wrong", "账号或密码错误", "登  录")] // the passport's answer, shown as it comes; the button repainted as it turns back
        public void J1_a_mistake_keeps_the_sign_in_window_and_says_why(string strategyNo, string password, string error, string repainted)
        {
            var navis = Application.OpenForms.OfType<FormNavi>().Count();
            var login = Program.BuildServiceProvider().GetRequiredService<FormLogin>();
            login.Show();
            var button = Ui.Get<DrwButton>(login, "BtnLogin");
            // The button needs a laid-out rectangle before the handler below can tell whether an
            // invalidation covers it.
            Assert.True(Ui.WaitFor(() => !button.ClientRectangle.IsEmpty));
            string painted = null;
            // Records the button text at the last invalidation that covers the whole button; it
            // stays null if none does.
            login.Invalidated += (s, e) => { if (e.InvalidRect.Contains(button.ClientRectangle)) painted = button.Text; };
            Ui.Get<DefTextBox>(login, "TxtAccount").Text = strategyNo;
            Ui.Get<DefTextBox>(login, "TxtPassword").Text = password;
            Ui.Call(login, "Login", login, EventArgs.Empty);
            // The wait ends at the first non-empty error text.
            Assert.True(Ui.WaitFor(() => !string.IsNullOrEmpty(Ui.Get<string>(login, "LastLoginError"))));
            Assert.Equal(error, Ui.Get<string>(login, "LastLoginError"));
            Assert.True(login.Visible);
            Assert.Equal("登  录", button.Text); // a second try signs in, not cancels
            // Only the wrong-password row expects a repaint; the other three expect none.
            Assert.Equal(repainted, painted);
            Assert.Equal(navis, Application.OpenForms.OfType<FormNavi>().Count());
            login.Close();
        }

        [Fact]
        public void J2_trade_password_of_a_premium_member_logs_into_the_boss_api()
        {
            Session.TradeLogin("8001", "boss123");
            // Premium access shows in HKStockPermission, and the boss API login in a non-empty
            // token.
            Assert.True(VTradeLogin.HKStockPermission);
            Assert.False(string.IsNullOrEmpty(VTradeLogin.Token));
        }

        /// <summary>
        /// FormNavi's trade-password dialog, on Enter, refuses a member without premium membership
        /// (as the stand-in answers every account) and, behind that check, an empty or wrong password.
        /// </summary>
        [Theory]
        [InlineData(false, "boss123", "交易账号未开通权限，请联系客服处理")]
        [InlineData(true, "", "请输入密码")]
        [InlineData(true, "wrong", "密码不正确")]
        public void J2_the_trade_password_dialog_refuses(bool premium, string password, string error)
        {
            var navi = Session.SignIn("8001", "boss123");
            // Sign-in leaves IsLv2 false, so each case sets it by hand.
            Assert.False(HsLogin.Instance.IsLv2);
            HsLogin.Instance.IsLv2 = premium;
            string shown = null;
            Ui.WhenOpen<FormStockLogin>(f =>
            {
                var box = Ui.Get<DefTextBox>(f, "_txtStockPwd");
                box.Text = password;
                // Enter in the password box, as the keyboard sends it through the form's key preview
                Ui.Call(box, "ProcessKeyMessage", Message.Create(box.Handle, 0x0102 /* WM_CHAR */, (IntPtr)'\r', IntPtr.Zero));
                Ui.WaitFor(() => Ui.Get<string>(f, "_lastError") != null);
                shown = Ui.Get<string>(f, "_lastError");
                f.Close();
            });
            // The dialog opens inside LoginStockAccount; the handler above fills it, submits and
            // closes it, and the call must return false.
            Assert.False((bool)Ui.Call(navi, "LoginStockAccount"));
            Assert.Equal(error, shown);
            // A refused attempt leaves no trade password stored.
            Assert.True(string.IsNullOrEmpty(VTradeLogin.Instance.Password));
        }

        [Fact]
        public void A_second_click_cancels_a_pending_trade_login_and_its_late_answer_keeps_the_dialog_open()
        {
            var navi = Session.SignIn("8001", "boss123");
            HsLogin.Instance.IsLv2 = true;
            string label = null;
            var result = DialogResult.OK;
            Ui.WhenOpen<FormStockLogin>(f =>
            {
                Ui.Get<DefTextBox>(f, "_txtStockPwd").Text = "boss123";
                Ui.Call(f, "BtnLogin_ClickAsync", f, EventArgs.Empty);
                // The second call cancels the first while it is still pending.
                Ui.Call(f, "BtnLogin_ClickAsync", f, EventArgs.Empty);
                // _loginResultStock turning true marks the arrival of the first call's late
                // answer.
                Ui.WaitFor(() => Ui.Get<bool>(f, "_loginResultStock"));
                label = Ui.Get<DrwButton>(f, "_btnLogin").Text;
                result = f.DialogResult;
                f.Close();
            });
            // The lock is held across the whole dialog, so nothing else that takes
            // Session.BossApiLock runs while it is open.
            lock (Session.BossApiLock)
                Assert.False((bool)Ui.Call(navi, "LoginStockAccount"));
            Assert.Equal("登  录", label);
            // The late answer leaves DialogResult at None, so the dialog does not close itself.
            Assert.Equal(DialogResult.None, result);
        }
    }
}
