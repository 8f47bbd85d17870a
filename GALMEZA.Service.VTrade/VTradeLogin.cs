/*
 * Logs in to the HK stock back office and caches the token that HsOmsTradeHttp sends with each
 * request. The static constructor loads the login addresses from config. LoginTrade picks one
 * address from isDaliy and Platform, posts the MD5 digest of the password with the channel's boss
 * code, and records the token, role and permission. A read of LoginToken logs in again when
 * loginTokenValue is empty or the last successful login is more than fifteen minutes old.
 * HsOmsTradeHttp clears loginTokenValue on 401 or socket errors to force that re-login.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using GALMEZA.Common.Logs;
using GALMEZA.Common.Http;

namespace GALMEZA.Service.VTrade
{
    public class VTradeLogin
    {
        #region 本地变量
        private static readonly object lockObj = new object();
        public static string url;
        private static string url_Sim;
        public static string url_Daliy;
        private static string url_Sim_Daliy;

        private DateTime _lastLoginTime = DateTime.MinValue;
        private static readonly string Role = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_Role");
        private string _Platform;
        #endregion
        #region 静态成员
        public static VTradeLogin Instance { get; set; }
        /// <summary>
        /// Set true by a login that returns a token, and set false by HsOmsTradeHttp on an
        /// errorCode 401 reply.
        /// </summary>
        public static bool HKStockPermission { get; set; }
        #endregion
        #region 非静态成员
      
        /// <summary>
        /// Holds the success flag from the last login reply.
        /// </summary>
        public bool loginResoult { get; set; }
        public int interfaceType { get; set; }
        public Storage.Model.StrategyNoAccount strategyNoAccount { get; set; }
        /// <summary>
        /// Must be set before login and before any HsOmsTradeHttp call: channelCodeBoss goes into
        /// the login body and channelName into every request.
        /// </summary>
        public Storage.Model.ChannelInfo channelInfo { get; set; }

        /// <summary>
        /// Compared with "0" and "1" by LoginTrade and HsOmsTradeHttp. LoginTrade calls Equals on
        /// it, so it must not be null at login.
        /// </summary>
        public string Platform
        {
            get
            {
                return _Platform;
            }
            set
            {
                _Platform = value;
            }
        }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// true 使用Daliy接口地址
        /// </summary>
        public bool isDaliy { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 当前账号登陆角色
        /// </summary>
        public static RoleType role { get; set; }
        /// <summary>
        /// 登录令牌
        /// </summary>
        public string loginTokenValue { get; set; }
        /// <summary>
        /// 登录令牌
        /// </summary>
        private string _loginToken { get; set; }
        /// <summary>
        /// The refresh check tests loginTokenValue, but the getter returns _loginToken. After
        /// loginTokenValue is cleared, a failed re-login therefore still returns the previous
        /// token. The age limit of 9,000,000,000 ticks is fifteen minutes.
        /// </summary>
        public string LoginToken
        {
            get
            {
                if (string.IsNullOrEmpty(loginTokenValue))
                {
                    if (!string.IsNullOrEmpty(Account) && !string.IsNullOrEmpty(Password))
                    { LoginTrade(Account, Password); }
                }
                else if (DateTime.Now.Ticks - _lastLoginTime.Ticks > 90000000 * 100L)
                {
                    if (!string.IsNullOrEmpty(Account) && !string.IsNullOrEmpty(Password))
                    { LoginTrade(Account, Password); }
                }
                return _loginToken;
            }
            set
            {
                lock (lockObj)
                {
                    _loginToken = value;
                }
            }
        }
        /// <summary>
        /// 交易令牌静态方法
        /// </summary>
        public static string Token
        {
            get
            {
                // Locking on the instance makes concurrent reads, and any login they trigger, run
                // one at a time; the setter's lockObj is a separate lock.
                lock (VTradeLogin.Instance)
                {
                    return VTradeLogin.Instance.LoginToken;
                }

            }
        }        

        /// <summary>
        /// 登录通知事件
        /// </summary>
        public EventHandler<Common.Extends.StringEventArgs> LoginTradeEvent { get; set; }
        #endregion
        #region 构造函数
        private VTradeLogin() { }

        /// <summary>
        /// Reads the four login addresses before creating Instance, so they are in place for its
        /// first login.
        /// </summary>
        static VTradeLogin()
        {
            url = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_LoginIPAddress");
            url_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_LoginIPAddress_Sim");
            url_Daliy = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_LoginIPAddress_Daliy");
            url_Sim_Daliy = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_LoginIPAddress_Sim_Daliy");
            Instance = new VTradeLogin();
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 登陆交易系统
        /// </summary>
        private bool LoginTrade(string stockAccount, string stockPwd)
        {

            string url;
            // Example: isDaliy false with Platform "0" uses url, and isDaliy true with Platform
            // "1" uses url_Sim_Daliy.
            if (isDaliy)
            {
                url = Platform.Equals("1") ? url_Sim_Daliy : url_Daliy;               
            }
            else
            {
                url = Platform.Equals("1") ? url_Sim : VTradeLogin.url;
            }
            const string bodyParams = "loginAccount={0}&loginPassWord={1}&platform={2}&encryptFlag={3}";

            // The password is sent as its MD5 digest with encryptFlag set to true, and the
            // channel's boss code goes in the platform field.
            string pwdmd = GALMEZA.Common.Md5Util.getMD5str(stockPwd);
            var body = string.Format(bodyParams, stockAccount, pwdmd, channelInfo.channelCodeBoss, "true");
            var json = HttpHelper.HttpPost(url, body);
            if (string.IsNullOrEmpty(json))
            {
                Logger.Singleton.Error("登录失败！请求后返回的信息为空。");
                return false;
            }
            // A reply that is not JSON throws out of this method and so out of the LoginToken read
            // that triggered it.
            var obj = JObject.Parse(json);
            loginResoult = (bool)obj["success"];
            if (loginResoult)
            {
                // Only a successful login restarts the fifteen-minute window. Failures clear
                // loginTokenValue, so the next read retries immediately.
                _lastLoginTime = DateTime.Now;
                LoginToken = obj["model"]["token"].ToString();
                loginTokenValue = _loginToken;
                Logger.Singleton.Info("登陆boss生成tocken");
                // The role is taken from the reply only on the live platform "0"; any other
                // platform is treated as boss.
                if (Platform.Equals("0"))
                {
                    role = (RoleType)int.Parse(obj["model"]["role"].ToString());
                }
                else
                {
                    role = RoleType.boss;
                }

                // Subscribers receive the token string as the sender.
                LoginTradeEvent?.Invoke(_loginToken, null);
                if (!string.IsNullOrEmpty(_loginToken))
                {
                    // Keeps the credentials so that LoginToken can log in again without the
                    // caller.
                    HKStockPermission = true;
                    Account = stockAccount;
                    Password = stockPwd;
                    return true;
                }
                else
                {
                    loginTokenValue = null;
                }

            }
            else
            {
                loginTokenValue = null;
            }
            return false;
        }

        public async Task<bool> LoginTradeAsync(string stockAccount, string stockPwd)
        {
            // Runs the blocking login on a thread-pool thread; any exception surfaces when the
            // task is awaited.
            return await Task.Run(() => LoginTrade(stockAccount, stockPwd));
        }
        #endregion

    }
}
