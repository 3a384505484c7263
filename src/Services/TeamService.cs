/*
 * Keeps a local TeamDetailInfo table in step with the team API and gives callers team details and
 * member lists. Server responses are mapped into the local model by ApiModelToTeamDetailInfo and
 * then written by TeamDetailInfoSave, which inserts or updates by TeamId. Reads come back from the
 * table, and the permission list is rebuilt from its stored JSON text.
 * TeamDetailInfoListFromServer refreshes each listed team whose detail loads, numbers the saved
 * teams in order, and deletes local rows for teams the API no longer returns. Member lists fetched
 * from the API are cached per team in GlobalInfo.TempTeamUsers, and TeamUsersGet reads that cache
 * before it asks the server.
 */
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Utils;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PermissionsDetail = ALMEVIA.PC.Models.Team.PermissionsDetail;

namespace ALMEVIA.PC.Services
{
    /// <summary>
    /// 班组服务
    /// </summary>
    public class TeamService
    {
        /// <summary>
        /// Api班组详情信息转本地班组详情信息
        /// </summary>
        /// <param name="apiModel"></param>
        /// <returns></returns>
        public static TeamDetailInfo ApiModelToTeamDetailInfo(DetailInfo apiModel)
        {
            // A null input gives a null result, and TeamDetailInfoListFromServer uses this to skip
            // a team whose detail request returned no data.
            if (apiModel == null) return null;

            TeamDetailInfo detailInfo = new TeamDetailInfo();
            detailInfo.TeamId = apiModel.teamId;
            detailInfo.VipLevel = apiModel.vipLevel;
            detailInfo.ShortName = apiModel.shortName;
            detailInfo.Name = apiModel.name;
            detailInfo.Describe = apiModel.describe;
            detailInfo.Logo = apiModel.logo;
            detailInfo.UserCountLimit = apiModel.userCountLimit;
            detailInfo.UserFreeCount = apiModel.userFreeCount;
            detailInfo.UserCount = apiModel.userCount;
            detailInfo.UserOnLineCount = apiModel.userOnLineCount;
            detailInfo.UserJoinType = apiModel.userJoinType;
            detailInfo.Status = apiModel.status;
            detailInfo.Version = apiModel.version;
            detailInfo.CreateTime = apiModel.createTime.ToDate();
            detailInfo.CreateUserId = apiModel.createUserId;
            detailInfo.CreateUserName = apiModel.createUserName;
            detailInfo.CreateUserMobile = apiModel.createUserMobile;
            detailInfo.IsShowClass = apiModel.isShowClass;
            detailInfo.MyUserRealName = apiModel.myUserRealName;
            detailInfo.MyUserJob = apiModel.myUserJob;
            detailInfo.MyRoleType = apiModel.myRoleType;
            detailInfo.MyRoleName = apiModel.myRoleName;
            detailInfo.NoteStatus = apiModel.noteStatus;
            detailInfo.NoteAddPositionType = apiModel.noteAddPositionType;
            detailInfo.NoteCompleteActionType = apiModel.noteCompleteActionType;
            detailInfo.UserConsumeCount = apiModel.userConsumeCount;
            detailInfo.TeamPoint = apiModel.teamPoint;
            detailInfo.SMSPoint = apiModel.sMSPoint;
            detailInfo.PointInvoiceMoney = apiModel.pointInvoiceMoney;
            detailInfo.SMSInvoiceMoney = apiModel.sMSInvoiceMoney;
            detailInfo.IsOpenQRJoin = apiModel.isOpenQRJoin;
            detailInfo.QRCodeUrl = apiModel.qrCodeUrl;
            // When the API sends no permission list, MyPermissions and MyPermissionsStr are left
            // unset here, and TeamDetailInfoSave later fills the string from MyPermissions.
            if (apiModel.myPermissions != null)
            {
                detailInfo.MyPermissions = new List<PermissionsDetail>();
                foreach (APIServices.ApiModel.Team.PermissionsDetail item in apiModel.myPermissions)
                {
                    detailInfo.MyPermissions.Add(new PermissionsDetail()
                    {
                        permissions = item.permissions,
                        permissionsType = item.permissionsType
                    });
                }
                // Only this JSON string is a table column, so reads deserialize it back into
                // MyPermissions; the list object itself is never stored.
                detailInfo.MyPermissionsStr = JsonConvert.SerializeObject(detailInfo.MyPermissions);
            }
            return detailInfo;
        }

