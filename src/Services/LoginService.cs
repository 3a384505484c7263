/*
 * Logs a user in by account and password, by third-party id or by a stored access token, and
 * records the session locally. All three entry points call the server and then pass the result to
 * LoginCallback. That method maps failure codes, stores the user key and token in GlobalInfo and
 * fetches the profile. It then opens the per-user SQLite database, saves the profile and system
 * settings and replaces the user's LoginInfo row in the shared SysDB. Last, a background task
 * loads the team list and sends a reload message.
 */
using static ALMEVIA.PC.APIServices.ApiModel.User;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static ALMEVIA.PC.Models.Login;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;

namespace ALMEVIA.PC.Services
{
    public class LoginService
    {
        #region 公开方法

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public static Models.ServiceResult Login(string account, string password,
            bool isAutoLogin = false, bool isRememberPwd = false)
        {
            var loginPost = new LoginPost()
            {
                account = account,
                passWord = password,
                clientVersion = GlobalInfo.ClientVersion
            };
            // The result goes to LoginCallback whether it succeeded or not, together with the
            // plain password, which is encrypted there only when isRememberPwd is true.
            var apiResult = ALMEVIA.PC.APIServices.UserService.Login(loginPost);            
            return LoginCallback(apiResult, account, isAutoLogin, isRememberPwd,password);
        }

        /// <summary>
        /// 第三方账号登录
        /// </summary>
        /// <param name="type"></param>
        /// <param name="openId"></param>
        /// <returns></returns>
        public static Models.ServiceResult OAuthLogin(int type,string openId,bool isAutoLogin = false)
        {
            var accessPost = new OauthLoginPost()
            {
                type = type,
                openId = openId,
                clientVersion = GlobalInfo.ClientVersion
            };
            var apiResult = ALMEVIA.PC.APIServices.UserService.OauthLogin(accessPost);
            // Account and password are passed as empty and remember-password is forced off, so the
            // saved row has an empty UserAccount and no password.
            return LoginCallback(apiResult, "", isAutoLogin, false, "");
        }
       
        /// <summary>
        /// 通过Access Token 登录
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="isAutoLogin"></param>
        /// <param name="isRememberPwd"></param>
        /// <returns></returns>
        public static Models.ServiceResult LoginByAccessToken(string accessToken,string account = "",
            bool isAutoLogin = true, bool isRememberPwd = true)
        {
            // The token is set globally before the refresh call, whose request body carries only
            // the client version.
            GlobalInfo.AccessToken = accessToken;
            var postObj = new RefreshAccessTokenPost
            {
                clientVersion = GlobalInfo.ClientVersion
            };
            var apiResult = ALMEVIA.PC.APIServices.UserService.RefreshAccessToken(postObj);
            
            // The password is passed as empty, so a token login keeps the password stored
            // before when isRememberPwd is true.
            return LoginCallback(apiResult, account, isAutoLogin, isRememberPwd, "");
        }

        private static Models.ServiceResult LoginCallback(ApiResult<LoginResult> apiResult,string account = "",
            bool isAutoLogin = false, bool isRememberPwd = false,string passWord = "" )
        {
            // Any code other than 200 returns here before anything is saved. Code 411 is mapped to
            // -2, and every other code passes through unchanged; for example, 500 stays 500.
            if (apiResult.code != 200)
            {
                if (apiResult.code == 411)
                {
                    return Models.ServiceResult.Failed(-2, apiResult.msg);
                }
                else
                {
                    return Models.ServiceResult.Failed(apiResult.code, apiResult.msg);
                }
            }
            var loginInfo = new Models.Login.LoginInfo()
            {
                UserAccount = account,
                AccessToken = apiResult.data.accessToken,
                IsAutoLogin = isAutoLogin,
                IsRememberPwd = isRememberPwd,
                CreateTime = DateTime.Now
            };
            // The password is stored only in AES-encrypted form, and only when remembering is on
            // and a non-empty password was given.
            if (isRememberPwd && !ExtConvert.IsEmpty(passWord))
            {
                loginInfo.UserPassword = Utils.AESEncrypt.Encrypt(passWord);
            }
            // The user key and token are set before the profile request, and the user key is used
            // below to open the per-user database.
            GlobalInfo.UserKey = apiResult.data.userKey;
            GlobalInfo.AccessToken = apiResult.data.accessToken;
            var userInfoResult = ALMEVIA.PC.APIServices.UserService.UserInfo();
            if (userInfoResult.code == 200)
            {
                loginInfo.UserId = userInfoResult.data.userId;
                loginInfo.UserName = userInfoResult.data.nick;
                loginInfo.UserAvatar = userInfoResult.data.avatar;
                GlobalInfo.UserId = loginInfo.UserId;
                // A new per-user database is built from UserId and UserKey and initialised before
                // the saves that follow.
                GlobalInfo.UserDB = new SQLiteHelp(GlobalInfo.UserId, GlobalInfo.UserKey);
                GlobalInfo.UserDB.InitDB();
                var userInfo = UserService.ApiModelToUserInfo(userInfoResult.data);
                ALMEVIA.PC.Services.UserService.UserInfoSave(userInfo);
                //用户系统配置
                var sysSetResult = ALMEVIA.PC.APIServices.UserService.SysSet();
                // A failed settings request is ignored, and the login still succeeds.
                if (sysSetResult.code == 200)
                {
                    ALMEVIA.PC.Services.UserService.SysSetInfoSave(Services.UserService.ApiModelToSysSetInfo(sysSetResult.data));
                }
                // When remembering is on but no password was given, the encrypted password already
                // stored for this user is copied over. This has to happen before the delete on the
                // next line, which would otherwise remove it.
                if (isRememberPwd && ExtConvert.IsEmpty(passWord))
                    loginInfo.UserPassword = GetLoginInfoByUserId(loginInfo.UserId)?.UserPassword;
                // Deletes every row for this user and then inserts one new row, because
                // loginInfo.Id is still 0. This leaves exactly one row per user.
                LoginInfoDeleteByUserId(loginInfo.UserId);
                LoginInfoSave(loginInfo);
                #region 初始化团队加载
                // The team list loads on a task that is started and not awaited, so Success
                // returns at once and listeners learn of the result through the TeamListReload
                // message.
                new System.Threading.Tasks.Task(() => {
                    //预加载获取用户团队列表
                    TeamService.TeamDetailInfoListFromServer();
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("TeamListReload", Utils.VMMessageToken.Team_TeamListReload);
                }).Start();
                #endregion
                return Models.ServiceResult.Success("操作成功");
            }
            else
            {
                // The profile request failed and -1 is returned, but GlobalInfo.UserKey and
                // AccessToken stay set from above and no LoginInfo row is written.
                return Models.ServiceResult.Failed(-1, userInfoResult.msg);
            }            
        }

