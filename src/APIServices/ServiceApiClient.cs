/*
 * Static HTTP client for the server API. ApiGet and ApiPost join ServiceApiConfig.ApiHost with a
 * relative path from ServiceApiUrl, choose an encryption key through SecretKey, send through
 * ApiHttpReq and then unwrap the ApiResult envelope. Paths in TerminalEncryptUrls use a key
 * derived from AppSecret; every other path uses one derived from GlobalInfo.UserKey, and in
 * ApiPost that same key encrypts the body and decrypts the reply's data string. Transport failures
 * and non-200 codes are broadcast on the MvvmLight Messenger under ApiResult_ErrorResult before
 * they are returned. ApiUploadFile sends files as multipart, with no encryption.
 */
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.APIServices.ApiModel;
using ALMEVIA.PC.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ALMEVIA.PC.APIServices
{
    /// <summary>
    /// Holds no instance state. Every member is static and reads ServiceApiConfig and GlobalInfo at
    /// call time, so changes to those take effect on the next request.
    /// </summary>
    public class ServiceApiClient
    {
        /// <summary>
        /// Settings held as public static fields that are read on every call. ApiHost comes from
        /// the ALMEVIA_API_HOST environment variable when set, read once at type initialization,
        /// and it must end with '/'. TerminalEncryptUrls holds exact paths without query strings:
        /// the part of apiUrl before '?' is compared with its entries, and a match selects the key
        /// derived from AppSecret.
        /// </summary>
        public class ServiceApiConfig
        {
            /// <summary>
            /// Api域名
            /// </summary>
            public static string ApiHost = System.Environment.GetEnvironmentVariable("ALMEVIA_API_HOST") ?? "https://api.notes.example/";

            /// <summary>
            /// Api应用编号
            /// </summary>
            public static string AppId = "YOUR_APP_ID";

            /// <summary>
            /// Api密钥
            /// </summary>
            public static string AppSecret = "YOUR_APP_SECRET";

            /// <summary>
            /// Api签名
            /// </summary>
            public static string Signature = "YOUR_SIGNATURE";

            /// <summary>
            /// 采用应用secretKey加密的接口
            /// </summary>
            public static List<string> TerminalEncryptUrls = new List<string>() 
            { 
                "user/isExist",
                "user/isExist/oauth",
                "user/userInfo/noLogin",
                "user/register",
                "user/login",
                "user/login/oauth",
                "user/safe/pwd/find",
                "tool/sendVCode",
                "tool/valideVCode",
                "tool/upload/img",
                "sys/notice",
                "user/refreshAccessToken",
                "sys/terminal/list",
                "tool/oauthTempId",
                "tool/checkOAuthState",
            };

        }

        /// <summary>
        /// Api接口地址(相对路径)
        /// </summary>
        public class ServiceApiUrl
        {
            /// <summary>
            /// Every path is relative with no leading slash, because callers append it directly to
            /// ApiHost.
            /// </summary>
            public static readonly string ToolSendVCode = "tool/sendVCode";                                     //发送邮件验证码
            public static readonly string ToolOAuthTempId = "tool/oauthTempId";                                 //获取一个第三方临时ID
            public static readonly string ToolCheckOAuthState = "tool/checkOAuthState";                         //检测临时ID状态
            public static readonly string ToolUploadImg = "tool/upload/img";                                    //上传头像
            public static readonly string UserSafeOAuthBind = "user/safe/oauth/bind";                           //绑定第三方账户
            public static readonly string UserSafeOAuthClearBind = "user/safe/oauth/clearBind";                 //解绑第三方账户
            /// <summary>
            /// Also listed in TerminalEncryptUrls, so login traffic is keyed from AppSecret rather
            /// than from a user key.
            /// </summary>
            public static readonly string UserLogin = "user/login";                                             //登录
            public static readonly string UserOAuthLogin = "user/login/oauth";                                  //第三方登录
            /// <summary>
            /// Also in TerminalEncryptUrls, so refreshing the token does not depend on
            /// GlobalInfo.UserKey.
            /// </summary>
            public static readonly string UserRefreshAccessToken = "user/refreshAccessToken";                   //刷新AccessToken
            /// <summary>
            /// Not in TerminalEncryptUrls (only user/userInfo/noLogin is), so this call is
            /// encrypted with the key derived from the user key.
            /// </summary>
            public static readonly string UserInfo = "user/userInfo";                                           //获取资料
            public static readonly string UserInfoModify = "user/userInfo/modify";                              //修改资料(推送到同步)
            public static readonly string UserSysSet = "user/sysSet";                                           //获取系统设置
            public static readonly string UserSysModify = "user/sysSet/modify";                                 //修改系统设置(推送到同步)
            public static readonly string UserSysTimePushModify = "user/sysSet/timePush/modify";                 //修改定时推送设置
            public static readonly string UserFeedback = "user/feedback";                                       //意见反馈
            public static readonly string UserDataSnapshotList = "user/data/snapshot/list";                     //快照列表
            public static readonly string UserDataSnapshotRestore = "user/data/snapshot/restore";               //快照还原
            public static readonly string UserDataPushContent = "user/data/push/content";                       //推送内容至用户信箱
            public static readonly string SysTerminallist = "sys/terminal/list";                                //登录设备列表
            public static readonly string SysNotice = "sys/notice";                                             //获取闪出消息
            public static readonly string NoteClassList = "note/class/list";                                    //获取笔记分类列表
            public static readonly string NoteClassClear = "note/class/clear";                                  //清除分类
            public static readonly string NoteLogTimeAxis = "note/log/timeAxis";                                //获取时间轴
            public static readonly string NoteLogCompleted = "note/log/completed";                              //完成笔记
            public static readonly string NoteSync = "note/sync";                                               //数据同步
            /// <summary>
            /// ApiPost compares apiUrl with this same literal to skip decryption, so renaming the
            /// path means changing both places. The comparison uses the whole string, so a query
            /// suffix would send it down the decrypting branch.
            /// </summary>
            public static readonly string UserVersionNums = "user/versionNums";                                 //获得用户和团队版本号
            public static readonly string NoteRevokeCompleted = "note/revokeCompleted";                         //撤销完成笔记
            public static readonly string NoteLogDel = "note/logDel";

            public static readonly string UserOnlineTime = "user/onlineTimePost";                               //上传打开状态

            //团队相关Url
            public static readonly string TeamMyTeams = "team/myTeams";                                         //本人团队列表
            /// <summary>
            /// None of the team paths are in TerminalEncryptUrls, so every team call uses the key
            /// derived from the user key.
            /// </summary>
            public static readonly string TeamDetailInfo = "team/detailInfo";                                   //团队具体信息
            public static readonly string TeamUsers = "team/teamUsers";                                         //团队里的用户列表
            public static readonly string TeamUserJoinRequest = "team/userJoinRequest";                         //用户申请加入团队
            public static readonly string TeamNoteLog = "team/noteLog";                                         //团队时间轴笔记日记搜索
            public static readonly string TeamNoteCompleted = "team/noteCompleted";                             //团队笔记完成
            public static readonly string TeamSearchNotes = "team/searchNotes";                                 //根据human搜索笔记
            public static readonly string TeamModifyUserInfo = "team/modifyUserInfo";                           //修改人在团队中的名称
            public static readonly string TeamNoteList = "team/noteList";                                       //获取团队所有笔记
            public static readonly string TeamNoteRead = "team/noteRead";                                       //团队笔记浏览
            public static readonly string TeamNoteSave = "team/noteSave";                                       //团队笔记保存
            public static readonly string TeamNoteOccupySave = "team/noteOccupySave";                           //团队笔记占用保存
            public static readonly string TeamNoteCompleteSave = "team/noteCompleteSave";                       //团队笔记完成保存
            public static readonly string TeamNoteContentListTime = "team/content/list/time";                   //团队笔记内容详细，根据指定时间段
            public static readonly string TeamSync = "team/teamSync";                                           //团队同步
            public static readonly string TeamRemindDelay = "team/remindDelay";                                 //修改团队笔记的提醒时间

        }
        /// <summary>
        /// 发起一次GET网络请求
        /// </summary>
        /// <typeparam name="TResult">返回的对象</typeparam>
        /// <param name="apiUrl">接口地址</param>
        /// <returns>ApiResult</returns>
        public static ApiModel.ApiResult<TResult> ApiGet<TResult>(string apiUrl)
        {
            // Plain concatenation: with ApiHost ending in '/', "user/userInfo" becomes host plus
            // "user/userInfo", and any query string stays attached.
            string apiAddress = ServiceApiConfig.ApiHost + apiUrl;
            string getContent = "";

            //加密密钥用 Key包含了AppSecret+(用户的key)
            string accessKey = SecretKey(ServiceApiConfig.AppSecret, ServiceApiConfig.AppSecret);
            // Only the text before '?' is matched, so "user/login?x=1" still counts as user/login.
            // List.Contains is exact and case-sensitive, so a trailing slash or different casing
            // falls through to the user key.
            if (!ServiceApiConfig.TerminalEncryptUrls.Contains(apiUrl.Split('?')[0]))
                accessKey = SecretKey(GlobalInfo.UserKey, ServiceApiConfig.AppSecret);

            // Read once here and sent as the accessToken header. It is sent on the AppSecret-keyed
            // paths too, holding whatever GlobalInfo has at that moment.
            string accessToken = GlobalInfo.AccessToken;

            try
            {
                // A GET sends no body, because ApiHttpReq writes one only for POST. HTTP error
                // statuses make GetResponse throw a WebException, so they reach the catch below
                // instead of being parsed.
                getContent = ApiHttpReq(apiAddress, string.Empty, "GET", accessToken);
            }
            catch (Exception ex)
            {
                //发现网络错误需要展示通用提示
                Messenger.Default.Send<Utils.VMMessageToken.ApiResultMsg>(new Utils.VMMessageToken.ApiResultMsg()
                {
                    Code = 400,
                    Msg = ex.Message,
                    ApiUrl = apiUrl
                }, Utils.VMMessageToken.ApiResult_ErrorResult);

                // Transport failures are returned as code 400 with the exception message, after
                // the broadcast above.
                return new ApiResult<TResult> { code = 400, msg = ex.Message };
            }

            //解析Json内容
            ApiModel.ApiResult<string> objTemp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiModel.ApiResult<string>>(getContent);
            // The envelope is read with data typed as string because data arrives as an encrypted
            // string; it is parsed as TResult only after decryption.
            if (objTemp.code != 200)
            {
                //发现网络错误需要展示通用提示
                Messenger.Default.Send<Utils.VMMessageToken.ApiResultMsg>(new Utils.VMMessageToken.ApiResultMsg()
                {
                    Code = objTemp.code,
                    Msg = objTemp.msg,
                    ApiUrl = apiUrl
                }, Utils.VMMessageToken.ApiResult_ErrorResult);

                // Error results carry only code and msg; data keeps the default for TResult.
                return new ApiModel.ApiResult<TResult> { code = objTemp.code, msg = objTemp.msg };
            }
            else
            {
                // On success, the result starts from the envelope's code and msg. If data is null
                // or empty, this result is returned with data left at its default, which is null
                // for a reference TResult.
                ApiModel.ApiResult<TResult> resultObj = new ApiModel.ApiResult<TResult> { code = objTemp.code, msg = objTemp.msg };
                string dataObj;
                //如果Data对象不为null并且不是空字符串
                if (!ExtConvert.IsEmpty(objTemp.data))
                {
                    //需要判断下data是否是加密传输的
                    if (!Utils.ApiDataEncrypt.IsEncrypt(objTemp.data, accessKey))
                    {
                        //无法解密直接返回提示
                        return new ApiResult<TResult> { code = 416, msg = "无法解密服务器数据" };
                    }

                    // Decrypts with the key chosen at the top, the same key that was passed to
                    // IsEncrypt.
                    dataObj = Utils.ApiDataEncrypt.Decrypt(objTemp.data, accessKey);
                    // GET always parses the decrypted text as JSON, even when TResult is string;
                    // ApiPost instead returns the decrypted text unchanged for string.
                    resultObj.data = Newtonsoft.Json.JsonConvert.DeserializeObject<TResult>(dataObj);
                }

                return resultObj;
            }
        }

        /// <summary>
        /// 发起一次POST网络请求
        /// </summary>
        /// <param name="apiUrl">接口地址</param>
        /// <param name="post">加密的参数</param>
        public static ApiModel.ApiResult<TResult> ApiPost<TResult>(string apiUrl, object post)
        {
            string apiAddress = ServiceApiConfig.ApiHost + apiUrl;

            //Post数据
            string postData = Newtonsoft.Json.JsonConvert.SerializeObject(post);

            string getContent = "";

            //加密密钥用 Key包含了AppSecret+(用户的key)
            string accessKey = SecretKey(ServiceApiConfig.AppSecret, ServiceApiConfig.AppSecret);
            // The same key choice as ApiGet; this one key encrypts postData and also decrypts the
            // reply's data.
            if (!ServiceApiConfig.TerminalEncryptUrls.Contains(apiUrl.Split('?')[0]))
                accessKey = SecretKey(GlobalInfo.UserKey, ServiceApiConfig.AppSecret);

            string accessToken = GlobalInfo.AccessToken;

            //对Post数据进行加密
            var postEncryptData = Utils.ApiDataEncrypt.Encrypt(postData, accessKey);

            try
            {
                // The encrypted text is the entire request body, sent as UTF-8 with content type
                // application/json.
                getContent = ApiHttpReq(apiAddress, postEncryptData, "POST", accessToken);
            }
            catch (Exception ex)
            {
                //发现网络错误需要展示通用提示
                Messenger.Default.Send<Utils.VMMessageToken.ApiResultMsg>(new Utils.VMMessageToken.ApiResultMsg()
                {
                    Code = 400,
                    Msg = ex.Message,
                    ApiUrl = apiUrl
                }, Utils.VMMessageToken.ApiResult_ErrorResult);

                return new ApiResult<TResult> { code = 400, msg = ex.Message };
            }


            //特殊方法，不予解密
            if (apiUrl == "user/versionNums")
            {
                //解析Json内容
                ApiModel.ApiResult<TResult> objTemp1 = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiModel.ApiResult<TResult>>(getContent);
                // This branch parses data directly as TResult. Unlike the branch below, it still
                // returns the parsed object after broadcasting an error, so the caller receives
                // the server's code, msg and any data.
                if (objTemp1.code != 200)
                {
                    //发现网络错误需要展示通用提示
                    Messenger.Default.Send<Utils.VMMessageToken.ApiResultMsg>(new Utils.VMMessageToken.ApiResultMsg()
                    {
                        Code = objTemp1.code,
                        Msg = objTemp1.msg,
                        ApiUrl = apiUrl
                    }, Utils.VMMessageToken.ApiResult_ErrorResult);
                }
                return objTemp1;
            }

            //解析Json内容
            ApiModel.ApiResult<string> objTemp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiModel.ApiResult<string>>(getContent);
            // A non-200 reply is broadcast and then returned without data; no decryption is
            // attempted.
            if (objTemp.code != 200)
            {
                //发现网络错误需要展示通用提示
                Messenger.Default.Send<Utils.VMMessageToken.ApiResultMsg>(new Utils.VMMessageToken.ApiResultMsg()
                {
                    Code = objTemp.code,
                    Msg = objTemp.msg,
                    ApiUrl = apiUrl
                }, Utils.VMMessageToken.ApiResult_ErrorResult);

                return new ApiResult<TResult> { code = objTemp.code, msg = objTemp.msg };
            }
            else
            {
                ApiModel.ApiResult<TResult> resultObj = new ApiModel.ApiResult<TResult> { code = objTemp.code, msg = objTemp.msg };

                //如果Data对象不为null并且不是空字符串
                if (!ExtConvert.IsEmpty(objTemp.data))
                {
                    //需要判断下data是否是加密传输的
                    if (!Utils.ApiDataEncrypt.IsEncrypt(objTemp.data, accessKey))
                    {
                        //无法解密直接返回提示
                        return new ApiResult<TResult> { code = 416, msg = "无法解密服务器数据" };
                    }

                    //返回解密消息
                    string dataObj = Utils.ApiDataEncrypt.Decrypt(objTemp.data, accessKey);
                    // For a string TResult, the decrypted text is returned as is: ChangeType from
                    // string to string gives back the same value, so the text never goes through
                    // Json.NET, which would read it as a string only if it were quoted.
                    if (typeof(TResult) == typeof(string))
                    {
                        resultObj.data = (TResult)Convert.ChangeType(dataObj, typeof(string));
                    }
                    else
                    {
                        resultObj.data = Newtonsoft.Json.JsonConvert.DeserializeObject<TResult>(dataObj);
                    }
                }

                return resultObj;
            }
        }

        /// <summary>
        /// 服务器请求
        /// </summary>
        /// <returns>请求后返回的JSON字符串</returns>
        public static string ApiHttpReq(string url, string data, string method = "POST", string accessToken = "")
        {
            string result = "";
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);

            // With no ProxyInfo the request keeps the framework's default proxy; otherwise
            // ProxyType selects one of three setups.
            if (GlobalInfo.ProxyInfo != null)
            {
                // Type 0 assigns a WebProxy with no address, so the request goes out directly with
                // no proxy.
                if (GlobalInfo.ProxyInfo.ProxyType == 0)
                {
                    //直连
                    req.Proxy = new WebProxy();
                }
                else if (GlobalInfo.ProxyInfo.ProxyType == 3)
                {
                    //系统代理
                    req.Proxy = WebRequest.GetSystemWebProxy();
                    // Credentials are put on the system proxy only when both user name and
                    // password are non-empty; otherwise the system proxy is used without them.
                    if (!ExtConvert.IsEmpty(GlobalInfo.ProxyInfo.UserName) &&
                        !ExtConvert.IsEmpty(GlobalInfo.ProxyInfo.Password))
                    {
                        req.Proxy.Credentials = new NetworkCredential(GlobalInfo.ProxyInfo.UserName, GlobalInfo.ProxyInfo.Password);
                    }
                }
                else
                {
                    //自定义代理
                    WebProxy proxy = new WebProxy(GlobalInfo.ProxyInfo.Host, ExtConvert.ToInt(GlobalInfo.ProxyInfo.Port));
                    // Every type other than 0 or 3 ends up here. Host and Port come from
                    // ProxyInfo, with Port converted by ExtConvert.ToInt, and credentials are set
                    // even when the name and password are empty.
                    proxy.Credentials = new NetworkCredential(GlobalInfo.ProxyInfo.UserName, GlobalInfo.ProxyInfo.Password);
                    req.Proxy = proxy;
                }
            }

            // These five headers go on every request; appId and signature come from the
            // ServiceApiConfig statics, so reassigning those changes all later calls.
            req.Headers["appId"] = ServiceApiConfig.AppId;
            req.Headers["signature"] = ServiceApiConfig.Signature;
            // Seconds computed by Date.ToSecondsSinceEpoch from DateTime.Now at send time.
            req.Headers["timestamp"] = Date.ToSecondsSinceEpoch(DateTime.Now).ToString();
            // An empty string when the caller passes none, which is the parameter default.
            req.Headers["accessToken"] = accessToken;
            req.Headers["clientVersion"] = GlobalInfo.ClientVersion;

            req.Method = method;
            req.ContentType = "application/json";
            // 60000 ms, a 60-second limit. When it runs out, GetResponse throws a WebException,
            // and ApiGet and ApiPost turn that into a code-400 result.
            req.Timeout = 60000;
            // Keep-alive is off, so each call opens its own connection.
            req.KeepAlive = false;
            req.UserAgent = "Mozilla/6.0 (MSIE 6.0; Windows NT 5.1; Natas.Robot)";

            // Only POST writes a body, and the check ignores case, so "post" works too. data must
            // be non-null on this path, because GetBytes rejects null.
            if (method.ToUpper() == "POST")
            {
                byte[] postData = Encoding.UTF8.GetBytes(data);
                // Set before GetRequestStream is opened, because it cannot be changed afterwards.
                // It counts UTF-8 bytes, not characters: a two-character Chinese string is six
                // bytes.
                req.ContentLength = postData.Length;
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                    stream.Close();
                }
            }

            try
            {
                // Non-success HTTP statuses make GetResponse throw, so this method returns only
                // the bodies of successful responses.
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    Stream respStream = resp.GetResponseStream();
                    // The body is always read as UTF-8, whatever charset the response declares.
                    StreamReader sr = new StreamReader(respStream, Encoding.GetEncoding("utf-8"));
                    result = sr.ReadToEnd();
                    sr.Close();
                    respStream.Close();
                    resp.Close();
                }
            }
            catch (Exception posterr)
            {
                // Failures propagate to ApiGet or ApiPost, which catch them.
                throw posterr;
            }
            finally
            {
                // Abort runs on success too, after the response has already been read and closed.
                if (req != null) req.Abort();
            }
            return result;
        }

        /// <summary>
        /// Uploads one local file with WebClient.UploadFile, which sends it as a
        /// multipart/form-data POST, and parses the reply directly as ApiResult&lt;TResult&gt;.
        /// Unlike ApiPost, it does no encryption or decryption, sets no accessToken header and
        /// makes no Messenger broadcast. Any exception, including a missing file or an HTTP error
        /// status, becomes a code-400 result.
        /// </summary>
        public static ApiModel.ApiResult<TResult> ApiUploadFile<TResult>(string apiUrl, string fileName)
        {
            try
            {
                string apiAddress = ServiceApiConfig.ApiHost + apiUrl;
                WebClient myWebClient = new WebClient();

                myWebClient.Headers["appId"] = ServiceApiConfig.AppId;
                myWebClient.Headers["signature"] = ServiceApiConfig.Signature;
                myWebClient.Headers["timestamp"] = Date.ToSecondsSinceEpoch(DateTime.Now).ToString();
                myWebClient.Headers["clientVersion"] = GlobalInfo.ClientVersion;

                // The process's default credentials are offered to the server if it asks for
                // authentication; this is separate from the proxy credentials set below.
                myWebClient.Credentials = CredentialCache.DefaultCredentials;//登录凭证

                // The same three-way proxy choice as ApiHttpReq, applied to the WebClient.
                if (GlobalInfo.ProxyInfo != null)
                {
                    if (GlobalInfo.ProxyInfo.ProxyType == 0)
                    {
                        //直连
                        myWebClient.Proxy = new WebProxy();
                    }
                    else if (GlobalInfo.ProxyInfo.ProxyType == 3)
                    {
                        //系统代理
                        myWebClient.Proxy = WebRequest.GetSystemWebProxy();
                        if (!ExtConvert.IsEmpty(GlobalInfo.ProxyInfo.UserName) &&
                            !ExtConvert.IsEmpty(GlobalInfo.ProxyInfo.Password))
                        {
                            myWebClient.Proxy.Credentials = new NetworkCredential(GlobalInfo.ProxyInfo.UserName, GlobalInfo.ProxyInfo.Password);
                        }
                    }
                    else
                    {
                        //自定义代理
                        WebProxy proxy = new WebProxy(GlobalInfo.ProxyInfo.Host, ExtConvert.ToInt(GlobalInfo.ProxyInfo.Port));
                        proxy.Credentials = new NetworkCredential(GlobalInfo.ProxyInfo.UserName, GlobalInfo.ProxyInfo.Password);
                        myWebClient.Proxy = proxy;
                    }
                }

                byte[] data = myWebClient.UploadFile(apiAddress, fileName);

                // The reply is decoded as UTF-8 and parsed as the full envelope, so TResult must
                // match the plain JSON of its data field.
                String content = System.Text.Encoding.UTF8.GetString(data);
                ApiModel.ApiResult<TResult> objTemp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiModel.ApiResult<TResult>>(content);

                return objTemp;
            }
            catch (Exception ex)
            {
                return new ApiModel.ApiResult<TResult> { code = 400, msg = ex.Message };
            }
        }

        /// <summary>
        /// 密钥生成
        /// </summary>
        private static string SecretKey(string value, string key)
        {
            // Moves the last two characters to the front and the first two to the end, then
            // hashes: "abcdef" splits into "ab", "cd" and "ef" and becomes "efcdab". A value of
            // exactly four characters, such as "abcd", gives "cdab". With fewer than four
            // characters, Substring or Remove gets an out-of-range argument and throws
            // ArgumentOutOfRangeException.
            string mFirstLeft = value.Substring(0, 2);
            string mLastLeft = value.Substring(value.Length - 2, 2);
            string mDeleteValue = value.Remove(0, 2);
            string mMiddle = mDeleteValue.Remove(mDeleteValue.Length - 2, 2);
            // The false flag is passed straight to HashEncrypt.JYQMD5, and its output is the
            // accessKey that ApiGet and ApiPost use.
            string mResult = HashEncrypt.JYQMD5(mLastLeft + mMiddle + mFirstLeft, false);
            return mResult;
        }


    }
}