        #region 班组详情操作

        /// <summary>
        /// 根据班组ID 获取班组详情
        /// </summary>
        /// <param name="teamId"></param>
        /// <param name="isFromServer">是否服务器获取</param>
        /// <returns></returns>
        public static TeamDetailInfo TeamDetailInfoGetById(int teamId, bool isFromServer = false)
        {
            // Without isFromServer, a team with no local row gets an empty object; with it, the
            // team is fetched from the server.
            TeamDetailInfo detailInfo = GlobalInfo.UserDB.QueryOne<TeamDetailInfo>(@"SELECT * FROM TeamDetailInfo WHERE TeamId = @TeamId", new { TeamId = teamId });

            if (detailInfo == null && !isFromServer)
            {
                return new TeamDetailInfo();
            }
            // An exception in the server or database steps below is logged and the method carries
            // on to the null check at the end, so these steps don't throw to the caller.
            try
            {
                // TeamSort is an ordering value kept only locally. It is read before the server
                // copy replaces detailInfo, so the fresh model keeps the team's place, or gets 0
                // when there was no local row.
                int teamSort = detailInfo?.TeamSort ?? 0;

                // The null-conditional lets this check run on the server path when no local row
                // exists; otherwise the permission list is rebuilt from its stored JSON.
                if (!(detailInfo?.MyPermissionsStr).IsEmpty())
                {
                    detailInfo.MyPermissions = JsonConvert.DeserializeObject<List<PermissionsDetail>>(detailInfo.MyPermissionsStr);
                }

                if (isFromServer)
                {
                    var dataResult = APIServices.TeamService.DetailInfo(teamId);
                    // If the detail request fails, detailInfo stays the local copy, which may be
                    // null, and is handled by the checks below.
                    if (dataResult.code == 200 && dataResult.data != null)
                    {
                        detailInfo = ApiModelToTeamDetailInfo(dataResult.data);
                        detailInfo.TeamSort = teamSort;

                        var teamUserResult = APIServices.TeamService.TeamUsers(new TeamUsersPost()
                        {
                            teamId = teamId,
                        });

                        if (teamUserResult.code == 200 && teamUserResult.data != null)
                        {
                            // FirstOrDefault returns null if the current user is not in the member
                            // list, and the state from the detail is kept then.
                            detailInfo.MyUserState = teamUserResult.data.datas.Where(_c => _c.userId == GlobalInfo.UserId)
                                                                              .FirstOrDefault()
                                                                              ?.userState ?? detailInfo.MyUserState;

                            // Caching the member list lets TeamUsersGet return it later without
                            // another request.
                            GlobalInfo.TempTeamUsers[teamId] = teamUserResult.data.datas;
                        }
                        else
                        {
                            // When the member request fails, the fresh server detail is dropped
                            // and the local copy is reloaded in its place.
                            detailInfo = TeamDetailInfoGetById(teamId, false);
                        }
                    }

                    // ApiModelToTeamDetailInfo returns null only for null data, which the check
                    // above already excludes; this reload guards the save below.
                    if (detailInfo == null)
                        detailInfo = TeamDetailInfoGetById(teamId, false);

                    // The save runs only on the server path, writing the fresh copy or rewriting
                    // the local one; a team that is neither on the server nor local is not saved.
                    if (detailInfo.TeamId == teamId)
                        TeamDetailInfoSave(detailInfo);
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged under the method name; nothing is rethrown.
                LogHelp.Error("TeamDetailInfoGetById", ex.ToString());
            }

            // An exception can leave detailInfo null, for example when the detail request throws
            // and there is no local row. The non-server reload then returns the stored row or a
            // new empty object, so callers never get null from this path.
            if (detailInfo == null)
                detailInfo = TeamDetailInfoGetById(teamId, false);

            return detailInfo;

        }

        /// <summary>
        /// 取的本地所有班组
        /// </summary>
        /// <returns></returns>
        public static List<TeamDetailInfo> TeamDetailInfoList()
        {
            List<TeamDetailInfo> teamDetailInfoList = new List<TeamDetailInfo>();
            // Ordering by TeamSort returns teams in the order that TeamDetailInfoListFromServer
            // assigned, starting at 1.
            IList<TeamDetailInfo> pageSearchResults = GlobalInfo.UserDB.QueryList<TeamDetailInfo>("SELECT * FROM TeamDetailInfo Order By TeamSort ASC", null);
            foreach (TeamDetailInfo tdInfo in pageSearchResults)
            {
                // Rows with no stored permission JSON keep MyPermissions unset.
                if (!tdInfo.MyPermissionsStr.IsEmpty())
                {
                    tdInfo.MyPermissions = JsonConvert.DeserializeObject<List<PermissionsDetail>>(tdInfo.MyPermissionsStr);
                }
                teamDetailInfoList.Add(tdInfo);
            }
            return teamDetailInfoList;
        }


        /// <summary>
        /// 服务器获取班组列表
        /// </summary>
        /// <returns></returns>
        public static List<TeamDetailInfo> TeamDetailInfoListFromServer()
        {
            List<TeamDetailInfo> teamInfoList = new List<TeamDetailInfo>();
            var result = APIServices.TeamService.MyTeams();
            // When the request fails or lists no teams, nothing is fetched, nothing is deleted,
            // and the result is an empty list, so the local rows stay as they were.
            if (result.code == 200 && result.data != null && result.data.datas.Count > 0)
            {
                // Sort is counted only for saved teams. With three listed teams where the second
                // fails to load, the first gets 1 and the third gets 2.
                int sort = 1;
                result.data.datas.ForEach(c =>
                {
                    // Each team costs one detail request and one member request, and the teams are
                    // processed one after another.
                    var detailResult = APIServices.TeamService.DetailInfo(c.teamId);

                    // A failed request gives null data and a null model here; that team is
                    // skipped.
                    var detailInfo = ApiModelToTeamDetailInfo(detailResult.data);
                    if (detailInfo == null) return;
                    detailInfo.TeamSort = sort;

                    var teamUserResult = APIServices.TeamService.TeamUsers(new TeamUsersPost()
                    {
                        teamId = c.teamId,
                    });

                    // After a failed member request the team is still saved, but MyUserState keeps
                    // its unmapped value and no cache entry is written.
                    if (teamUserResult.code == 200 && teamUserResult.data != null)
                    {
                        detailInfo.MyUserState = teamUserResult.data.datas.Where(_c => _c.userId == GlobalInfo.UserId)
                                                                          .FirstOrDefault()
                                                                          ?.userState ?? detailInfo.MyUserState;

                        GlobalInfo.TempTeamUsers[c.teamId] = teamUserResult.data.datas;
                    }

                    // Each team is saved as soon as it loads, so an exception partway through
                    // leaves the earlier teams already written.
                    TeamDetailInfoSave(detailInfo);

                    teamInfoList.Add(detailInfo);

                    sort++;
                });


                // apiIds also holds teams whose detail failed to load, so their local rows are
                // kept rather than deleted.
                var apiIds = result.data.datas.Select(c => c.teamId).ToList();
                var localIds = TeamDetailInfoList().Select(c => c.TeamId).ToList();

                // For example, local ids 1, 2, 3 and API ids 2, 3, 4 give deleteIds {1}. Team 4
                // was already inserted by the save above.
                var deleteIds = localIds.Except(apiIds);

                foreach (var item in deleteIds)
                {
                    TeamDetailInfoDelete(item);
                }
            }

            return teamInfoList;
        }

        /// <summary>
        /// 班组详情数据存储（如果存在则更新）
        /// </summary>
        /// <param name="teamDetailInfo"></param>
        /// <returns></returns>
        public static ServiceResult TeamDetailInfoSave(TeamDetailInfo teamDetailInfo)
        {
            // The JSON is built from MyPermissions only when the string is empty; a non-empty
            // string is written as it is. A caller that changes MyPermissions must therefore also
            // update or clear MyPermissionsStr. A null list is stored as the JSON text null.
            if (teamDetailInfo.MyPermissionsStr.IsEmpty())
            {
                teamDetailInfo.MyPermissionsStr = JsonConvert.SerializeObject(teamDetailInfo.MyPermissions);
            }

            int iRet = 0;
            StringBuilder sql = new StringBuilder();
            // The count decides between INSERT and UPDATE, so one call serves both new and known
            // teams.
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM TeamDetailInfo WHERE TeamId = @TeamId", new { TeamId = teamDetailInfo.TeamId }) > 0;
            if (!isExists)
            {
                sql.Append("INSERT INTO TeamDetailInfo ");
                sql.Append(@"( TeamId,VipLevel,ShortName,Name,Describe, Logo,UserCountLimit,UserFreeCount,UserCount,UserOnLineCount,UserJoinType,IsShowClass,MyUserRealName,MyUserJob,MyRoleType,MyRoleName,MyUserState,Status,Version,CreateTime,
                               CreateUserId, CreateUserName,CreateUserMobile,QRCodeUrl,MyPermissionsStr,NoteStatus,NoteAddPositionType,NoteCompleteActionType,UserConsumeCount,TeamPoint,SMSPoint,PointInvoiceMoney,SMSInvoiceMoney,IsOpenQRJoin,TeamSort ) ");
                sql.Append("VALUES ");
                sql.Append(@"( @TeamId,@VipLevel,@ShortName,@Name,@Describe,@Logo,@UserCountLimit,@UserFreeCount,@UserCount,@UserOnLineCount,@UserJoinType,@IsShowClass,@MyUserRealName,@MyUserJob,@MyRoleType,@MyRoleName,@MyUserState,@Status,@Version,@CreateTime,
                               @CreateUserId, @CreateUserName,@CreateUserMobile,@QRCodeUrl,@MyPermissionsStr,@NoteStatus,@NoteAddPositionType,@NoteCompleteActionType,@UserConsumeCount,@TeamPoint,@SMSPoint,@PointInvoiceMoney,@SMSInvoiceMoney,@IsOpenQRJoin,@TeamSort ) ");
            }

            else
            {
                sql.Append("UPDATE TeamDetailInfo SET ");
                sql.Append("       TeamId = @TeamId, ");
                sql.Append("       VipLevel = @VipLevel,");
                sql.Append("       ShortName = @ShortName, ");
                sql.Append("       Name = @Name, ");
                sql.Append("       Describe = @Describe, ");
                sql.Append("       Logo = @Logo, ");
                sql.Append("       UserCountLimit = @UserCountLimit, ");
                sql.Append("       UserFreeCount = @UserFreeCount, ");
                sql.Append("       UserCount = @UserCount, ");
                sql.Append("       UserOnLineCount = @UserOnLineCount, ");
                sql.Append("       UserJoinType = @UserJoinType, ");
                sql.Append("       IsShowClass = @IsShowClass, ");
                sql.Append("       MyUserRealName = @MyUserRealName, ");
                sql.Append("       MyUserJob = @MyUserJob, ");
                sql.Append("       MyRoleType = @MyRoleType, ");
                sql.Append("       MyRoleName = @MyRoleName, ");
                sql.Append("       MyUserState = @MyUserState, ");
                sql.Append("       Status = @Status, ");
                sql.Append("       Version = @Version, ");
                sql.Append("       CreateTime = @CreateTime, ");
                sql.Append("       CreateUserId = @CreateUserId, ");
                sql.Append("       CreateUserName = @CreateUserName, ");
                sql.Append("       CreateUserMobile = @CreateUserMobile, ");
                sql.Append("       QRCodeUrl = @QRCodeUrl, ");
                sql.Append("       MyPermissionsStr = @MyPermissionsStr, ");
                sql.Append("       NoteStatus = @NoteStatus, ");
                sql.Append("       NoteAddPositionType = @NoteAddPositionType, ");
                sql.Append("       NoteCompleteActionType = @NoteCompleteActionType, ");
                sql.Append("       UserConsumeCount = @UserConsumeCount, ");
                sql.Append("       TeamPoint = @TeamPoint, ");
                sql.Append("       SMSPoint = @SMSPoint, ");
                sql.Append("       PointInvoiceMoney = @PointInvoiceMoney, ");
                sql.Append("       SMSInvoiceMoney = @SMSInvoiceMoney, ");
                sql.Append("       IsOpenQRJoin = @IsOpenQRJoin,  ");
                sql.Append("       TeamSort = @TeamSort ");
                sql.Append("WHERE TeamId = @TeamId ");
            }

            // The SQL parameters are bound by name from teamDetailInfo's properties, so each @name
            // must match a property of TeamDetailInfo.
            iRet = GlobalInfo.UserDB.Execute(sql.ToString(), teamDetailInfo);

            // The call succeeds only when at least one row was affected.
            if (iRet > 0)
            {
                return ServiceResult.Success("操作成功");
            }
            return ServiceResult.Failed(-1, "操作失败");
        }

        /// <summary>
        /// Removes the local row for one team; TeamDetailInfoListFromServer calls it for teams the
        /// API no longer lists. The result is a failure when no row matched.
        /// </summary>
        public static ServiceResult TeamDetailInfoDelete(int teamId)
        {
            int iRet = 0;
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM TeamDetailInfo ");
            sql.Append("WHERE TeamId = @TeamId ;");

            iRet = GlobalInfo.UserDB.Execute(sql.ToString(), new { TeamId = teamId });

            if (iRet > 0)
            {
                return ServiceResult.Success("操作成功");
            }
            return ServiceResult.Failed(-1, "操作失败");
        }

        /// <summary>
        /// 获取班组版本号
        /// </summary>
        /// <param name="teamId"></param>
        /// <returns></returns>
        public static string TeamVersionNumGet(int teamId)
        {
            // The "0" default is overwritten by the query, which yields whatever QueryOne returns
            // when no row exists.
            string versionNum = "0";

            versionNum = GlobalInfo.UserDB.QueryOne<string>("SELECT Version FROM TeamDetailInfo WHERE TeamId = @TeamId", new { TeamId = teamId });

            return versionNum;
        }

        /// <summary>
        /// 设置班组版本号
        /// </summary>
        /// <param name="versionNum"></param>
        /// <returns></returns>
        public static int TeamVersionNumSet(int teamId, string versionNum)
        {
            // Returns the affected row count, which is 0 when no row has this TeamId, because an
            // UPDATE never creates the row.
            return GlobalInfo.UserDB.Execute("UPDATE TeamDetailInfo SET Version = @Version WHERE TeamId = @TeamId", new { TeamId = teamId, Version = versionNum });
        }

        /// <summary>
        /// 获取班组成员
        /// </summary>
        /// <param name="teamId"></param>
        /// <returns></returns>
        public static List<TeamUserInfo> TeamUsersGet(int teamId)
        {
            // A cache hit returns the stored list object itself, so any changes a caller makes to
            // it are seen by later calls.
            if (GlobalInfo.TempTeamUsers.Keys.Contains(teamId))
            {
                return GlobalInfo.TempTeamUsers[teamId];
            }

            List<TeamUserInfo> result = new List<TeamUserInfo>();
            var teamUserResult = APIServices.TeamService.TeamUsers(new TeamUsersPost()
            {
                teamId = teamId,
            });

            // A failed request returns an empty list and caches nothing, so the next call asks the
            // server again.
            if (teamUserResult.code == 200 && teamUserResult.data != null)
            {
                result = teamUserResult.data.datas;
                GlobalInfo.TempTeamUsers[teamId] = teamUserResult.data.datas;
            }

            return result;
        }
        #endregion



    }
}