        /// <summary>
        /// 取得上次登录过的信息
        /// </summary>
        /// <returns></returns>
        public static List<Models.Login.LoginInfo> GetLastLoginInfoList()
        {
            // Rows come back oldest first by CreateTime, whereas GetLastLoginInfo takes only the
            // newest.
            var list = GlobalInfo.SysDB.QueryList<Models.Login.LoginInfo>("SELECT * FROM LoginInfo  Order By CreateTime",null,null);
            return list.ToList() ;
        }

        /// <summary>
        /// 取得上次登录过的信息
        /// </summary>
        /// <returns></returns>
        public static Models.Login.LoginInfo GetLastLoginInfo()
        {
            // If the query throws, the error is logged and the default new LoginInfo is returned
            // instead. What QueryOne returns when there are no rows depends on its own code.
            var loginInfo = new Models.Login.LoginInfo();
            try
            {
                // Takes the single newest row by CreateTime, one row starting at offset 0.
                loginInfo = GlobalInfo.SysDB.QueryOne<Models.Login.LoginInfo>("SELECT * FROM LoginInfo Order By CreateTime Desc Limit 0,1", null, null);
            }
            catch (Exception ex)
            {
                LogHelp.Error("GetLastLoginInfo", ex.ToString());
            }
            return loginInfo;
        }

        /// <summary>
        /// 保存登录信息
        /// </summary>
        /// <param name="loginInfo"></param>
        /// <returns></returns>
        public static int LoginInfoSave(Models.Login.LoginInfo loginInfo)
        {
            var intRes = 0;
            var sqlBuilder = new StringBuilder();
            // An Id of 0 means the row is not stored yet, so it is inserted; otherwise the row
            // with that Id is updated. The update leaves CreateTime unchanged.
            if (loginInfo.Id == 0)
            {
                sqlBuilder.Append("INSERT INTO LoginInfo ");
                sqlBuilder.Append("(UserId, UserAccount, UserName,AccessToken,IsAutoLogin,IsRememberPwd, CreateTime,UserAvatar,UserPassword )");
                sqlBuilder.Append("VALUES ");
                sqlBuilder.Append("(@UserId, @UserAccount, @UserName,@AccessToken, @IsAutoLogin,@IsRememberPwd,@CreateTime,@UserAvatar,@UserPassword)");
            }
            else
            {
                sqlBuilder.Append("UPDATE LoginInfo SET ");
                sqlBuilder.Append("UserId = @UserId, ");
                sqlBuilder.Append("UserAccount = @UserAccount, ");
                sqlBuilder.Append("UserName = @UserName, ");
                sqlBuilder.Append("AccessToken = @AccessToken, ");
                sqlBuilder.Append("IsAutoLogin = @IsAutoLogin, ");
                sqlBuilder.Append("IsRememberPwd = @IsRememberPwd, ");
                sqlBuilder.Append("UserAvatar = @UserAvatar, ");
                sqlBuilder.Append("UserPassword = @UserPassword ");
                sqlBuilder.Append("WHERE Id = @Id ");
            }
            // The @ parameters are filled from loginInfo's properties by name, and the count from
            // Execute is returned as is.
            intRes = GlobalInfo.SysDB.Execute(sqlBuilder.ToString(), loginInfo, null);
            return intRes;
        }

        public static int LoginInfoDeleteByUserId(int userId)
        {
            var intRes = GlobalInfo.SysDB.Execute("DELETE FROM LoginInfo WHERE UserId = @UserId", new { UserId = userId }, null);
            return intRes;
        }

        public static Models.Login.LoginInfo GetLoginInfoByUserId(int userId)
        {
            var loginInfo = new Models.Login.LoginInfo();
            // The new LoginInfo above is replaced by whatever QueryOne returns, which is why
            // LoginCallback reads the result with ?.
            loginInfo = GlobalInfo.SysDB.QueryOne<Models.Login.LoginInfo>("SELECT * FROM LoginInfo WHERE UserId = @UserId", new { UserId = userId }, null);
            return loginInfo;
        }

        #endregion
    }
}
