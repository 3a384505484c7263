/*
 * Wraps three user-data calls to the server in static methods. Each one sends its request through
 * ServiceApiClient: a GET for the snapshot list, a POST to restore a snapshot and a POST to push
 * content. The caller's request object is passed on as given, and the ApiResult comes back
 * unchanged, without its code being checked.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using System.Collections.Generic;


namespace ALMEVIA.PC.APIServices
{
    /// <summary>
    /// 用户数据 接口
    /// </summary>
    public class UserDataService
    {

        /// <summary>
        /// 快照列表
        /// </summary>
        /// <returns></returns>
        public static ApiResult<List<UserData.SnapshotInfo>> SnapshotList()
        {
            var result = ServiceApiClient.ApiGet<List<UserData.SnapshotInfo>>(ServiceApiClient.ServiceApiUrl.UserDataSnapshotList);
            return result;
        }
   
        /// <summary>
        /// 还原快照
        /// </summary>
        /// <returns></returns>
        public static ApiResult<UserData.SnapshotRestoreResult> SnapshotRestore(UserData.SnapshotRestorePost post)
        {
            var result = ServiceApiClient.ApiPost<UserData.SnapshotRestoreResult>(ServiceApiClient.ServiceApiUrl.UserDataSnapshotRestore, post);
            return result;
        }

        /// <summary>
        /// 消息推送
        /// </summary>
        /// <returns></returns>
        public static ApiResult<ApiBoolResult> PushContent(UserData.PushContentPost post)
        {
            var result = ServiceApiClient.ApiPost<ApiBoolResult>(ServiceApiClient.ServiceApiUrl.UserDataPushContent, post);
            return result;
        }
    }
}
