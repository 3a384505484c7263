/*
 * Wraps the personal note endpoints as static calls: each method picks a URL from
 * ServiceApiClient.ServiceApiUrl, sends it through ServiceApiClient.ApiGet or ApiPost, and returns
 * the ApiResult unchanged without checking it. Reads pass their arguments as query-string
 * parameters built by string concatenation, while writes send the given post object as the request
 * body. No state is kept between calls, so the methods can be called in any order.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices
{
    public class NoteService
    {
        /// <summary>
        /// 我的便签，类别列表
        /// </summary>
        /// <returns></returns>
        public static ApiResult<List<ClassInfo>> ClassList()
        {
            var result = ServiceApiClient.ApiGet<List<ClassInfo>>(ServiceApiClient.ServiceApiUrl.NoteClassList);
            return result;
        }

        /// <summary>
        /// 我的便签，一键清除
        /// </summary>
        /// <returns></returns>
        public static ApiResult<ApiBoolResult> ClassClear(ClassClearPost post)
        {
            var result = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.NoteClassClear, post);
            return result;
        }

        /// <summary>
        /// 我的便签，便签的添加、修改、冲突解决
        /// </summary>
        /// <returns></returns>
        public static ApiResult<NoteSyncPostResult> SyncPost(NoteSyncPost post)
        {
            // One POST to the NoteSync URL; SyncGet reads from the same URL with a GET.
            var result = ServiceApiClient.ApiPost<NoteSyncPostResult>(ServiceApiClient.ServiceApiUrl.NoteSync, post);
            return result;
        }

        /// <summary>
        /// 我的便签，便签的全部版本
        /// </summary>
        /// <returns></returns>
        public static ApiResult<NoteSyncGetResult> SyncGet(string version, int isDetail = 1)
        {
            // With version "12" and the default isDetail, the URL ends in
            // "?version=12&isDetail=1"; the version string is appended exactly as given.
            var result = ServiceApiClient.ApiGet<NoteSyncGetResult>(ServiceApiClient.ServiceApiUrl.NoteSync + "?version=" + version + "&isDetail=" + isDetail);
            return result;
        }

        /// <summary>
        /// 我的便签，我的日志/时间轴
        /// </summary>
        /// <returns></returns>
        public static ApiResult<LogTimeAxisResult> LogTimeAxis(int sortType = 0, string classIds = "", int actionType = 0, string indexId = "", int page = 1, int pageSize = 50)
        {
            // Every parameter is always sent, even at its default, so a call with no arguments
            // requests "?sortType=0&classIds=&actionType=0&indexId=&page=1&pageSize=50", with
            // empty classIds and indexId values.
            var result = ServiceApiClient.ApiGet<LogTimeAxisResult>(ServiceApiClient.ServiceApiUrl.NoteLogTimeAxis + "?sortType=" + sortType + "&classIds=" + classIds + "&actionType=" + actionType + "&indexId=" + indexId + "&page=" + page + "&pageSize=" + pageSize);
            return result;
        }

        /// <summary>
        /// 我的便签，我消消便签记录
        /// </summary>
        /// <returns></returns>
        public static ApiResult<LogCompletedResult> LogCompleted(int sortType = 0, string classIds = "", string indexId = "", int page = 1, int pageSize = 50)
        {
            // Same query shape as LogTimeAxis but without actionType; page and pageSize default to
            // 1 and 50.
            var result = ServiceApiClient.ApiGet<LogCompletedResult>(ServiceApiClient.ServiceApiUrl.NoteLogCompleted + "?sortType=" + sortType + "&classIds=" + classIds + "&indexId=" + indexId + "&page=" + page + "&pageSize=" + pageSize);
            return result;
        }

        /// <summary>
        /// 我的便签，我撤销消消记录
        /// </summary>
        /// <returns></returns>
        public static ApiResult<string> NoteRevokeCompleted(NoteRevokeCompletedPost post)
        {
            // The response is typed as a plain string, unlike ClassClear, which expects an
            // ApiBoolResult.
            var result = ServiceApiClient.ApiPost<string>(ServiceApiClient.ServiceApiUrl.NoteRevokeCompleted, post);
            return result;
        }

        /// <summary>
        /// 我的便签，日志删除
        /// </summary>
        /// <returns></returns>
        public static ApiResult<string> NoteLogDel(NoteLogDelPost post)
        {
            var result = ServiceApiClient.ApiPost<string>(ServiceApiClient.ServiceApiUrl.NoteLogDel, post);
            return result;
        }
    }
}
