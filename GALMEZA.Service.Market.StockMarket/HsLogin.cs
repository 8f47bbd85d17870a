/*
 * Holds one shared login session for a remote trading service. A form body carrying a timestamp,
 * agent settings, the account and its RSA-encrypted password is signed with HMAC-SHA1 and posted
 * to /passport/login, and the returned sid is cached. Reading LoginSid checks the cache and, when
 * the sid is empty or older than LONGIN_TIMEOUT seconds, logs in again with the credentials kept
 * from the last successful login. A successful login also stores the reply, the member level and,
 * for level-2 members, the stock account, then raises LoginEvent; a failure clears the cached sid
 * and records LastError. Login, its async forms and the LoginSid getter all end in the private
 * Login.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Common;
using GALMEZA.Common.Extends;
using GALMEZA.Common.Http;
using GALMEZA.Common.Logs;

using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace GALMEZA.Service.Market.StockMarket
{
    /// <summary>
    /// 华盛登录实体类
    /// </summary>
    public class HsLogin
    {
        #region 属性
        /// <summary>
        /// 华盛登录地址
        /// </summary>
    

        string baseURL = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_URL");

        /// <summary>
        /// 平台 Id
        /// </summary>
      
        string agentId = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_AgentId");

        /// <summary>
        /// 应用类型
        /// </summary>
        string appType = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_AppType");

        /// <summary>
        /// 客户端类型
        /// </summary>
     
        string clientType = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_ClientType");

        /// <summary>
        /// Static initializers run before the static constructor body, so this key is already read
        /// when that body converts it to agentByteKey.
        /// </summary>
        private static string agentKey = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_AgentKey");

        /// <summary>
        /// RSA KEY
        /// </summary>
        private static string rsaKey = ConfigHelper.GetConfig("HSTong", "Hstong_Interface_RSAKey");

        /// <summary>
        /// UTF-8 bytes of agentKey, used as the HMAC-SHA1 key when signing each login request.
        /// </summary>
        private static byte[] agentByteKey;

        /// <summary>
        /// Sid from the last successful login, or null after a failed one; the LoginSid getter
        /// tests this field, not loginSid, to decide whether to log in again.
        /// </summary>
        public string loginSidValue;

        /// <summary>
        /// Plain-text password kept after a successful login so that relogin is possible; it is
        /// encrypted again on every attempt.
        /// </summary>
        private string password;

        /// <summary>
        /// Holds the last signed request body, including the trailing sign parameter, after every
        /// attempt that gets past the input check.
        /// </summary>
        public string httpRequestParam;

        /// <summary>
        /// Area type from the last successful login, passed back on relogin, though it does not
        /// affect the country code.
        /// </summary>
        private string areaTpye;

        /// <summary>
        /// Session age limit in seconds: if lastLoginTime is 3500 seconds old, 3500 &gt; 3480, so
        /// the next LoginSid read logs in again.
        /// </summary>
        private const int LONGIN_TIMEOUT = 3480;

        /// <summary>
        /// Value the LoginSid getter returns; it is set through the setter on success and left
        /// unchanged on failure.
        /// </summary>
        private string loginSid;

        /// <summary>
        /// 登录成功时间
        /// </summary>
        private DateTime lastLoginTime;


        /// <summary>
        /// True while Login runs; the getter then skips relogin and returns the current loginSid,
        /// which may be old or empty.
        /// </summary>
        private bool isLogining = false;

        public static HsLogin Instance
        {
            get;
        }

        public string Account { get; set; }

        /// <summary>
        /// Raised with the new sid after a successful login only.
        /// </summary>
        public EventHandler<StringEventArgs> LoginEvent { get; set; }

        public object lockObj = new object();


        /// <summary>
        /// 构造函数
        /// </summary>
        private HsLogin()
        {
            // Because lastLoginTime starts at now, the first automatic login is triggered by the
            // empty loginSidValue rather than by age.
            this.lastLoginTime = DateTime.Now;
            this.Account = string.Empty;
            this.password = string.Empty;
            this.loginSid = string.Empty;
            this.loginSidValue = string.Empty;
        }

        static HsLogin()
        {
            Instance = new HsLogin();
             agentByteKey = Encoding.UTF8.GetBytes(HsLogin.agentKey);
        }


        #region 登录成功后接口返回的信息

        /// <summary>
        /// 会话标识
        /// </summary>
       

        public string LoginSid
        {
            get
            {
                // The checks outside the lock avoid locking on every read when the sid is fresh or
                // a login is already running.
                if (!isLogining)
                {
                    if (string.IsNullOrEmpty(loginSidValue) || (DateTime.Now - lastLoginTime).TotalSeconds > LONGIN_TIMEOUT)
                    {
                        // Concurrent readers that find an expired sid queue on the singleton here;
                        // the repeated checks inside stop each later one from logging in again
                        // once the first has refreshed the sid.
                        lock (Instance)
                        {
                            if (!isLogining)
                            {
                                if (string.IsNullOrEmpty(loginSidValue) || (DateTime.Now - lastLoginTime).TotalSeconds > LONGIN_TIMEOUT)
                                {
                                    // Before any successful login the stored credentials are
                                    // empty, so Login returns false at once and the getter returns
                                    // the empty loginSid.
                                    Login(this.areaTpye, this.Account, this.password);
                                }
                            }
                        }

                    }
                }

                return this.loginSid;
            }

            set
            {
                this.loginSid = value;
            }
        }

        /// <summary>
        /// 是否是高级会员
        /// </summary>

        public bool IsLv2 { get; set; }

        /// <summary>
        /// 港股帐号
        /// </summary>
 
        public string HKStockAccount { get; set; }


        /// <summary>
        /// 最后一次错误信息
        /// </summary>
     
        public string LastError { get; set; }



        public Newtonsoft.Json.Linq.JObject LastJSON { get; set; }
        #endregion

        #endregion
        #region 方法
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="username">帐号</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        private bool Login(string areaType, string username, string password)
        {
            // Rejects empty input before isLogining is set, so no request is made and the flag
            // stays false.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return false;
            }

            string rsaSecretKey = Rsa.RSAPublicKeyJava2DotNet(HsLogin.rsaKey);

            string newpassword = Rsa.RSAEncrypt(password, rsaSecretKey);

            newpassword = newpassword.Replace("+", " ");

            // Reset to false after the try block on both success and failure.
            this.isLogining = true;
            bool isSucceed = false;


            string requestUrl = this.baseURL + "/passport/login";
            // The timestamp goes into the base block, so the signature covers it.
            long timestamp = ExDateTime.GetTime(DateTime.Now);
            StringBuilder httpRequestBody = new StringBuilder();

            string headerPstStr = string.Empty;
            AreaType areacode = AreaType.CH;
            // An 11-character account gets country code 0086 and a shorter one gets 0852; longer
            // accounts keep the CH default. The areaType argument plays no part in this choice.
            if (username.Length == 11)
            {
                areacode = AreaType.CH;
            }
            else if (username.Length < 11)
            {
                areacode = AreaType.HK;
            }
            switch (areacode)
            {
                case AreaType.NZL:
                    headerPstStr = "NZL";
                    break;
                case AreaType.HK:
                    headerPstStr = "0852";
                    break;
                case AreaType.CH:
                    headerPstStr = "0086";
                    break;
                default:
                    break;
            }
            httpRequestBody.Append("base=").Append("{\"timestamp\":\"" + timestamp + "\",\"agentId\":\"" + this.agentId + "\",\"appType\":\"" + this.appType + "\",\"clientType\":\"" + this.clientType + "\"}");
            httpRequestBody.Append("&buzz=").Append("{\"account\":\"" + username + "\",\"password\":\"" + newpassword + "\",\"countryCode\":\"" + headerPstStr + "\"}");
            httpRequestBody.Append("&format=json"); // Json , Xml
            this.httpRequestParam = httpRequestBody.ToString();
            // 计算校验值
            byte[] sByte = HMACSHA1Util.Encrypt(this.httpRequestParam, HsLogin.agentByteKey);
            // The signature covers the whole body built so far, so sign has to be appended last;
            // any change to the body after this would need a new signature.
            string sign = Convert.ToBase64String(sByte);
            this.httpRequestParam = this.httpRequestParam + "&sign=" + sign;


            try
            {
                // Failures in the post, the JSON parse or the member fields below all land in the
                // catch.
                string requestResult = HttpHelper.HttpPost(requestUrl, this.httpRequestParam);
                JObject json = JObject.Parse(requestResult);

                if (json["sid"] != null && !string.IsNullOrEmpty(json["sid"].ToString()))
                {
                    this.lastLoginTime = DateTime.Now;
                    LastJSON = json;
                    this.loginSidValue = json["sid"].ToString();
                    // Both fields get the same sid: loginSidValue drives the expiry check, and
                    // loginSid, set through the setter, is what the getter returns.
                    this.LoginSid = json["sid"].ToString();
                    LoginEvent?.Invoke(this, new StringEventArgs(loginSid));

                    // Credentials are stored only on success, so a failed attempt keeps the
                    // earlier ones for relogin.
                    this.Account = username;
                    this.areaTpye = areaType;
                    this.password = password;
                    // Any non-zero lv2 marks a level-2 member; HKStockAccount is only updated for
                    // those and otherwise keeps its earlier value.
                    this.IsLv2 = json["member"]["lv2"].Value<int>() != 0;
                    if (this.IsLv2)
                    {
                        this.HKStockAccount = json["member"]["stockAccount"].Value<string>();
                    }
                    isSucceed = true;
                }
                else
                {
                    this.loginSidValue = null;
                    this.LastError = json["ro"]["respMsg"].ToString();
                }
            }
            catch (Exception ex)
            {
                this.loginSidValue = null;
                this.LastError = "登录失败,请稍后重新登录";
                Logger.Singleton.Info("华盛平台账号登录错误", ex);
            }
            this.isLogining = false;
            return isSucceed;
        }







        /// <summary>
        /// 重新登录
        /// </summary>
        /// <returns></returns>
        public bool Login()
        {
            // Returns false until a login has succeeded, since the constructor leaves both fields
            // empty.
            if (string.IsNullOrEmpty(this.Account) || string.IsNullOrEmpty(this.password))
            {
                return false;
            }
            return this.Login(this.areaTpye, this.Account, this.password);
        }

        /// <summary>
        /// 异步登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public async Task<bool> LoginAsync(string areatype, string username, string password)
        {
            // Runs the synchronous Login on a thread-pool thread and returns its result.
            return await Task.Run(() =>
            {
                return this.Login(areatype, username, password);
            });
        }

        /// <summary>
        /// Callers of this async void overload cannot await it, and the bool result is discarded;
        /// it logs in again with the stored credentials.
        /// </summary>
        public async void LoginAsync()
        {
            await this.LoginAsync(this.areaTpye, this.Account, this.password);
        }
        #endregion
    }
}
