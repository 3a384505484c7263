/*
 * Wraps the server's user data snapshot API. One method lists the dates of the available
 * snapshots, and the other asks the server to restore one, sending the local user version with the
 * request. Both report failure through their return values.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.UserData;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ALMEVIA.PC.Services
{
    /// <summary>
    /// 用户数据管理
    /// </summary>
    public class UserDataService
    {

        /// <summary>
        /// 快照日期列表获取（联网获取）
        /// </summary>
        /// <returns></returns>
        public static List<string> SnapshotList()
        {
            List<string> result = new List<string>();

            var resultApi = APIServices.UserDataService.SnapshotList();
            // Any code other than 200 gives an empty list, so a caller can't tell a failed request
            // from having no snapshots.
            if (resultApi.code == 200)
            {
                result.AddRange(resultApi.data.Select(c => c.snapshotDate));
            }

            return result;
        }

        /// <summary>
        ///  本地数据恢复
        /// </summary>
        /// <param name="snapshotDate">快照日期</param>
        public static ServiceResult SnapshotRestore(string snapshotDate)
        {
            // The local user version from UserService is sent with the request; this method
            // changes no local data itself.
            string localVersion = UserService.UserVersionNumGet();

            var resultApi = APIServices.UserDataService.SnapshotRestore(new SnapshotRestorePost() { 
                version = localVersion,
                snapshotDate = snapshotDate 
            });

            if (resultApi.code != 200)
            {
                return ServiceResult.Failed(-1, resultApi.msg);
            }

            return ServiceResult.Success("操作成功");
        }

    }
}
