/*
 * Static wrappers for binding and clearing a third-party login on the account. Both post their
 * request object and return an ApiResult whose data is an ApiBoolResult flag.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.UserSafe;

namespace ALMEVIA.PC.APIServices
{
    /// <summary>
    /// 帐号安全服务
    /// </summary>
    public class UserSafeService
    {
        /// <summary>
        /// 绑定第三方登录绑定
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<ApiBoolResult> OAuthBind(OAuthBindPost post)
        {
            var result = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.UserSafeOAuthBind, post);
            return result;
        }

        public static ApiResult<ApiBoolResult> OAuthClearBind(OAuthClearBindPost post)
        {
            // Clearing mirrors binding: same result type, different endpoint.
            var result = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.UserSafeOAuthClearBind, post);
            return result;
        }
    }
}
