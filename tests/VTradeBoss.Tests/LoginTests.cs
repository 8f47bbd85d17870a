using System.Linq;
using System.Windows.Forms;
using GALMEZA.Service.VTrade;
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
        public void J2_trade_password_of_a_premium_member_logs_into_the_boss_api()
        {
            Session.TradeLogin("8001", "boss123");
            Assert.True(VTradeLogin.HKStockPermission);
            Assert.False(string.IsNullOrEmpty(VTradeLogin.Token));
        }
    }
}
