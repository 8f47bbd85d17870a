/*
 * Logs in to the futures trading service over HTTP and caches the returned token. The singleton's
 * LoginToken getter logs in again with the stored account and password when the token is empty or
 * more than fifteen minutes old. The static Token property reads that getter under a lock on the
 * instance. LoginTrade picks the live or simulated address from Platform and posts form-encoded
 * credentials. When the reply carries a non-empty token, it grants FuturesPermission and keeps the
 * credentials for later refreshes.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using GALMEZA.Common.Logs;
using GALMEZA.Common.Http;

namespace GALMEZA.Service.VTrade
{
    public class VTradeFuturesLogin
    {

        #region 本地变量
        private static readonly object lockObj = new object();
        /// <summary>
        /// An instance field, but the static config values it uses are initialized before the
        /// static constructor creates the instance.
        /// </summary>
        private readonly string _url = string.Format("http://{0}:{1}/api/login", LoginIP, LoginPort);

        /// <summary>
        /// Starts at MinValue, so a token present on the first read is treated as expired.
        /// </summary>
        private DateTime _lastLoginTime = DateTime.MinValue;
        private static readonly string LoginIP = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress");
        private static readonly string LoginPort = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort");
        private static readonly string LoginIP_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress_Sim");
        private static readonly string LoginPort_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort_Sim");
        private static readonly string url_Sim = "http://" + LoginIP_Sim + ":" + LoginPort_Sim + "/api/login";
        private static readonly string Role = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_Role");
        #endregion
        #region 静态成员
        public static VTradeFuturesLogin Instance { get; set; }
        public static bool FuturesPermission { get; private set; }
        #endregion
        #region 非静态成员
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 登录平台
        /// </summary>
        public string Platform { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 登录令牌
        /// </summary>
        public string LoginToken
        {
            get
            {
                // An empty token triggers a login. Otherwise a login is triggered once 90000000 *
                // 100 = 9,000,000,000 ticks of 100 ns have passed since the last attempt, which is
                // 900 seconds or fifteen minutes. Without stored credentials, the current value is
                // returned unchanged.
                if (string.IsNullOrEmpty(_loginToken))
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
                // The setter locks lockObj, which is a different lock from the one Token takes on
                // the instance.
                lock (lockObj)
                {
                    _loginToken = value;
                }
            }
        }

        private string _loginToken;
        /// <summary>
        /// 登录通知事件
        /// </summary>
        public EventHandler<Common.Extends.StringEventArgs> LoginTradeEvent { get; set; }
        #endregion
        #region 构造函数
        private VTradeFuturesLogin() { }

        static VTradeFuturesLogin()
        {
            Instance = new VTradeFuturesLogin();
        }
        #endregion
        #region 公共方法
        /// <summary>
		/// 登录令牌
		/// </summary>
        public static string Token
        {
            get
            {
                // Locking on the instance makes concurrent token reads, and any login they
                // trigger, run one at a time.
                lock (VTradeFuturesLogin.Instance)
                {                    
                    return VTradeFuturesLogin.Instance.LoginToken;                   
                }

            }
        }
        /// <summary>
        /// 登陆交易系统
        /// </summary>
        private bool LoginTrade(string futureAccount, string futurePwd)
        {
            // Set before the request, so a failed attempt still restarts the fifteen-minute
            // window. If the reply is empty or not JSON, the old token is kept until that window
            // passes.
            _lastLoginTime = DateTime.Now;
            // Platform "0" is rewritten to "2" and keeps the live address, so later logins send
            // platform=2. "1" switches to the simulated address. Any other value is sent unchanged
            // to the live address.
            string url = _url;
            //期货 0 真实 1 模拟
            switch (Platform)
            {
                case "0"://实盘     
                    Platform = "2";
                    break;
                case "1"://模拟        
                    url = url_Sim;
                    break;
            }
            const string bodyParams = "account={0}&password={1}&role={2}&platform={3}&market=HKFE";
            // Account and password are URL-escaped; the role comes from config and the market is
            // fixed to HKFE.
            var body = string.Format(bodyParams, Uri.EscapeDataString(futureAccount), Uri.EscapeDataString(futurePwd), Role, Platform);
            var json = HttpHelper.HttpPost(url, body);
            if (string.IsNullOrEmpty(json))
            {
                Logger.Singleton.Error("登录失败！请求后返回的信息为空。");
                return false;
            }
            JObject obj;
            try
            {
                obj = JObject.Parse(json);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                Logger.Singleton.Error("登录失败！返回的信息不是JSON：" + json);
                return false;
            }
            // A reply without a token key sets the token to null, so the next LoginToken read
            // tries again.
            LoginToken = obj["token"]?.ToString();
            // Subscribers receive the token string as the sender, even when it is null.
            LoginTradeEvent?.Invoke(_loginToken, null);
            if (!string.IsNullOrEmpty(_loginToken))
            {
                FuturesPermission = true;
                Account = futureAccount;
                Password = futurePwd;
                return true;
            }
            return false;
        }

        public async Task<bool> LoginTradeAsync(string futureAccount, string futurePwd)
        {
            // Runs the blocking login on a thread-pool thread.
            return await Task.Run(() => LoginTrade(futureAccount, futurePwd));
        }
        #endregion

    }
}
