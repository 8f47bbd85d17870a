using System;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Controls;
using Microsoft.Extensions.DependencyInjection;
using VTradeBoss.Forms;

namespace VTradeBoss.Tests
{
    /// <summary>
    /// A signed-in program, joined as Program joins it: FormLogin from the container, FormNavi
    /// through FrmLoginBase.GotoMainForm, the trade password through FormNavi's own dialog.
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// HsOmsTradeHttp's lock, held while a test's trade login replaces the token: no boss API
        /// call goes out with the old token meanwhile, which would be answered 401 and throw the
        /// session out.
        /// </summary>
        public static object BossApiLock => Ui.Get<object>(HsOmsTradeHttp.Instance, "LockObj");

        /// <summary>Signs in through FormLogin; FormNavi's first trade-password dialog is cancelled.</summary>
        public static FormNavi SignIn(string strategyNo = "8001", string password = "boss123", bool channel = true)
        {
            // As on a fresh start no trade password is held, so FormNavi asks for one.
            VTradeLogin.Instance.Password = null;
            var before = Application.OpenForms.OfType<FormNavi>().ToList();
            // This sign-in throws the earlier sessions of the test host out (login monitor 104, boss
            // API 401): their FormNavi no longer hears it, or its 下线通知 would stay open.
            foreach (var old in before)
                Ui.Set(Ui.Get<object>(old, "proLoginManageServerIo"), "proLoginManageResponseEvent", null);
            Ui.Set(HsOmsTradeHttp.Instance, "TradeKickOffLine", null);
            var login = Program.BuildServiceProvider().GetRequiredService<FormLogin>();
            login.Show();
            if (!channel) Ui.Get<ComboBox>(login, "_cmbChannel").SelectedIndex = -1;
            Ui.Get<DefTextBox>(login, "TxtAccount").Text = strategyNo;
            Ui.Get<DefTextBox>(login, "TxtPassword").Text = password;
            Ui.WhenOpen<FormStockLogin>(f => f.Close());
            Ui.Call(login, "Login", login, EventArgs.Empty);
            FormNavi navi = null;
            if (!Ui.WaitFor(() => (navi = Application.OpenForms.OfType<FormNavi>().LastOrDefault(f => f.Visible && !before.Contains(f))) != null))
                throw new InvalidOperationException(Ui.Get<string>(login, "LastLoginError"));
            return navi;
        }

        /// <summary>
        /// Signs in and enters the trade password in FormNavi's dialog. The stand-in never answers
        /// a premium member, so the test itself goes behind that check.
        /// </summary>
        public static FormNavi TradeLogin(string strategyNo = "8001", string password = "boss123")
        {
            lock (BossApiLock)
            {
                var navi = SignIn(strategyNo, password);
                HsLogin.Instance.IsLv2 = true;
                Ui.WhenOpen<FormStockLogin>(f =>
                {
                    Ui.Get<DefTextBox>(f, "_txtStockPwd").Text = password;
                    Ui.Call(f, "BtnLogin_ClickAsync", f, EventArgs.Empty);
                });
                if (!(bool)Ui.Call(navi, "LoginStockAccount"))
                    throw new InvalidOperationException("trade login refused");
                return navi;
            }
        }
    }
}
