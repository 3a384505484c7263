/*
 * Static wrappers for tool endpoints: sending a verification code, uploading an image file, and
 * getting and checking an OAuth temporary id. Each returns the ServiceApiClient result directly.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Tool;

namespace ALMEVIA.PC.APIServices
{
    /// <summary>
    /// 工具服务
    /// </summary>
    public class ToolService
    {
        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult SendVCode(SendVCodePost post)
        {
            // The typed result is returned as the base ApiResult, so callers see only code and msg
            // unless they cast back to ApiResult<ApiBoolResult>.
            var result = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.ToolSendVCode, post);
            return result;
        }

        public static ApiResult<UploadImgResult> UploadImg(string fileName)
        {
            // A file name is handed to ApiUploadFile instead of a post body.
            var result = ServiceApiClient.ApiUploadFile<UploadImgResult>(ServiceApiClient.ServiceApiUrl.ToolUploadImg, fileName);
            return result;
        }

        public static ApiResult<string> OAuthTempId(OAuthTempIdPost post)
        {
            var result = ServiceApiClient.ApiPost<string>(ServiceApiClient.ServiceApiUrl.ToolOAuthTempId, post);
            return result;
        }

        public static ApiResult<CheckOAuthStateResult> CheckOAuthState(CheckOAuthStatePost post)
        {
            var result = ServiceApiClient.ApiPost<CheckOAuthStateResult>(ServiceApiClient.ServiceApiUrl.ToolCheckOAuthState, post);
            return result;
        }
    }
}
