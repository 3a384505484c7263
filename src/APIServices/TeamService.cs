/*
 * Static wrappers over the team endpoints. Each method sends one request through ServiceApiClient
 * and hands back the ApiResult envelope: ApiPost with a post object, or ApiGet with a query string
 * for ContentListTime. No state is kept between calls and no call order is needed. NoteList and
 * NoteSave also copy the request's teamId onto the notes they return; the other methods pass the
 * response through untouched.
 */
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices
{
    /// <summary>
    /// 团队服务
    /// </summary>
    public class TeamService
    {
        public static ApiResult<MyTeamsResult> MyTeams()
        {
            // No body is posted; the request carries no parameters of its own.
            var result = ServiceApiClient.ApiPost<MyTeamsResult>(ServiceApiClient.ServiceApiUrl.TeamMyTeams,null);
            return result;
        }

        public static ApiResult<DetailInfo> DetailInfo(int teamId)
        {
            // The single teamId is wrapped in a DetailInfoPost so it is sent as a body field
            // rather than in the URL.
            var result = ServiceApiClient.ApiPost<DetailInfo>(ServiceApiClient.ServiceApiUrl.TeamDetailInfo, new DetailInfoPost { teamId = teamId });
            return result;
        }

        public static ApiResult<TeamUsersResult> TeamUsers(TeamUsersPost post)
        {
            // The TeamUsersPost is sent unchanged and the returned users are not cached here,
            // although GlobalInfo.TempTeamUsers can hold such lists.
            var result = ServiceApiClient.ApiPost<TeamUsersResult>(ServiceApiClient.ServiceApiUrl.TeamUsers, post);
            return result;
        }

        public static ApiResult<UserJoinRequestResult> UserJoinRequest(UserJoinRequestPost post)
        {
            var result = ServiceApiClient.ApiPost<UserJoinRequestResult>(ServiceApiClient.ServiceApiUrl.TeamUserJoinRequest, post);
            return result;
        }

        public static ApiResult<NoteLogResult> NoteLog(NoteLogPost post)
        {
            var result = ServiceApiClient.ApiPost<NoteLogResult>(ServiceApiClient.ServiceApiUrl.TeamNoteLog, post);
            return result;
        }

        public static ApiResult<NoteCompletedResult> NoteCompleted(NoteCompletedPost post)
        {
            var result = ServiceApiClient.ApiPost<NoteCompletedResult>(ServiceApiClient.ServiceApiUrl.TeamNoteCompleted, post);
            return result;
        }

        /// <summary>
        /// 团队笔记查询
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<List<SearchNoteResultInfo>> TeamSearchNotes(SearchNotesPost post)
        {
            // The data payload is the list itself, with no wrapper object around it.
            var result = ServiceApiClient.ApiPost<List<SearchNoteResultInfo>>(ServiceApiClient.ServiceApiUrl.TeamSearchNotes, post);
            return result;
        }

        /// <summary>
        /// 修改个人团队信息
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<ApiVersionResult> ModifyUserInfo(ModifyUserInfoPost post)
        {
            // The ApiVersionResult payload carries the result flag plus the data version string.
            var result = ServiceApiClient.ApiPost<ApiVersionResult>(ServiceApiClient.ServiceApiUrl.TeamModifyUserInfo, post);
            return result;
        }

        /// <summary>
        /// 团队笔记列表
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<NoteListResult> NoteList(NoteListPost post)
        {
            var result = ServiceApiClient.ApiPost<NoteListResult>(ServiceApiClient.ServiceApiUrl.TeamNoteList, post);
            // Stamping happens only when data is present, so a failed call is returned unchanged.
            // Each item in datas gets post.teamId; for example, a NoteListPost with teamId 7 makes
            // every returned note's TeamId 7.
            if (result.data!=null)
            {
                foreach (var item in result.data.datas)
                {
                    item.TeamId = post.teamId;
                }
            }
            return result;
        }

        /// <summary>
        /// 团队笔记已读
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<ApiVersionResult> TeamNoteRead(NoteReadPost post)
        {
            var result = ServiceApiClient.ApiPost<ApiVersionResult>(ServiceApiClient.ServiceApiUrl.TeamNoteRead, post);
            return result;
        }

        /// <summary>
        /// 保存团队笔记
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<NoteSaveResult> NoteSave(NoteSavePost post)
        {
            var result = ServiceApiClient.ApiPost<NoteSaveResult>(ServiceApiClient.ServiceApiUrl.TeamNoteSave, post);
            // Each level is checked in turn, so a response missing notesResult or detail is
            // returned as is instead of throwing. Otherwise the saved note's TeamId is set from
            // post.teamId.
            if (result.data!=null&&result.data.notesResult!=null&&result.data.notesResult.detail!=null)
            {
                result.data.notesResult.detail.TeamId = post.teamId;
            }
            return result;
        }

        /// <summary>
        /// 团队笔记正在被编辑
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<ApiVersionResult> TeamNoteOccupySave(NoteOccupySavePost post)
        {
            // Only the result flag and version come back; no note data is returned.
            var result = ServiceApiClient.ApiPost<ApiVersionResult>(ServiceApiClient.ServiceApiUrl.TeamNoteOccupySave, post);
            return result;
        }

        /// <summary>
        /// 修改团队笔记状态
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<NoteCompleteResult> TeamNoteCompleteSave(NoteCompletePost post)
        {
            var result = ServiceApiClient.ApiPost<NoteCompleteResult>(ServiceApiClient.ServiceApiUrl.TeamNoteCompleteSave, post);
            return result;
        }

        /// <summary>
        /// 笔记搜索，按时间轴返回
        /// </summary>
        /// <param name="sortType">分类排序0，分类排序1</param>
        /// <param name="page">默认1</param>
        /// <param name="pageSize">默认500</param>
        /// <returns></returns>
        public static ApiResult<ContentListTimeResult> ContentListTime(int sortType = 0, int page = 1, int pageSize = 500)
        {
            // The query is built by interpolation; with the defaults the URL ends in
            // ?sortType=0&page=1&pageSize=500.
            var result = ServiceApiClient.ApiGet<ContentListTimeResult>($"{ServiceApiClient.ServiceApiUrl.TeamNoteContentListTime}?sortType={sortType}&page={page}&pageSize={pageSize}");
            return result;
        }

        /// <summary>
        /// 团队同步
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<TeamSyncResult> TeamSync(TeamSyncPost post)
        {
            // The TeamSyncPost is forwarded as is, and the result is returned without further
            // processing.
            var result = ServiceApiClient.ApiPost<TeamSyncResult>(ServiceApiClient.ServiceApiUrl.TeamSync, post);
            return result;
        }

        /// <summary>
        /// 修改提醒时间
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<NoteSaveResult> TeamRemindDelay(RemindDelayPost post)
        {
            // The reply uses the same NoteSaveResult type as NoteSave, but no TeamId is stamped
            // here.
            var result = ServiceApiClient.ApiPost<NoteSaveResult>(ServiceApiClient.ServiceApiUrl.TeamRemindDelay, post);
            return result;
        }
    }
}
