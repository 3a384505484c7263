/*
 * Exposes the remote service's user calls as static methods: login, token refresh, profile,
 * settings, feedback, version and online time. Each method forwards to ServiceApiClient.ApiPost or
 * ApiGet with a fixed endpoint from ServiceApiClient.ServiceApiUrl and returns the ApiResult as
 * received, with no checks or state of its own. UserInfo and SysSet use GET without a body. The
 * other calls POST, sending the given model or, for VersionNums, null.
 */
using Newtonsoft.Json;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.User;

namespace ALMEVIA.PC.APIServices
{
    public class UserService
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<LoginResult> Login(LoginPost post)
        {
            var ret = ServiceApiClient.ApiPost<LoginResult>(ServiceApiClient.ServiceApiUrl.UserLogin, post);
            return ret;
        }

        /// <summary>
        /// OAuth登录
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<LoginResult> OauthLogin(OauthLoginPost post)
        {
            var ret = ServiceApiClient.ApiPost<LoginResult>(ServiceApiClient.ServiceApiUrl.UserOAuthLogin, post);
            return ret;
        }

        /// <summary>
        /// Returns the same LoginResult shape as Login and OauthLogin, so callers can handle a
        /// refreshed session the same way as a fresh one.
        /// </summary>
        public static ApiResult<LoginResult> RefreshAccessToken(RefreshAccessTokenPost post)
        {
            var ret = ServiceApiClient.ApiPost<LoginResult>(ServiceApiClient.ServiceApiUrl.UserRefreshAccessToken, post);
            return ret;
        }

        /// <summary>
        /// 获取用户详细信息
        /// </summary>
        /// <returns></returns>
        public static ApiResult<UserInfo> UserInfo()
        {
            // Sends no request model, so unlike the POST methods nothing here carries parameters.
            var ret = ServiceApiClient.ApiGet<UserInfo>(ServiceApiClient.ServiceApiUrl.UserInfo);
            return ret;
        }

        /// <summary>
        /// 修改用户详细信息
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<UserInfoModifyResult> UserInfoModify(UserInfoModifyPost post)
        {
            var ret = ServiceApiClient.ApiPost<UserInfoModifyResult>(ServiceApiClient.ServiceApiUrl.UserInfoModify, post);
            return ret;
        }

        /// <summary>
        /// 获取系统设置信息
        /// </summary>
        /// <returns></returns>
        public static ApiResult<SysSetInfo> SysSet()
        {
            var ret = ServiceApiClient.ApiGet<SysSetInfo>(ServiceApiClient.ServiceApiUrl.UserSysSet);
            return ret;
        }

        /// <summary>
        /// 修改系统设置信息
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<SysSetModifyResult> SysSetModify(SysSetModifyPost post)
        {
            var ret = ServiceApiClient.ApiPost<SysSetModifyResult>(ServiceApiClient.ServiceApiUrl.UserSysModify, post);
            return ret;
        }

        /// <summary>
        /// 修改系统设置信息--提醒时效
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<SysSetModifyResult> SysSetTimePushModify(SysSetModifyPost post)
        {
            // Shares the request and result types of SysSetModify but targets a separate endpoint,
            // so only the caller's choice of method decides which one the server receives.
            var ret = ServiceApiClient.ApiPost<SysSetModifyResult>(ServiceApiClient.ServiceApiUrl.UserSysTimePushModify, post);
            return ret;
        }

        public static ApiResult<ApiBoolResult> Feedback(FeedbackPost post)
        {
            var ret = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.UserFeedback, post);
            return ret;
        }

        public static ApiResult<VersionNumsResult> VersionNums()
        {
            // POSTs with a null body instead of using ApiGet; what ApiPost sends for null is
            // decided by ServiceApiClient.
            var ret = ServiceApiClient.ApiPost<VersionNumsResult>(ServiceApiClient.ServiceApiUrl.UserVersionNums, null);
            return ret;
        }

        public static ApiResult<string> UserOnlineTimePost(UserOnlineTimePost post)
        {
            // The result payload is typed as a plain string, so callers get whatever ApiPost
            // yields for that type, not a parsed model.
            var ret = ServiceApiClient.ApiPost<string>(ServiceApiClient.ServiceApiUrl.UserOnlineTime, post);
            return ret;
        }
    }
}
