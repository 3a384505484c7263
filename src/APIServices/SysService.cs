/*
 * Fetches the terminal app list and the notice through ServiceApiClient.ApiPost, each posting a
 * null body to its own ServiceApiUrl entry and returning the ApiResult as received.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Sys;
using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices
{
    public class SysService
    {
        /// <summary>
        /// 获取点消终端app列表数据
        /// </summary>
        public static ApiResult<List<TerminalInfo>> TerminalList()
        {
            // No request body is sent; the endpoint is chosen by its URL alone.
            ApiResult<List<TerminalInfo>> result = ServiceApiClient.ApiPost<List<TerminalInfo>>(ServiceApiClient.ServiceApiUrl.SysTerminallist, null);
            return result;
        }

        /// <summary>
        /// 通知公告
        /// </summary>
        public static ApiResult<NoticeInfo> NoticeInfo()
        {
            ApiResult<NoticeInfo> result = ServiceApiClient.ApiPost<NoticeInfo>(ServiceApiClient.ServiceApiUrl.SysNotice, null);
            return result;
        }
    }
}
