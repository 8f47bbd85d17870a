using System.Linq;
using System.Windows.Forms;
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
            var provider = Program.BuildServiceProvider();
            var login = provider.GetRequiredService<FormLogin>();
            login.Show();
            Ui.Get<DefTextBox>(login, "TxtAccount").Text = "8001";
            Ui.Get<DefTextBox>(login, "TxtPassword").Text = "boss123";
            // FormNavi asks for the trade password at once; this one is cancelled.
            Ui.WhenOpen<FormStockLogin>(f => f.Close());
            Ui.Call(login, "Login", login, System.EventArgs.Empty);

            Assert.True(Ui.WaitFor(() => Application.OpenForms.OfType<FormNavi>().Any(f => f.Visible)), Ui.Get<string>(login, "LastLoginError"));
            Assert.False(login.Visible);
        }
    }
}
