/*
 * Binds and unbinds third-party login accounts on the server and mirrors the outcome in the local
 * UserInfo flags. Each method builds its local UPDATE first, calls the API, and runs the UPDATE
 * only after the server reports success, so a server failure leaves the local flags unchanged.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.UserSafe;
using ALMEVIA.PC.Models;
using System.Linq;
using System.Text;

namespace ALMEVIA.PC.Services
{
    /// <summary>
    /// 用户安全服务
    /// </summary>
    public class UserSafeService
    {
        /// <summary>
        /// 第三方登录绑定
        /// </summary>
        /// <param name="bindType"></param>
        /// <param name="openId"></param>
        /// <returns></returns>
        public static ServiceResult OAuthBind(int bindType, string openId)
        {
            int iRet = 0;
            StringBuilder sql = new StringBuilder();
            // bindType 1 sets the QQ flag and 2 sets the WeChat flag. The UPDATE has no WHERE
            // clause, so it applies to every UserInfo row.
            if (bindType == 1)
            {
                sql.Append(@"UPDATE UserInfo SET IsOAuthQQ = 1");
            }
            else if (bindType == 2)
            {
                sql.Append(@"UPDATE UserInfo SET IsOAuthWeChat = 1");
            }

            var result = APIServices.UserSafeService.OAuthBind(new OAuthBindPost() { 
                bindType = bindType,
                openId = openId
            });

            // The call fails when the code is not 200 or the result flag is false, and the
            // server's message is passed back to the caller.
            if (result.code != 200 || result.data .result == false)
            {
                return ServiceResult.Failed(-1, result.msg);
            }

            iRet = GlobalInfo.UserDB.Execute(sql.ToString());
            // Success needs at least one local row updated; if none is, a failure is returned even
            // though the server bind has already been made.
            if (iRet > 0)
            {
                return ServiceResult.Success("修改成功");
            }
            return ServiceResult.Failed(-1, "数据处理出错，请重新尝试");
        }

        /// <summary>
        /// 第三方登录解除绑定
        /// </summary>
        /// <param name="clearBindType"></param>
        /// <returns></returns>
        public static ServiceResult OAuthClearBind(int clearBindType)
        {

            int iRet = 0;
            StringBuilder sql = new StringBuilder();
            // Uses the same mapping as OAuthBind: 1 clears the QQ flag and 2 clears the WeChat
            // flag, again on every UserInfo row.
            if (clearBindType == 1)
            {
                sql.Append(@"UPDATE UserInfo SET IsOAuthQQ = 0");
            }
            else if (clearBindType == 2)
            {
                sql.Append(@"UPDATE UserInfo SET IsOAuthWeChat = 0");
            }

            var result = APIServices.UserSafeService.OAuthClearBind(new OAuthClearBindPost() { 
                clearBindType = clearBindType
            });

            if (result.code != 200 || result.data .result == false)
            {
                return ServiceResult.Failed(-1, result.msg);
            }
            iRet = GlobalInfo.UserDB.Execute(sql.ToString());

            if (iRet > 0)
            {
                return ServiceResult.Success("修改成功");
            }
            return ServiceResult.Failed(-1, "数据处理出错，请重新尝试");
        }

    }

}
