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
        /// <summary>Signs in through FormLogin; FormNavi's first trade-password dialog is cancelled.</summary>
        public static FormNavi SignIn(string strategyNo = "8001", string password = "boss123")
        {
            var before = Application.OpenForms.OfType<FormNavi>().ToList();
            var login = Program.BuildServiceProvider().GetRequiredService<FormLogin>();
            login.Show();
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
            VTradeLogin.Instance.Password = null;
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
