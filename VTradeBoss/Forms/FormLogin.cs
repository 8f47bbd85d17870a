/*
 * Handles the login form: it checks the typed account against a strategy-number table, logs in
 * through HsLogin, and on success copies platform and channel settings into several login
 * singletons. It then writes channel and trade-source files under the application-data folder and
 * moves on to the main form. The login button also cancels a pending login. The _loginAttempt
 * counter makes the answer of a cancelled login be ignored.
 */
using System;
using System.Drawing;
using Microsoft.Extensions.DependencyInjection;
using GALMEZA.Common.FileHelp;
using GALMEZA.Service.Storage;
using GALMEZA.Service.Storage.GlobolConfig;
using GALMEZA.Service.Storage.Model;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.Risk;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core.Forms;
using GALMEZA.Service.ProLoginManage.ServerImp;

namespace VTradeBoss.Forms
{
    public class FormLogin : FrmLoginBase
    {
        /// <summary>
        /// Filled in only after a successful login: its loginMonit fields and channelCodeStr.
        /// </summary>
        private readonly IProLoginManageClient proLoginManageClient;

        /// <summary>
        /// Cache behind AccRecordName, so the path is built on first read only.
        /// </summary>
        private string _accRecordName;

        /// <summary>
        /// Counts login starts and cancels; a login whose number is no longer current was cancelled.
        /// </summary>
        private int _loginAttempt;

        protected override bool IsNeedDescICon => false;

        private readonly HsMarket market = HsMarket.Instance;


        /// <summary>
        /// Read after login for isDaliy, which picks the environment string.
        /// </summary>
        private readonly VTradeLogin vTradeLogin = VTradeLogin.Instance;

        /// <summary>
        /// Its tradeSource is written to a file on every successful login.
        /// </summary>
        private readonly GlobolConfigServer globolConfigServer = GlobolConfigServer.Instance;

        protected override Bitmap BmpGifWelcome { get; } =
            Properties.Resources.gif_welcome;


        protected override Image ProLogoImage { get; } =
            Properties.Resources.logo_login_VTradeBOSS;

        /// <summary>
        /// symbolDataService goes to the base class, and Login later reads its
        /// strategyNoAccountDic.
        /// </summary>
        public FormLogin(ISymbolDataService symbolDataService, IProLoginManageClient proLoginManageClient) : base(symbolDataService)
        {
            Icon = Properties.Resources.icon_32_app;
            RiskLogin pos = GALMEZA.Service.Risk.RiskLogin.Instance;
            this.proLoginManageClient = proLoginManageClient;
           
        }

        protected override string AccRecordName =>
            _accRecordName ??
            (_accRecordName = $@"{System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)}\VTradeBoss\AccountInfo.config");

        protected override Image SimLogoImage => this.ProLogoImage;
        /// <summary>
        /// This is an async void event handler, so its exceptions are not returned to the caller.
        /// The empty-field checks run first, and only when no login is pending does a click start
        /// one.
        /// </summary>
        protected override async void Login(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtAccount.Text))
            {
                LastLoginError = "请输入用户名";
                TxtAccount.Focus();
            }
            else if (string.IsNullOrEmpty(TxtPassword.Text))
            {
                LastLoginError = "请输入密码";
                TxtPassword.Focus();
            }
            else if (!IsLogining)
            {
              
                // The key is the trimmed account text, but the password is sent untrimmed. The
                // login uses strategyNoAccount.account, not the typed text.
                if (symbolDataService.strategyNoAccountDic.TryGetValue(TxtAccount.Text.Trim(), out StrategyNoAccount strategyNoAccount))
                {
                    IsLogining = true;
                    // Example: the first click sets attempt to 1. A second click during the await
                    // raises _loginAttempt to 2. When the first login returns, 1 != 2, so neither
                    // success nor error handling runs.
                    int attempt = ++_loginAttempt;
                    LastLoginError = string.Empty;
                    BtnLogin.Text = "取  消";
                    // If LoginAsync returns false, the attempt check is skipped, and the else-if
                    // below decides whether its error is shown.
                    if (await HsLogin.Instance
                        .LoginAsync("86", strategyNoAccount.account, TxtPassword.Text) && attempt == _loginAttempt)
                    {

                        // Flag as text, compared with "0" below, to choose the channel source.
                        string platForm = Convert.ToString(Flag);
                        VTradeLogin.Instance.Platform = platForm;
                        VTradeLogin.Instance.strategyNoAccount = strategyNoAccount;
                        RiskLogin.Instance.Platform = platForm;
                        VTradeFuturesLogin.Instance.Platform = platForm;


                        
                        proLoginManageClient.loginMonit.platform = this.Flag;
                        proLoginManageClient.loginMonit.environment = vTradeLogin.isDaliy ? "daliy":"product";
                        // A second await: the attempt number was checked only before it.
                        proLoginManageClient.loginMonit.loginTime = await GALMEZA.Common.NetworkTimeHttp.GetNetworkTimeAsync();
                        proLoginManageClient.channelCodeStr = this.selectChannelInfo?.channelName;

                        // Platform "0" takes the user's selected channel, which may be null. Every
                        // other platform gets a fixed channel object.
                        if (platForm.Equals("0")) {
                            // The chained assignment gives both singletons the same ChannelInfo
                            // instance.
                            VTradeLogin.Instance.channelInfo = RiskLogin.Instance.channelInfo = this.selectChannelInfo;
                        } 
                        else
                        {
                            ChannelInfo channelInfo = new ChannelInfo()
                            {
                                channelName = "hk",
                                channelCodePro = 2
                            };
                            VTradeLogin.Instance.channelInfo = RiskLogin.Instance.channelInfo = channelInfo;
                        }
                        //登录成功保存渠道
                        if (selectChannelInfo != null)
                        {
                            // One file per account, named after HsLogin.Instance.Account.
                            var path = $@"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\VTradeBoss\ChannelInfo\";
                            //保存到本地 
                            TxtFileHelp.SaveFile(selectChannelInfo, $@"{HsLogin.Instance.Account}.txt", path);
                        }
                       
                        var tradeSource = globolConfigServer.tradeSource;
                        // This path uses the VTradePro folder, not VTradeBoss.
                        var hkPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\VTradePro\ClientIpSource\";
                        TxtFileHelp.SaveFile(tradeSource, $@"ClientIpSource.txt", hkPath);


                        // The form takes the welcome GIF's bounds before the main form is shown.
                        Size = WelcomeGifRect.Size;
                        Location = WelcomeGifRect.Location;
                        IsLogined = true;
                        GotoMainForm();
                    }
                    else if (attempt == _loginAttempt)
                    {
                        // A failure is shown only if the login was not cancelled.
                        LastLoginError = HsLogin.Instance.LastError;
                    }

                    // This is cleared on success and on failure. After a success, IsLogined alone
                    // keeps the login text off the button. A cancelled login leaves the flag to
                    // the login started after it.
                    if (attempt == _loginAttempt)
                        IsLogining = false;
                }
                else
                {
                    // No login starts here, so IsLogining stays false and the button text is reset
                    // below.
                    LastLoginError = "策略编号不存在，请联系管理员";
                }
            }
            else
            {
                // A click while a login is being awaited acts as cancel: the flag is cleared so
                // the button text is reset below, and the awaited login's answer is ignored.
                _loginAttempt++;
                IsLogining = false;
            }

            // This runs after every branch. After a success, IsLogined keeps the login text from
            // coming back.
            if (!IsLogining && !IsLogined)
            {
                BtnLogin.Text = "登  录";
            }

        }
    }
}
