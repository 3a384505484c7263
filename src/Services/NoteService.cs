/*
 * Stores note categories, notes, reminders and two log tables in GlobalInfo.UserDB and keeps them
 * in step with the note server. Most mutating methods take isSaveServer. With false they only run
 * local SQL. With true they first post a batch through NoteSyncPost, which also adds every local
 * note still flagged unsynced or in error, and most of them write locally only after the server
 * accepts. NoteSyncGet pulls changes newer than the stored user version and replays them through
 * the same methods on their local-only paths. Within a category, notes keep two matching orders:
 * an integer Sort listed highest first, and a NextId naming the row just below, with "-1" on the
 * lowest row.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ALMEVIA.PC.Services
{
    /// <summary>
    /// All members are static and share GlobalInfo.UserDB, GlobalInfo.NoteFontColor,
    /// GlobalInfo.TempAddNoteRemindInfo and the user version kept by UserService, so calls from
    /// different places act on the same local data.
    /// </summary>
    public class NoteService
    {
        #region 类型服务

        #region 转换类型服务
        /// <summary>
        /// ClassInfo 服务ApiModel转换ClassInfo
        /// </summary>
        /// <param name="apiModel"></param>
        /// <returns></returns>
        public static ClassInfo ApiModelToClassInfo(APIServices.ApiModel.Note.ClassInfo apiModel)
        {
            // A null API model maps to null rather than to an empty ClassInfo.
            if (apiModel == null)
            {
                return null;
            }

            ClassInfo classInfo = new ClassInfo()
            {
                ClassId = apiModel.classId,
                Name = apiModel.name,
                BackColor = apiModel.backColor,
                Sort = apiModel.sort
            };

            return classInfo;
        }
        #endregion

        #region 查询

        /// <summary>
        /// ClassInfo 获取列表(服务器)
        /// </summary>
        /// <returns></returns>
        public static List<ClassInfo> ClassInfoListFromServer()
        {
            List<ClassInfo> classInfoList = new List<ClassInfo>();
            // Reads categories straight from the server instead of the local table; when the
            // response code is anything but Success nothing is added and an empty list is
            // returned.
            ApiResult<List<APIServices.ApiModel.Note.ClassInfo>> result = APIServices.NoteService.ClassList();
            if (result.code == (int)SystemDataCode.Success)
            {
                result.data.ForEach(c =>
                {
                    ClassInfo classInfo = ApiModelToClassInfo(c);
                    classInfoList.Add(classInfo);
                });
            }

            // Sorted ascending by Sort, the same order ClassInfoList gives for local rows.
            return classInfoList.OrderBy(c => c.Sort).ToList();
        }

        /// <summary>
        /// ClassInfo 获取列表
        /// </summary>
        /// <returns></returns>
        public static List<ClassInfo> ClassInfoList()
        {
            // Reads every local category and sorts in memory by Sort ascending; the renumbering in
            // ClassInfoSave, ClassInfoDelete and ClassMove takes each category's position in this
            // order as its new Sort.
            IList<ClassInfo> classInfoList = GlobalInfo.UserDB.QueryList<ClassInfo>("SELECT * FROM NoteClassInfo");
            return classInfoList.OrderBy(c => c.Sort).ToList();
        }

        /// <summary>
        /// ClassInfo 根据主键获取
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static ClassInfo ClassInfoGetById(string classId)
        {
            // ClassMove takes the dragged category's old Sort from the row returned here before
            // shifting the others.
            ClassInfo classInfo = GlobalInfo.UserDB.QueryOne<ClassInfo>("SELECT * FROM NoteClassInfo WHERE ClassId = @ClassId", new
            {
                ClassId = classId
            });

            return classInfo;
        }

        /// <summary>
        /// ClassInfo 类型下超时内容数量
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static int ClassOverTimeCount(string classId)
        {
            // Counts the category's reminders that are overdue right now. A reminder with a
            // RemindDelayTime is judged by that postponed time, and one without it by
            // RemindRealDateTime; both comparisons use the same current-time parameter. For
            // example, a reminder due at 9:00 but delayed to 11:00 is not counted at 10:00, while
            // an undelayed one due at 9:00 is.
            int count = GlobalInfo.UserDB.QueryOne<int>("SELECT Count(*) FROM NoteContentRemindInfo WHERE ClassId = @ClassId AND(( RemindDelayTime < @RemindRealDateTime AND RemindDelayTime IS NOT null ) OR ( RemindRealDateTime < @RemindRealDateTime AND RemindDelayTime IS null) )", new
            {
                ClassId = classId,
                RemindRealDateTime = DateTime.Now
            });

            return count;
        }
        /// <summary>
        /// ClassInfo 类型下内容数量
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static int ClassContentCount(string classId)
        {
            // Counts every note in the category, completed or not, since no IsCompleted filter is
            // applied.
            int count = GlobalInfo.UserDB.QueryOne<int>("SELECT Count(*) FROM NoteContentInfo WHERE ClassId = @ClassId ", new
            {
                ClassId = classId
            });

            return count;
        }
        #endregion

        #region 保存
        /// <summary>
        /// ClassInfo 保存
        /// </summary>
        /// <param name="classInfo"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ClassInfoSave(ClassInfo classInfo, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Picks INSERT or UPDATE by whether the ClassId is already stored. The same isExists
            // value later decides whether the server is told this is a new category (actionType 1)
            // and whether the server's id replaces the local one.
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM NoteClassInfo WHERE ClassId = @ClassId", new
            {
                ClassId = classInfo.ClassId
            }) > 0;
            if (!isExists)
            {
                updateSql.Append("INSERT INTO NoteClassInfo ");
                updateSql.Append("(ClassId, Name, BackColor,Sort,IsError) ");
                updateSql.Append("VALUES ");
                updateSql.Append("(@ClassId, @Name, @BackColor,@Sort,@IsError) ");
            }
            else
            {
                updateSql.Append("UPDATE NoteClassInfo SET ");
                updateSql.Append("       Name = @Name, ");
                updateSql.Append("       BackColor = @BackColor,");
                updateSql.Append("       Sort = @Sort, ");
                updateSql.Append("       IsError = @IsError ");
                updateSql.Append("WHERE ClassId = @ClassId ");
            }

            // The local-only path runs the built statement with no server round trip; NoteSyncGet
            // and the renumbering loops below save categories this way.
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), classInfo);
            }
            else
            {
                List<NoteSyncClassPost> pList = new List<NoteSyncClassPost>();
                // Before posting, local categories are renumbered so Sort runs 1..n in their
                // current order, and each one whose Sort differs is saved locally at once. For
                // example, Sorts 1, 3, 4 have positions 0, 1, 2, so they become 1, 2, 3 and only
                // the last two rows are rewritten.
                List<ClassInfo> localList = ClassInfoList();
                foreach (ClassInfo item in localList)
                {
                    int sortIndex = localList.FindIndex(c => c.ClassId == item.ClassId);
                    if (item.Sort != sortIndex + 1)
                    {
                        item.Sort = sortIndex + 1;
                        ClassInfoSave(item);
                    }
                    // Every stored category is posted as an edit (actionType 2) with its
                    // renumbered Sort. The entry for the category being saved carries the caller's
                    // object instead, so its new name, colour and Sort reach the server rather
                    // than the stored values.
                    ClassInfo saveInfo = item;
                    if (item.ClassId == classInfo.ClassId)
                    {
                        saveInfo = classInfo;
                    }
                    pList.Add(new NoteSyncClassPost()
                    {
                        actionType = 2,
                        ClassInfo = saveInfo,
                    });
                }
                // A category not yet stored is appended as an add (actionType 1). It is absent
                // from the edit list above because ClassInfoList only returns stored rows.
                if (!isExists)
                {
                    pList.Add(new NoteSyncClassPost()
                    {
                        actionType = 1,
                        ClassInfo = classInfo,
                    });
                }
                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Classes = pList
                });
                // When the post itself fails, the server message is returned and this category is
                // not written locally; renumbering saves already made above stay in place.
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
                else
                {
                    if (api.data != null && api.data.syncClassResult != null)
                    {
                        // Finds the server's result for this category by clientId, which
                        // NoteSyncPost fills with the local ClassId.
                        var sc = api.data.syncClassResult.
                            Where(c => c.clientId == classInfo.ClassId).
                            FirstOrDefault();

                        if (!sc.isSave)
                        {
                            errMsg = sc.msg;
                        }

                        if (!ExtConvert.IsEmpty(errMsg))
                        {
                            return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                        }

                        // For a new category the server's classId replaces the local one before
                        // the INSERT below, so the stored row uses the server id from the start.
                        if (!isExists)
                        {
                            classInfo.ClassId = sc.classId;
                        }
                    }
                }

                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), classInfo);
            }

            // In the server path the success result carries the final ClassId, which is the
            // server-assigned one for a new category.
            if (result > 0)
            {
                return ServiceResult.Success(classInfo.ClassId, "保存成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 删除
        /// <summary>
        /// ClassInfo 删除
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ClassInfoDelete(string classId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // One batch removes the category, its notes and their reminders by ClassId, so no note
            // or reminder is left under a deleted category.
            updateSql.Append("DELETE FROM NoteClassInfo ");
            updateSql.Append("WHERE ClassId = @ClassId ;");
            updateSql.Append("DELETE FROM NoteContentInfo ");
            updateSql.Append("WHERE ClassId = @ClassId ;");
            updateSql.Append("DELETE FROM NoteContentRemindInfo ");
            updateSql.Append("WHERE ClassId = @ClassId ;");

            if (!isSaveServer)
            {
                // NoteSyncGet deletes a category this way when the server reports actionType 3 for
                // it.
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    ClassId = classId
                });
            }
            else
            {
                List<NoteSyncClassPost> pList = new List<NoteSyncClassPost>();
                // The remaining categories, with the deleted one filtered out, are renumbered 1..n
                // and posted as edits so the server sees the gap closed. For example, deleting the
                // category at Sort 2 out of 1, 2, 3 moves the third one to 2.
                List<ClassInfo> localList = ClassInfoList().Where(c => c.ClassId != classId).ToList();
                foreach (ClassInfo item in localList)
                {
                    int sortIndex = localList.FindIndex(c => c.ClassId == item.ClassId);
                    if (item.Sort != sortIndex + 1)
                    {
                        item.Sort = sortIndex + 1;
                        ClassInfoSave(item);
                    }
                    pList.Add(new NoteSyncClassPost()
                    {
                        actionType = 2,
                        ClassInfo = item,
                    });
                }
                // The delete itself is posted as actionType 3 with a ClassInfo holding only the
                // ClassId; its other fields keep their defaults.
                pList.Add(new NoteSyncClassPost()
                {
                    actionType = 3,
                    ClassInfo = new ClassInfo()
                    {
                        ClassId = classId
                    },
                });
                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Classes = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }

                // A missing result for this category counts as success; only an explicit isSave
                // false, or a failed post above, stops the local delete.
                var sc = api.data.syncClassResult.
                    Where(c => c.clientId == classId).
                    FirstOrDefault();

                if (sc != null && !sc.isSave)
                {
                    errMsg = sc.msg;
                }

                if (!ExtConvert.IsEmpty(errMsg))
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }

                // The local delete runs only after the server has accepted the batch.
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    ClassId = classId
                });
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 拖拽类型调整顺序
        /// <summary>
        /// 拖拽类型调整顺序
        /// </summary>
        /// <param name="classId">拖拽的类型</param>
        /// <param name="targetSort">目标排序</param>
        /// <returns></returns>
        public static ServiceResult ClassMove(string classId, int targetSort, bool isSaveServer = false)
        {
            int result = 0;
            int biz = 0;
            // Reads the dragged category's current Sort. biz records the direction: 1 toward a
            // smaller Sort, 2 toward a larger one, and it stays 0 when targetSort equals the
            // current Sort.
            ClassInfo classInfo = ClassInfoGetById(classId);
            if (targetSort < classInfo.Sort)
            {
                biz = 1;
            }
            if (targetSort > classInfo.Sort)
            {
                biz = 2;
            }
            StringBuilder updateSql = new StringBuilder();
            if (biz == 1)
            {
                // Moving toward a smaller Sort, categories from targetSort up to just below the
                // old Sort shift up by one to open the slot. For example, with Sorts 1..5, moving
                // the category at 4 to 2 turns 2 and 3 into 3 and 4, and then the moved one takes
                // 2.
                updateSql.Append("UPDATE NoteClassInfo  SET Sort = Sort+1 WHERE Sort < @OldSort AND Sort >= @TargetSort ; ");
            }
            else if (biz == 2)
            {
                // Moving toward a larger Sort, categories after the old slot up to targetSort
                // shift down by one. For example, moving the category at 2 to 4 turns 3 and 4 into
                // 2 and 3.
                updateSql.Append("UPDATE NoteClassInfo  SET Sort = Sort-1 WHERE Sort > @OldSort AND Sort <= @TargetSort ; ");
            }
            // Placed last so the moved category is not caught by the shift above; with biz 0 it is
            // the only statement run.
            updateSql.Append("UPDATE NoteClassInfo SET Sort = @TargetSort WHERE ClassId = @ClassId ; ");
            // The reorder is written locally before any server call. If the post later fails, a
            // failed result is returned while the local order has already changed.
            result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
            {
                ClassId = classId,
                OldSort = classInfo.Sort,
                TargetSort = targetSort
            });

            if (isSaveServer)
            {
                List<NoteSyncClassPost> pList = new List<NoteSyncClassPost>();
                // Re-reads the list after the local write, so the Sorts posted to the server
                // already reflect the move.
                List<ClassInfo> localList = ClassInfoList();
                foreach (ClassInfo item in localList)
                {
                    int sortIndex = localList.FindIndex(c => c.ClassId == item.ClassId);
                    if (item.Sort != sortIndex + 1)
                    {
                        item.Sort = sortIndex + 1;
                        ClassInfoSave(item);
                    }
                    pList.Add(new NoteSyncClassPost()
                    {
                        actionType = 2,
                        ClassInfo = item,
                    });
                }
                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Classes = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }

                // Only the moved category's own result decides success; results for the other
                // categories are not checked.
                var sc = api.data.syncClassResult.
                    Where(c => c.clientId == classId).
                    FirstOrDefault();

                if (sc != null && !sc.isSave)
                {
                    errMsg = sc.msg;
                }

                if (!ExtConvert.IsEmpty(errMsg))
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 清空类型内容
        /// <summary>
        /// ClassInfo 清空类型内容
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ClassClear(string classId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Removes only the category's notes and their reminders; the category row itself
            // stays.
            updateSql.Append("DELETE FROM NoteContentInfo ");
            updateSql.Append("WHERE ClassId = @ClassId ;");
            updateSql.Append("DELETE FROM NoteContentRemindInfo ");
            updateSql.Append("WHERE ClassId = @ClassId ;");
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    ClassId = classId
                });
            }
            else
            {
                // The server is asked to clear the category first. Both a failed call and a false
                // data.result return before anything is deleted locally.
                var api = APIServices.NoteService.ClassClear(new APIServices.ApiModel.Note.ClassClearPost()
                {
                    classId = classId
                });
                if (api.code != (int)SystemDataCode.Success || !api.data.result)
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, api.msg);
                }

                // The local delete runs only after the server confirmed the clear.
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    ClassId = classId
                });
                //强制拉取一次同步
                NoteSyncGet();
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #endregion

        #region 内容服务

        #region 查询
        /// <summary>
        /// ContentInfo 获取列表
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static List<ContentInfo> ContentInfoList(string classId)
        {
            // Loads the category's notes and all of its reminders with two queries and joins them
            // in memory, rather than running one reminder query per note.
            var contentList = GlobalInfo.UserDB.QueryList<ContentInfo>("SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId", new
            {
                ClassId = classId
            });

            var remindList = GlobalInfo.UserDB.QueryList<ContentRemindInfo>("SELECT * FROM NoteContentRemindInfo WHERE ClassId = @ClassId", new
            {
                ClassId = classId
            });

            // Highest Sort first, so the row that a note's NextId names is listed directly below
            // it.
            var resultList = contentList.OrderByDescending(c => c.Sort).ToList();
            foreach (var item in resultList)
            {
                // An empty FontColor means the default colour, which is filled in from
                // GlobalInfo.NoteFontColor for display; ContentInfoSave turns the default back
                // into an empty string before storing.
                if (ExtConvert.IsEmpty(item.FontColor))
                {
                    item.FontColor = GlobalInfo.NoteFontColor;
                }
                // Takes the first reminder with the same CId, or null when the note has none.
                item.RemindSetting = remindList.Where(c => c.CId == item.CId).FirstOrDefault();
            }

            return resultList;
        }

        /// <summary>
        /// ContentInfo 获取列表(搜索)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static List<ContentInfo> ContentInfoSearch(string key)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT * FROM NoteContentInfo WHERE 1=1 ");
            // With an empty key no filter is added and every note in every category is returned;
            // the Key parameter is still passed but is not referenced.
            if (!ExtConvert.IsEmpty(key))
            {
                sql.Append(" AND Content  like @Key");
            }

            var contentList = GlobalInfo.UserDB.QueryList<ContentInfo>(sql.ToString(), new
            {
                Key = "%" + key + "%"
            });
            // Each result gets its reminder through a separate query, and results keep the
            // database's order because no ORDER BY is applied.
            foreach (var item in contentList)
            {
                if (ExtConvert.IsEmpty(item.FontColor))
                {
                    item.FontColor = GlobalInfo.NoteFontColor;
                }
                item.RemindSetting = ContentRemindInfoGetByCId(item.CId);
            }
            return contentList.ToList();
        }

        /// <summary>
        /// 获取已过期的内容
        /// </summary>
        /// <returns></returns>
        public static List<ContentInfo> ContentRemindExpire()
        {
            List<ContentInfo> list = new List<ContentInfo>();
            // Selects reminders whose computed time has passed, plus any with RemindWifiStatus 1
            // whatever its time, ordered oldest due time first.
            var remindList = GlobalInfo.UserDB.QueryList<ContentRemindInfo>("SELECT * FROM NoteContentRemindInfo WHERE (RemindRealDateTime < @DateTimeNow AND RemindRealDateTime IS NOT NULL) OR RemindWifiStatus=1 ORDER BY RemindRealDateTime ASC ;", new
            {
                DateTimeNow = DateTime.Now
            });
            foreach (var item in remindList)
            {
                // Reminders whose note no longer exists are skipped, so the list holds only notes
                // that still exist.
                ContentInfo info = ContentInfoGetByCId(item.CId);
                if (info != null)
                {
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// ContentInfo 获取列表(所有类型有提醒)
        /// </summary>
        /// <param name="classId">为空获取所有类型数据</param>
        /// <param name="sortType">0,时间正向排序/1,时间倒叙</param>
        /// <returns></returns>
        public static List<ContentInfo> ContentInfoListHasRemind(string classId = "", int sortType = 0)
        {
            List<ContentInfo> contentList = new List<ContentInfo>();

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT * FROM NoteContentRemindInfo ");
            // An empty classId leaves out the WHERE clause and covers all categories; the ClassId
            // parameter is passed either way.
            if (!ExtConvert.IsEmpty(classId))
            {
                sql.Append("WHERE ClassId = @ClassId ");
            }
            // sortType 0 sorts due times ascending and 1 descending; any other value adds no ORDER
            // BY.
            if (sortType == 0)
            {
                sql.Append("ORDER BY RemindRealDateTime ASC ; ");
            }
            else if (sortType == 1)
            {
                sql.Append("ORDER BY RemindRealDateTime DESC ; ");
            }

            var remindList = GlobalInfo.UserDB.QueryList<ContentRemindInfo>(sql.ToString(), new
            {
                ClassId = classId
            });

            foreach (var item in remindList)
            {
                // Each note is loaded with its reminder through ContentInfoGetByCId, so every
                // entry that reaches the list has RemindSetting set.
                ContentInfo info = ContentInfoGetByCId(item.CId);
                if (info != null)
                {
                    contentList.Add(info);
                }
            }

            // Runs only when at least one note has no Wi-Fi ids; if every note is Wi-Fi based, the
            // SQL order is kept. Wi-Fi notes are lifted out and reinserted by RemindWifiStatus:
            // ascending puts status 1 first and status 0 last, and descending does the reverse.
            // For example, ascending date notes D1, D2 with Wi-Fi notes W1 (status 1) and W0
            // (status 0) yield W1, D1, D2, W0. A Wi-Fi note with any other status is not put back.
            if (contentList.Count(c => ExtConvert.IsEmpty(c.RemindSetting.ConnectWifiIds)) > 0)
            {
                //Wifi的排除掉
                List<ContentInfo> removeWifiList = contentList.Where(c => !ExtConvert.IsEmpty(c.RemindSetting.ConnectWifiIds)).ToList();
                foreach (var item in removeWifiList)
                {
                    contentList.Remove(item);
                }

                if (sortType == 0)
                {
                    contentList.InsertRange(0, removeWifiList.Where(c => c.RemindSetting.RemindWifiStatus == 1));
                    contentList.AddRange(removeWifiList.Where(c => c.RemindSetting.RemindWifiStatus == 0));
                }
                else
                {
                    contentList.InsertRange(0, removeWifiList.Where(c => c.RemindSetting.RemindWifiStatus == 0));
                    contentList.AddRange(removeWifiList.Where(c => c.RemindSetting.RemindWifiStatus == 1));
                }
            }

            return contentList;
        }
        #endregion

        #region 保存
        public static ContentInfo ContentInfoGetByCId(string cId)
        {
            // Returns null when no note has this CId. Otherwise RemindSetting is filled from the
            // reminder table and is null when the note has no reminder. Most other methods find
            // neighbours and targets through this call.
            ContentInfo info = GlobalInfo.UserDB.QueryOne<ContentInfo>("SELECT * FROM NoteContentInfo WHERE CId = @CId", new
            {
                CId = cId
            });
            if (info != null)
            {
                info.RemindSetting = ContentRemindInfoGetByCId(cId);
            }
            return info;
        }

        /// <summary>
        /// ContentInfo 保存 
        /// </summary>
        /// <param name="contentInfo"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoSave(ContentInfo contentInfo, bool isSaveServer = false)
        {
            // The default colour is stored as an empty string. ContentInfoList and
            // ContentInfoSearch turn empty back into the default, and NoteSyncPost blanks the
            // default again before sending.
            if (contentInfo.FontColor == GlobalInfo.NoteFontColor)
            {
                contentInfo.FontColor = "";
            }
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            StringBuilder moveSql = new StringBuilder();
            object moveParam = null;
            // Whether a stored row with this CId exists chooses between the insert and update
            // branches; the stored copy also supplies the old NextId and Sort used to detect and
            // handle a drag.
            ContentInfo dataInfo = GlobalInfo.UserDB.QueryOne<ContentInfo>("SELECT * FROM NoteContentInfo WHERE CId = @CId", new
            {
                CId = contentInfo.CId
            });
            if (dataInfo == null)
            {
                // The insert opens a slot at the new Sort: rows at or above it move up one, and
                // the row whose NextId equals the new note's NextId is repointed to it. Both
                // statements run before the INSERT, so the new row is neither shifted nor
                // repointed to itself. For example, with A(3→B), B(2→C), C(1→-1) and a new X given
                // Sort 2 and NextId C, A becomes 4, B becomes 3 and points at X, and X is stored
                // at 2 pointing at C.
                updateSql.Append("UPDATE NoteContentInfo SET  Sort = Sort+1 WHERE ClassId = @ClassId AND Sort >= @Sort; ");
                updateSql.Append("UPDATE NoteContentInfo SET  NextId = @CId WHERE ClassId = @ClassId AND NextId = @NextId ; ");
                updateSql.Append("INSERT INTO NoteContentInfo ");
                updateSql.Append("(CId, ClassId, Content,IsRemind,LineFeed,NextId,IsCompleted,FontColor,Sort,IsSync,IsError)");
                updateSql.Append("VALUES ");
                updateSql.Append("(@CId, @ClassId, @Content,@IsRemind,@LineFeed,@NextId,@IsCompleted,@FontColor,@Sort,@IsSync,@IsError)");
            }
            else
            {
                // A changed NextId on an existing note is treated as a drag. The links and Sorts
                // around the old and new positions are rewritten by moveSql, which both paths
                // below run before updateSql.
                if (dataInfo.NextId != contentInfo.NextId)
                {
                    //认为拖拽操作
                    string oldprevCId = ContentIdGetByBiz(dataInfo.CId, 1);
                    // oldprevCId is the row just above the note (the nearest higher Sort), which
                    // points at it now, and oldprevNextId is the row just below. The first is
                    // repointed to the second, or to "-1" when the note was lowest, which closes
                    // the gap the note leaves. Nothing has been written yet, so these lookups see
                    // the stored positions.
                    string oldprevNextId = ContentIdGetByBiz(dataInfo.CId, 2);
                    if (ExtConvert.IsEmpty(oldprevNextId))
                    {
                        oldprevNextId = "-1";
                    }
                    moveSql.Append("UPDATE NoteContentInfo SET  NextId = @OldPrevNextId WHERE ClassId = @ClassId AND CId = @OldPrevCId ; ");

                    // targetPrevId is the row just above the drop target, the one pointing at the
                    // target now. It is repointed to this note, so the chain runs from that row to
                    // the note and then to the target.
                    string targetPrevId = ContentIdGetByBiz(contentInfo.NextId, 1);
                    // A NextId of "-1" means the note is dropped at the lowest-Sort end. The row
                    // that was first there, or else the row above the target, is made to point at
                    // this note.
                    if (contentInfo.NextId == "-1")
                    {
                        targetPrevId = ContentIdGetByBiz(contentInfo.CId, 4);
                    }
                    moveSql.Append("UPDATE NoteContentInfo SET  NextId = @CId WHERE ClassId = @ClassId AND CId = @TargetPrevId ; ");

                    //数据库解决排序问题
                    int oldSort = dataInfo.Sort;
                    // newSort is the target's stored Sort, 0 for a drop at the bottom, or the
                    // caller's Sort when the target row cannot be found.
                    int newSort = 0;
                    if (ExtConvert.IsEmpty(contentInfo.NextId) || contentInfo.NextId == "-1")
                    {
                        newSort = 0;
                    }
                    else
                    {
                        ContentInfo newContentInfo = ContentInfoGetByCId(contentInfo.NextId);
                        if (newContentInfo == null)
                        {
                            newSort = contentInfo.Sort;
                        }
                        else
                        {
                            newSort = newContentInfo.Sort;
                        }
                    }

                    // Moving to the bottom pushes every row up to the old position up by one, and
                    // the note takes Sort 1.
                    if (newSort == 0)
                    {
                        moveSql.Append("UPDATE NoteContentInfo SET  Sort = Sort+1 WHERE ClassId = @ClassId AND Sort <= @OldSort ; ");
                        contentInfo.Sort = 1;
                    }
                    else
                    {
                        // When the note moves to a higher Sort, rows after the old slot up to the
                        // target shift down one and the note takes the target's old Sort, which
                        // leaves the target directly below it. For example, oldSort 2 and newSort
                        // 5 turn rows 3, 4, 5 into 2, 3, 4, and the note becomes 5.
                        if (oldSort < newSort)
                        {
                            moveSql.Append("UPDATE NoteContentInfo SET  Sort = Sort-1 WHERE ClassId = @ClassId AND Sort > @OldSort AND Sort <= @NewSort; ");
                            contentInfo.Sort = newSort;
                        }
                        else
                        {
                            // Moving to a lower Sort places the note just above the target row at
                            // newSort+1, and the rows in between move up by one. When oldSort is
                            // already newSort+1 nothing changes, so no shift is written.
                            if (oldSort != (newSort + 1))
                            {
                                moveSql.Append("UPDATE NoteContentInfo SET  Sort = Sort+1 WHERE ClassId = @ClassId AND Sort < @OldSort AND Sort > @NewSort; ");
                                contentInfo.Sort = newSort + 1;
                            }
                        }
                    }

                    // These parameters feed only moveSql; updateSql is run with the ContentInfo
                    // itself, whose Sort now holds the computed position.
                    moveParam = new
                    {
                        ClassId = contentInfo.ClassId,
                        CId = contentInfo.CId,
                        OldPrevCId = oldprevCId,
                        OldPrevNextId = oldprevNextId,
                        TargetPrevId = targetPrevId,
                        OldSort = oldSort,
                        NewSort = newSort
                    };
                }
                // The update writes every column including Sort and NextId, so after a drag the
                // note's own position comes from contentInfo as adjusted above.
                updateSql.Append("UPDATE NoteContentInfo SET ");
                updateSql.Append("       ClassId = @ClassId,");
                updateSql.Append("       Content = @Content,");
                updateSql.Append("       IsRemind = @IsRemind,");
                updateSql.Append("       LineFeed = @LineFeed,");
                updateSql.Append("       NextId = @NextId,");
                updateSql.Append("       IsCompleted = @IsCompleted,");
                updateSql.Append("       FontColor = @FontColor,");
                updateSql.Append("       Sort = @Sort,");
                updateSql.Append("       IsSync = @IsSync,");
                updateSql.Append("       IsError = @IsError ");
                updateSql.Append(" WHERE CId = @CId");
            }

            if (!isSaveServer)
            {
                // Local path: the drag statements run first, then the row update, and result adds
                // up both counts.
                if (moveParam != null)
                {
                    result += GlobalInfo.UserDB.Execute(moveSql.ToString(), moveParam);
                }
                result += GlobalInfo.UserDB.Execute(updateSql.ToString(), contentInfo);
            }
            else
            {
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                // A CId containing "clientid" in any letter case marks a note the server has not
                // yet given an id, so it is posted as an add (1); any other note is posted as an
                // edit (2).
                int biz = contentInfo.CId.ToLower().Contains("clientid") ? 1 : 2;
                var saveInfo = new NoteSyncContentPost()
                {
                    actionType = biz,
                    ContentInfo = contentInfo,
                };
                pList.Add(saveInfo);
                if (biz == 1)
                {
                    // For an add, the row holding the new note's Sort, or the nearest above it,
                    // ends up directly above the new note after the local insert. It is posted as
                    // an edit pointing at the new note so the server's chain matches. Only the
                    // posted copy's NextId is changed here; the local row is repointed by the
                    // insert statements.
                    ContentInfo lastInfo = GlobalInfo.UserDB.QueryOne<ContentInfo>("SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId AND Sort >= @Sort Order BY Sort ASC  limit 0,1 ",
                        new { ClassId = contentInfo.ClassId, Sort = contentInfo.Sort });

                    if (lastInfo != null)
                    {
                        lastInfo.NextId = contentInfo.CId;
                        pList.Add(new NoteSyncContentPost()
                        {
                            actionType = 2,
                            ContentInfo = lastInfo,
                        });
                    }

                    //有提醒设置
                    if (GlobalInfo.TempAddNoteRemindInfo != null)
                    {
                        // A reminder staged in GlobalInfo.TempAddNoteRemindInfo is tied to this
                        // note's ids, attached to the post as a new reminder (remindActionType 1),
                        // and the global is then cleared, so it is attached to only one add.
                        GlobalInfo.TempAddNoteRemindInfo.CId = saveInfo.ContentInfo.CId;
                        GlobalInfo.TempAddNoteRemindInfo.ClassId = saveInfo.ContentInfo.ClassId;

                        saveInfo.remindActionType = 1;
                        saveInfo.ContentInfo.RemindSetting = GlobalInfo.TempAddNoteRemindInfo;

                        GlobalInfo.TempAddNoteRemindInfo = null;
                    }
                }

                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                // A failed post does not return early: the note is still written locally and
                // flagged below, so a later NoteSyncPost sends it again.
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                }
                //出错保存本地，提示保存错误
                if (api.data != null)
                {
                    // When the server saved an added note, its cId replaces the temporary one
                    // before the local write, so the stored row and the reminder saved afterwards
                    // both use the server id.
                    var sc = api.data.syncContentResult.
                        Where(c => c.clientId == contentInfo.CId).
                        FirstOrDefault();

                    if (sc != null)
                    {
                        if (!sc.isSave)
                        {
                            errMsg = sc.msg;
                        }
                        if (biz == 1)
                        {
                            contentInfo.CId = sc.cId;
                        }
                    }

                }
                // Any error marks the row IsError and not IsSync; NoteSyncPost selects such rows
                // on its next call and posts them again.
                if (!ExtConvert.IsEmpty(errMsg))
                {
                    contentInfo.IsError = true;
                    contentInfo.IsSync = false;
                }
                else
                {
                    contentInfo.IsSync = true;
                }
                // The default colour blanked at the start is put back on the object before the
                // write, so the returned note displays it.
                if (ExtConvert.IsEmpty(contentInfo.FontColor))
                {
                    contentInfo.FontColor = GlobalInfo.NoteFontColor;
                }
                if (moveParam != null)
                {
                    result += GlobalInfo.UserDB.Execute(moveSql.ToString(), moveParam);
                }
                result += GlobalInfo.UserDB.Execute(updateSql.ToString(), contentInfo);


                //有提醒设置
                if (biz == 1)
                {
                    // Only an added note saves its reminder here, locally and under the final CId,
                    // since the server already received it in the post above.
                    if (contentInfo.RemindSetting != null)
                    {
                        contentInfo.RemindSetting.CId = contentInfo.CId;
                        ContentInfoRemindSave(contentInfo.RemindSetting, false);
                    }
                }

            }

            // Success is reported whenever a local row was written, even when the server rejected
            // the note; the rejection shows only in the IsError and IsSync flags of the returned
            // note.
            if (result > 0)
            {
                return ServiceResult.Success(contentInfo, "保存成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }

        public static ServiceResult ContentInfoSaveBySync(ContentInfo contentInfo)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Applies one note received by NoteSyncGet, locally only. A new note uses the same
            // slot-opening insert as ContentInfoSave, and an existing note is updated without
            // touching its Sort column.
            ContentInfo dataInfo = GlobalInfo.UserDB.QueryOne<ContentInfo>("SELECT * FROM NoteContentInfo WHERE CId = @CId", new
            {
                CId = contentInfo.CId
            });
            if (dataInfo == null)
            {
                updateSql.Append("UPDATE NoteContentInfo SET  Sort = Sort+1 WHERE ClassId = @ClassId AND Sort >= @Sort; ");
                updateSql.Append("UPDATE NoteContentInfo SET  NextId = @CId WHERE ClassId = @ClassId AND NextId = @NextId ; ");
                updateSql.Append("INSERT INTO NoteContentInfo ");
                updateSql.Append("(CId, ClassId, Content,IsRemind,LineFeed,NextId,IsCompleted,FontColor,Sort,IsSync,IsError)");
                updateSql.Append("VALUES ");
                updateSql.Append("(@CId, @ClassId, @Content,@IsRemind,@LineFeed,@NextId,@IsCompleted,@FontColor,@Sort,@IsSync,@IsError)");
            }
            else
            {
                updateSql.Append("UPDATE NoteContentInfo SET ");
                updateSql.Append("       ClassId = @ClassId,");
                updateSql.Append("       Content = @Content,");
                updateSql.Append("       IsRemind = @IsRemind,");
                updateSql.Append("       LineFeed = @LineFeed,");
                updateSql.Append("       NextId = @NextId,");
                updateSql.Append("       IsCompleted = @IsCompleted,");
                updateSql.Append("       FontColor = @FontColor,");
                updateSql.Append("       IsSync = @IsSync,");
                updateSql.Append("       IsError = @IsError ");
                updateSql.Append(" WHERE CId = @CId");

                // When the server moved the note, ContentInfoUpdateSort recomputes its Sort and
                // the neighbouring links locally before the field update runs; the update then
                // writes the same NextId again.
                if (contentInfo.NextId != dataInfo.NextId)
                {
                    //认为拖拽操作
                    ContentInfoUpdateSort(contentInfo.CId, contentInfo.NextId);
                }
            }

            // An empty colour is filled with the default before the write, so rows applied from
            // the server store the default colour rather than an empty string.
            if (ExtConvert.IsEmpty(contentInfo.FontColor))
            {
                contentInfo.FontColor = GlobalInfo.NoteFontColor;
            }
            result = GlobalInfo.UserDB.Execute(updateSql.ToString(), contentInfo);

            if (result > 0)
            {
                return ServiceResult.Success(contentInfo, "保存成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 删除
        /// <summary>
        /// ContentInfo 删除
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoDelete(string cId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql;
            // The note must exist, because its ClassId and Sort drive every statement below.
            ContentInfo contentInfo = ContentInfoGetByCId(cId);
            if (contentInfo == null)
            {
                return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
            }

            updateSql = new StringBuilder();
            // prevCId is the row just above, which points at this note, and prevNextId is the row
            // just below, or "-1" when the note is lowest. Linking the first to the second takes
            // the note out of the chain.
            string prevCId = ContentIdGetByBiz(cId, 1);
            string prevNextId = ContentIdGetByBiz(cId, 2);
            if (ExtConvert.IsEmpty(prevNextId))
            {
                prevNextId = "-1";
            }

            updateSql.Append("UPDATE NoteContentInfo SET  NextId = @NextId WHERE ClassId = @ClassId AND CId = @PrevCId ; ");
            updateSql.Append("DELETE FROM NoteContentRemindInfo WHERE CId = @CId ; ");
            // Rows at or above the deleted Sort move down one, the note included, before the
            // DELETE removes it. For example, deleting B from A(3), B(2), C(1) leaves A at 2 and C
            // at 1, with A now pointing at C.
            updateSql.Append("UPDATE NoteContentInfo SET  Sort = Sort-1 WHERE ClassId = @ClassId AND Sort >= @Sort ; ");
            updateSql.Append("DELETE FROM NoteContentInfo ");
            updateSql.Append("WHERE CId = @CId ; ");

            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    CId = cId,
                    ClassId = contentInfo.ClassId,
                    Sort = contentInfo.Sort,
                    NextId = prevNextId,
                    PrevCId = prevCId,
                });
            }
            else
            {
                // The server receives the delete (actionType 3) together with an edit of the row
                // above, whose posted NextId now skips the note.
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                NoteSyncContentPost noteSyncContentPost = new NoteSyncContentPost()
                {
                    actionType = 3,
                    ContentInfo = contentInfo,
                };
                pList.Add(noteSyncContentPost);

                ContentInfo preInfo = ContentInfoGetByCId(prevCId);
                if (preInfo != null)
                {
                    preInfo.NextId = prevNextId;
                    pList.Add(new NoteSyncContentPost()
                    {
                        actionType = 2,
                        ContentInfo = preInfo,
                    });
                }

                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                // On a failed post, result stays 0, so the generic failure is returned and nothing
                // local changes.
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                }
                else
                {
                    var sc = api.data.syncContentResult.
                        Where(c => c.clientId == contentInfo.CId).
                        FirstOrDefault();

                    if (sc != null && !sc.isSave)
                    {
                        errMsg = sc.msg;
                    }

                    if (!ExtConvert.IsEmpty(errMsg))
                    {
                        return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                    }

                    // The local statements run only after the server accepted the delete.
                    result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                    {
                        CId = cId,
                        ClassId = contentInfo.ClassId,
                        Sort = contentInfo.Sort,
                        NextId = prevNextId,
                        PrevCId = prevCId,
                    });
                }
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 清空本地服务的数据结构
        /// <summary>
        /// 清空本地记事所有数据
        /// </summary>
        /// <returns></returns>
        public static ServiceResult NoteLocalDataDeleteAll()
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Empties all three note tables in one batch and leaves the log tables untouched;
            // NoteSyncGet calls this when the server reports a snapshot restore.
            updateSql.Append("DELETE FROM NoteClassInfo; ");
            updateSql.Append("DELETE FROM NoteContentInfo; ");
            updateSql.Append("DELETE FROM NoteContentRemindInfo; ");
            result = GlobalInfo.UserDB.Execute(updateSql.ToString());

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 内容跳转
        /// <summary>
        /// 获取内容CId
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="biz">1获取前一条,2获取下一条,3获取最后一条,4获取第一条</param>
        /// <returns></returns>
        public static string ContentIdGetByBiz(string cId, int biz)
        {
            string result = string.Empty;
            //根据Id获取当前内容的NextId和Sort
            var contentInfo = ContentInfoGetByCId(cId);
            // An unknown cId yields an empty string for every biz value; callers treat empty as no
            // such row, for example by replacing it with "-1".
            if (contentInfo == null)
            {
                return string.Empty;
            }

            //获取到前一条数据Id,下一条数据Id,最后一条数据Id
            //在视图中跳到该内容的前一条如果已经是第一条,因为是逆序,故不用管.
            if (biz == 1)
            {//1获取前一条
                // biz 1 finds the nearest higher Sort, the row listed directly above and the one
                // whose NextId should point at this note. With Sorts 5, 3, 1 and the note at 3, it
                // returns the row at 5.
                var queryPrevData = GlobalInfo.UserDB.QueryOne<ContentInfo>(
                    "SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId AND Sort > @Sort Order BY Sort ASC  limit 0,1 ",
                    new { ClassId = contentInfo.ClassId, Sort = contentInfo.Sort });
                if (queryPrevData != null)
                {
                    result = queryPrevData.CId;
                }
            }
            else if (biz == 2)
            {//2获取下一条
                // biz 2 finds the nearest lower Sort, the row listed directly below and the
                // expected NextId target. For the note at 3 above it returns the row at 1, and for
                // the lowest row it returns empty.
                var queryNextData = GlobalInfo.UserDB.QueryOne<ContentInfo>(
                    "SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId AND Sort < @Sort Order BY Sort DESC  limit 0,1 ",
                    new { ClassId = contentInfo.ClassId, Sort = contentInfo.Sort });
                if (queryNextData != null)
                {
                    result = queryNextData.CId;
                }
            }
            else if (biz == 3)
            {//3获取最后一条
                // biz 3 returns the highest-Sort row of the category and biz 4 the lowest; either
                // one can be the note itself.
                var queryLastData = GlobalInfo.UserDB.QueryOne<ContentInfo>(
                    "SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId  Order BY Sort DESC  limit 0,1 ",
                        new { ClassId = contentInfo.ClassId });
                if (queryLastData != null)
                {
                    result = queryLastData.CId;
                }
            }
            else if (biz == 4)
            {//4获取第一条
                var queryData = GlobalInfo.UserDB.QueryOne<ContentInfo>(
                    "SELECT * FROM NoteContentInfo WHERE ClassId = @ClassId  Order BY Sort ASC  limit 0,1 ",
                        new { ClassId = contentInfo.ClassId });
                if (queryData != null)
                {
                    result = queryData.CId;
                }
            }
            return result;
        }
        #endregion

        #region 改变顺序
        public static ServiceResult ContentInfoUpdateSort(string cId, string newNextId, bool isSaveServer = false)
        {
            int result = 0;

            ContentInfo contentInfo = ContentInfoGetByCId(cId);
            if (contentInfo == null)
            {
                return ServiceResult.Failed((int)SystemDataCode.Failed, "内容不存在");
            }
            int oldSort = contentInfo.Sort;

            // An empty or "-1" target sends the note to the bottom with NextId "-1" and Sort 1.
            // Otherwise the note first takes the target's Sort, and its NextId points at the
            // target.
            if (ExtConvert.IsEmpty(newNextId) || newNextId == "-1")
            {
                contentInfo.NextId = "-1";
                contentInfo.Sort = 1;
            }
            else
            {
                ContentInfo targetInfo = ContentInfoGetByCId(newNextId);
                contentInfo.NextId = targetInfo.CId;
                contentInfo.Sort = targetInfo.Sort;
            }
            int targetSort = contentInfo.Sort;

            StringBuilder updateSql = new StringBuilder();
            // Moving to a lower Sort places the note one above the target (targetSort+1) unless it
            // goes to the bottom. Rows from there up to the old slot shift up one, the note
            // included, until the final update overwrites it. For example, with Sorts 1..5 and the
            // note at 4 dropped on the target at 1, targetSort becomes 2, rows 2, 3, 4 become 3,
            // 4, 5, and the note is then set to 2.
            if (targetSort < oldSort)
            {
                if (contentInfo.NextId != "-1")
                {
                    targetSort = targetSort + 1;
                    contentInfo.Sort = targetSort;
                }
                updateSql.Append("UPDATE NoteContentInfo SET  Sort = Sort+1 WHERE ClassId = @ClassId AND Sort >= @TargetSort AND Sort <= @OldSort; ");
            }
            else
            {
                // Otherwise rows from the old slot up to the target shift down one and the note
                // takes the target's former Sort, which leaves the target below it. Moving 2 onto
                // 5 turns rows 2..5 into 1..4 before the note is set to 5.
                updateSql.Append("UPDATE NoteContentInfo SET  Sort = Sort-1 WHERE ClassId = @ClassId AND Sort >= @OldSort AND Sort <= @TargetSort; ");
            }

            updateSql.Append("UPDATE NoteContentInfo SET  Sort = @Sort, NextId = @NextId WHERE ClassId = @ClassId AND CId = @CId; ");

            // These lookups read the database before any statement runs. They return the
            // neighbours of the old position and the row that points at the target now, even
            // though contentInfo.Sort has already changed in memory.
            string prevCId = ContentIdGetByBiz(contentInfo.CId, 1);
            string prevNextId = ContentIdGetByBiz(contentInfo.CId, 2);
            string targetPrevId = ContentIdGetByBiz(newNextId, 1);
            // When the note goes to the bottom, the current lowest row of the category is the one
            // made to point at it.
            if (contentInfo.NextId == "-1")
            {
                targetPrevId = ContentIdGetByBiz(contentInfo.CId, 4);
            }
            // The batch runs in this order: shift the range, place the note, close the old gap,
            // then link the new predecessor.
            updateSql.Append("UPDATE NoteContentInfo SET  NextId = @PrevNextId WHERE ClassId = @ClassId AND CId = @PrevCId; ");
            updateSql.Append("UPDATE NoteContentInfo SET  NextId = @CId WHERE ClassId = @ClassId AND CId = @TargetPrevId; ");

            object sortParam = new
            {
                ClassId = contentInfo.ClassId,
                CId = contentInfo.CId,
                Sort = contentInfo.Sort,
                NextId = contentInfo.NextId,
                OldSort = oldSort,
                TargetSort = targetSort,
                PrevCId = prevCId,
                PrevNextId = ExtConvert.IsEmpty(prevNextId) ? "-1" : prevNextId,
                TargetPrevId = targetPrevId
            };

            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), sortParam);
            }
            else
            {
                // The server gets the note plus, when they exist, its old predecessor and its new
                // predecessor with their new NextIds, all as edits; their Sorts are sent as
                // stored.
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                var saveInfo = new NoteSyncContentPost()
                {
                    actionType = 2,
                    ContentInfo = contentInfo,
                };
                pList.Add(saveInfo);
                ContentInfo prevInfo = ContentInfoGetByCId(prevCId);
                ContentInfo targetPrevInfo = ContentInfoGetByCId(targetPrevId);
                if (prevInfo != null)
                {
                    prevInfo.NextId = ExtConvert.IsEmpty(prevNextId) ? "-1" : prevNextId;
                    pList.Add(new NoteSyncContentPost()
                    {
                        actionType = 2,
                        ContentInfo = prevInfo,
                    });
                }
                if (targetPrevInfo != null)
                {
                    targetPrevInfo.NextId = contentInfo.CId;
                    pList.Add(new NoteSyncContentPost()
                    {
                        actionType = 2,
                        ContentInfo = targetPrevInfo,
                    });
                }
                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                }
                if (api.data != null)
                {
                    var sc = api.data.syncContentResult.
                        Where(c => c.clientId == contentInfo.CId).
                        FirstOrDefault();

                    if (sc != null && !sc.isSave)
                    {
                        errMsg = sc.msg;
                    }
                }
                //出错保存本地，提示保存错误
                if (!ExtConvert.IsEmpty(errMsg))
                {
                    // On any error the method returns before writing locally; the IsError and
                    // IsSync values set here exist only on this in-memory object.
                    contentInfo.IsError = true;
                    contentInfo.IsSync = false;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
                else
                {
                    contentInfo.IsSync = true;
                }
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), sortParam);
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 完成
        /// <summary>
        /// ContentInfo 完成
        /// 完成->添加完成日志
        /// 删除提醒
        /// 
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoCompleted(string cId, bool isSaveServer = false)
        {
            try
            {
                ServiceResult result = ServiceResult.Failed((int)SystemDataCode.Failed, "失败");
                ContentInfo contentInfo = ContentInfoGetByCId(cId);
                if (contentInfo == null)
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, "内容不存在");
                }

                var remind = contentInfo.RemindSetting;


                // Without the server, the stored note is saved again locally through
                // ContentInfoSave as it was loaded, and nothing is posted.
                if (!isSaveServer)
                {
                    result = ContentInfoSave(contentInfo, false);
                }
                else
                {
                    List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                    NoteSyncContentPost noteSyncContentPost = new NoteSyncContentPost()
                    {
                        actionType = 2,
                        ContentInfo = contentInfo,
                        CompletedList = new List<NoteSyncContentCompletedPost>()
                    };

                    // Each completion posts one log entry with the current time and the note text;
                    // RemindTime is added for date-based reminders.
                    var completed = new NoteSyncContentCompletedPost()
                    {
                        CompletedTime = DateTime.Now.ToString(),
                        Content = contentInfo.Content
                    };
                    if (remind != null)
                    {
                        // A Wi-Fi reminder without a date is kept (remindActionType 2), with its
                        // Wi-Fi status reset to 0.
                        if (remind.RemindRealDateTime == null && !ExtConvert.IsEmpty(remind.ConnectWifiIds))
                        {
                            noteSyncContentPost.remindActionType = 2;
                            remind.RemindWifiStatus = 0;
                        }
                        else if (remind.RemindCycleType == 0)
                        {
                            //一次性提醒
                            noteSyncContentPost.remindActionType = 3;
                            // A one-shot reminder (RemindCycleType 0) is removed (remindActionType
                            // 3), and its due time is recorded in the log entry.
                            completed.RemindTime = remind.RemindRealDateTime.ToString();
                        }
                        else
                        {
                            // A repeating reminder is kept and advanced.
                            // GetContentRemindNextDateTime gives the next time; if that is still
                            // past, GetContentRemindRealDateTime recomputes it, and if that is
                            // past too the reminder is dropped (3) like a one-shot one.
                            noteSyncContentPost.remindActionType = 2;
                            completed.RemindTime = remind.RemindRealDateTime.ToString();
                            //更改下一次提醒时
                            remind.RemindRealDateTime = RemindDate.GetContentRemindNextDateTime(remind);
                            if (remind.RemindRealDateTime < DateTime.Now)
                            {
                                remind.RemindRealDateTime = RemindDate.GetContentRemindRealDateTime(remind);
                            }
                            if (remind.RemindRealDateTime < DateTime.Now)
                            {
                                noteSyncContentPost.remindActionType = 3;
                            }
                        }
                    }
                    noteSyncContentPost.CompletedList.Add(completed);

                    //实现当前内容后移
                    ContentInfo prevNewInfo = null;
                    ContentInfo nextNewInfo = null;
                    var userSetting = UserService.SysSetInfoGet();
                    // The position change chosen in the user settings applies only when the note
                    // really finishes, meaning it has no reminder or its reminder is being
                    // removed; a kept reminder leaves the note where it is.
                    if (userSetting.NoteCompleteActionType != (int)Utils.NoteCompleteActionType.Nothing)
                    {
                        if (remind == null || noteSyncContentPost.remindActionType == 3)
                        {
                            //改当前NextId为最后一个，前一条NextId变更
                            if (userSetting.NoteCompleteActionType == (int)Utils.NoteCompleteActionType.AfterMove)
                            {
                                //置后
                                string targetCId = ContentIdGetByBiz(contentInfo.CId, 3);
                                // AfterMove sets NextId to the highest-Sort row of the category
                                // unless the note already is that row, and the row above is given
                                // the row below as its NextId. These NextIds go only into the
                                // post. Locally the Sort is reworked later, when ContentInfoSave
                                // sees the changed NextId and runs its drag handling.
                                if (targetCId != contentInfo.CId)
                                {
                                    //当前内容设置为最后一条
                                    contentInfo.NextId = targetCId;

                                    //前一条内容设置下一条为下一条
                                    string prevCId = ContentIdGetByBiz(contentInfo.CId, 1);
                                    string prevNextId = ContentIdGetByBiz(contentInfo.CId, 2);
                                    prevNewInfo = ContentInfoGetByCId(prevCId);
                                    if (prevCId != null && !ExtConvert.IsEmpty(prevNextId))
                                    {
                                        prevNewInfo.NextId = prevNextId;
                                    }
                                }
                            }
                            else if (userSetting.NoteCompleteActionType == (int)Utils.NoteCompleteActionType.Top)
                            {
                                //置顶
                                contentInfo.NextId = "-1";

                                //前一条内容设置下一条为下一条
                                string prevCId = ContentIdGetByBiz(contentInfo.CId, 1);
                                // Top sets NextId to "-1", points the row above at the row below,
                                // and makes the current lowest row point at the note;
                                // ContentInfoSave's drag handling then gives the note Sort 1
                                // locally.
                                string prevNextId = ContentIdGetByBiz(contentInfo.CId, 2);
                                string firstCId = ContentIdGetByBiz(contentInfo.CId, 4);
                                prevNewInfo = ContentInfoGetByCId(prevCId);
                                if (prevNewInfo != null && !ExtConvert.IsEmpty(prevNextId))
                                {
                                    prevNewInfo.NextId = prevNextId;
                                }
                                //第一条内容设置下一条为当前条目
                                nextNewInfo = ContentInfoGetByCId(firstCId);
                                if (nextNewInfo != null)
                                {
                                    nextNewInfo.NextId = contentInfo.CId;
                                }
                            }
                            else if (userSetting.NoteCompleteActionType == (int)Utils.NoteCompleteActionType.JustDelete)
                            {
                                // JustDelete hands the whole completion to
                                // ContentInfoCompletedAndDelete and returns its result; nothing
                                // built in this method is posted.
                                return ContentInfoCompletedAndDelete(contentInfo.CId, isSaveServer);
                            }
                        }
                    }

                    //更新记事信息
                    noteSyncContentPost.ContentInfo = contentInfo;
                    // The note goes first in the batch, followed by any neighbour edits built
                    // above.
                    pList.Add(noteSyncContentPost);
                    //位置改变后的排序
                    if (prevNewInfo != null)
                    {
                        pList.Add(new NoteSyncContentPost()
                        {
                            actionType = 2,
                            ContentInfo = prevNewInfo,
                        });
                    }
                    if (nextNewInfo != null)
                    {
                        pList.Add(new NoteSyncContentPost()
                        {
                            actionType = 2,
                            ContentInfo = nextNewInfo,
                        });
                    }

                    string errMsg = "";
                    var api = NoteService.NoteSyncPost(new NoteSyncPost()
                    {
                        Contents = pList
                    });
                    if (api.code != (int)SystemDataCode.Success)
                    {
                        errMsg = api.msg;
                    }
                    else
                    {
                        var sc = api.data.syncContentResult.
                            Where(c => c.clientId == contentInfo.CId).
                            FirstOrDefault();
                        if (sc != null && !sc.isSave)
                        {
                            errMsg = sc.msg;
                        }
                        // Local changes follow the server's acceptance. No reminder means the note
                        // is completed; a removed reminder completes the note and deletes the
                        // reminder row; a kept reminder leaves the note open and saves the
                        // advanced reminder. The final ContentInfoSave stores the note and, when
                        // NextId changed, moves it locally.
                        if (ExtConvert.IsEmpty(errMsg))
                        {
                            //修改本地数据
                            if (remind == null)
                            {
                                contentInfo.IsCompleted = 1;
                            }
                            else if (noteSyncContentPost.remindActionType == 3)
                            {
                                contentInfo.IsCompleted = 1;
                                contentInfo.IsRemind = false;
                                contentInfo.RemindSetting = null;
                                ContentInfoRemindDelete(contentInfo.CId, false);
                            }
                            else if (noteSyncContentPost.remindActionType == 2)
                            {
                                contentInfo.IsCompleted = 0;
                                contentInfo.IsRemind = true;
                                contentInfo.RemindSetting = remind;
                                ContentInfoRemindSave(remind, false);
                            }
                            result = ContentInfoSave(contentInfo, false);
                        }
                    }
                }
                // If the server rejected the post, result is still the failure set at the start.
                return result;
            }
            catch (Exception ex)
            {
                // Any exception is returned as a failed result carrying its message instead of
                // propagating.
                return ServiceResult.Failed((int)SystemDataCode.Failed, ex.Message);
            }
        }

        /// <summary>
        /// ContentInfo 完成启用撤销
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoCompletedRevoke(string cId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Revoking only clears IsCompleted; the note's position and reminder are left as they
            // are.
            updateSql.Append("UPDATE NoteContentInfo SET  IsCompleted = 0  ");
            updateSql.Append("WHERE CId = @CId ;");
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    CId = cId
                });
            }
            else
            {
                // With the server, the revoke API is called first and local data changes only
                // after it succeeds; a pull then follows so local data matches what the server
                // changed.
                var api = APIServices.NoteService.NoteRevokeCompleted(new APIServices.ApiModel.Note.NoteRevokeCompletedPost()
                {
                    cId = cId
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, api.msg);
                }

                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    CId = cId
                });
                //强制拉取一次同步
                NoteSyncGet();
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }

        /// <summary>
        /// ContentInfo 完成又要删除
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult ContentInfoCompletedAndDelete(string cId, bool isSaveServer = false)
        {
            ServiceResult result = ServiceResult.Failed((int)SystemDataCode.Failed, "失败");
            ContentInfo contentInfo = ContentInfoGetByCId(cId);
            if (contentInfo == null)
            {
                return ServiceResult.Failed((int)SystemDataCode.Failed, "内容不存在");
            }
            var remind = contentInfo.RemindSetting;

            // Without the server, the note is deleted locally and success is returned whatever the
            // delete reports.
            if (!isSaveServer)
            {
                ContentInfoDelete(contentInfo.CId);
                result = ServiceResult.Success("操作成功");
            }
            else
            {
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                // The note is posted as a delete (actionType 3) that also removes its reminder
                // (remindActionType 3) and carries one completion log entry.
                NoteSyncContentPost noteSyncContentPost = new NoteSyncContentPost()
                {
                    actionType = 3,
                    remindActionType = 3,
                    ContentInfo = contentInfo,
                    CompletedList = new List<NoteSyncContentCompletedPost>()
                };

                var completed = new NoteSyncContentCompletedPost()
                {
                    CompletedTime = DateTime.Now.ToString(),
                    Content = contentInfo.Content
                };
                if (remind != null)
                {
                    completed.RemindTime = remind.RemindRealDateTime.ToString();
                }
                noteSyncContentPost.CompletedList.Add(completed);
                pList.Add(noteSyncContentPost);

                //更新下一条
                string prevCId = ContentIdGetByBiz(contentInfo.CId, 1);
                // The row above the note is posted with its NextId moved to the row below, or to
                // "-1", which matches what ContentInfoDelete does locally.
                ContentInfo prevNewInfo = ContentInfoGetByCId(prevCId);
                if (prevNewInfo != null)
                {
                    string prevNextId = ContentIdGetByBiz(contentInfo.CId, 2);
                    prevNewInfo.NextId = ExtConvert.IsEmpty(prevNextId) ? "-1" : prevNextId;
                    pList.Add(new NoteSyncContentPost()
                    {
                        actionType = 2,
                        ContentInfo = prevNewInfo,
                    });
                }

                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                }
                else
                {
                    var sc = api.data.syncContentResult.
                        Where(c => c.clientId == contentInfo.CId).
                        FirstOrDefault();
                    if (sc != null && !sc.isSave)
                    {
                        errMsg = sc.msg;
                    }
                    if (!ExtConvert.IsEmpty(errMsg))
                    {
                        return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                    }

                    // The local delete runs only after acceptance, and its result becomes the
                    // return value.
                    result = ContentInfoDelete(contentInfo.CId, false);
                }
            }

            return result;
        }
        #endregion

        #region 提醒
        /// <summary>
        /// ContentInfoRemind 获取
        /// </summary>
        /// <param name="cId"></param>
        /// <returns></returns>
        public static ContentRemindInfo ContentRemindInfoGetByCId(string cId)
        {
            // Returns null when the note has no reminder; callers treat a CId as having at most
            // one reminder row.
            ContentRemindInfo info = GlobalInfo.UserDB.QueryOne<ContentRemindInfo>("SELECT * FROM NoteContentRemindInfo WHERE CId = @CId", new
            {
                CId = cId
            });
            return info;
        }

        /// <summary>
        /// ContentInfoRemind 保存
        /// </summary>
        /// <param name="contentRemindInfo"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoRemindSave(ContentRemindInfo contentRemindInfo, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            // Inserts or updates by CId. The same isExists value becomes the reminder action
            // posted to the server: 1 for a new reminder and 2 for a changed one.
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM NoteContentRemindInfo WHERE CId = @CId", new
            {
                CId = contentRemindInfo.CId
            }) > 0;
            if (!isExists)
            {
                updateSql.Append("INSERT INTO NoteContentRemindInfo ");
                updateSql.Append("(CId,ClassId,RemindDateType,RemindDateTime,RemindRealDateTime,RemindCycleType,RemindCycleInterval,RemindCycleSpecific,RemindEndTime,ConnectWifiIds,ConnectWifiType,RemindRType,RemindWifiStatus,RemindWifiDateTime,RemindDelayTime)");
                updateSql.Append("VALUES ");
                updateSql.Append("(@CId,@ClassId,@RemindDateType,@RemindDateTime,@RemindRealDateTime,@RemindCycleType,@RemindCycleInterval,@RemindCycleSpecific,@RemindEndTime,@ConnectWifiIds,@ConnectWifiType,@RemindRType,@RemindWifiStatus,@RemindWifiDateTime,@RemindDelayTime); ");
            }
            else
            {
                updateSql.Append("UPDATE NoteContentRemindInfo SET ");
                updateSql.Append("       ClassId = @ClassId,");
                updateSql.Append("       RemindDateType = @RemindDateType,");
                updateSql.Append("       RemindDateTime = @RemindDateTime,");
                updateSql.Append("       RemindRealDateTime = @RemindRealDateTime,");
                updateSql.Append("       RemindCycleType = @RemindCycleType,");
                updateSql.Append("       RemindCycleInterval = @RemindCycleInterval,");
                updateSql.Append("       RemindCycleSpecific = @RemindCycleSpecific,");
                updateSql.Append("       RemindEndTime = @RemindEndTime,");
                updateSql.Append("       ConnectWifiIds = @ConnectWifiIds,");
                updateSql.Append("       ConnectWifiType = @ConnectWifiType,");
                updateSql.Append("       RemindRType = @RemindRType,");
                updateSql.Append("       RemindWifiStatus = @RemindWifiStatus,");
                updateSql.Append("       RemindWifiDateTime = @RemindWifiDateTime,");
                updateSql.Append("       RemindDelayTime = @RemindDelayTime ");
                updateSql.Append(" WHERE CId = @CId ;");
            }
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), contentRemindInfo);
            }
            else
            {
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                int biz = !isExists ? 1 : 2;
                // The note is loaded, flagged IsRemind and saved locally before the server is
                // called, so that flag is set even if the post fails; the reminder's ClassId is
                // taken from the note.
                ContentInfo contentInfo = ContentInfoGetByCId(contentRemindInfo.CId);
                contentInfo.IsRemind = true;
                ContentInfoSave(contentInfo);
                contentRemindInfo.ClassId = contentInfo.ClassId;
                contentInfo.RemindSetting = contentRemindInfo;
                var saveInfo = new NoteSyncContentPost()
                {
                    actionType = 2,
                    ContentInfo = contentInfo,
                    remindActionType = biz,
                };
                pList.Add(saveInfo);

                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
                var sc = api.data.syncContentResult.
                    Where(c => c.clientId == contentInfo.CId).
                    FirstOrDefault();

                if (sc != null && !sc.isSave)
                {
                    errMsg = sc.msg;
                }
                if (!ExtConvert.IsEmpty(errMsg))
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
                // The reminder row itself is written only after the server has accepted it.
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), contentRemindInfo);
            }

            if (result > 0)
            {
                return ServiceResult.Success(contentRemindInfo, "保存成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }

        /// <summary>
        /// ContentInfoRemind 删除
        /// </summary>
        /// <param name="cId"></param>
        /// <param name="isSaveServer">是否保存到服务器</param>
        /// <returns></returns>
        public static ServiceResult ContentInfoRemindDelete(string cId, bool isSaveServer = false)
        {
            int result = 0;
            ContentRemindInfo dataInfo = ContentRemindInfoGetByCId(cId);
            // With no local reminder there is nothing to remove; this is reported as success
            // without contacting the server.
            if (dataInfo == null)
            {
                return ServiceResult.Success("本地没有该提醒");
            }
            StringBuilder updateSql = new StringBuilder();
            updateSql.Append("DELETE FROM NoteContentRemindInfo ");
            updateSql.Append("WHERE CId = @CId ;");
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    CId = cId
                });
            }
            else
            {
                List<NoteSyncContentPost> pList = new List<NoteSyncContentPost>();
                // The note is saved locally with IsRemind false before the post. Its loaded
                // RemindSetting has RemindDateTime cleared and is sent with remindActionType 3 so
                // the server removes it.
                ContentInfo contentInfo = ContentInfoGetByCId(cId);
                contentInfo.IsRemind = false;
                contentInfo.RemindSetting.RemindDateTime = null;
                ContentInfoSave(contentInfo);
                var saveInfo = new NoteSyncContentPost()
                {
                    actionType = 2,
                    ContentInfo = contentInfo,
                    remindActionType = 3,
                };
                pList.Add(saveInfo);
                string errMsg = "";
                var api = NoteService.NoteSyncPost(new NoteSyncPost()
                {
                    Contents = pList
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    errMsg = api.msg;
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }

                var sc = api.data.syncContentResult.
                   Where(c => c.clientId == contentInfo.CId).
                   FirstOrDefault();

                if (sc != null && !sc.isSave)
                {
                    errMsg = sc.msg;
                }
                if (!ExtConvert.IsEmpty(errMsg))
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, errMsg);
                }
                // The local reminder row is deleted only after the server accepted the removal.
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    CId = cId
                });
            }

            if (result > 0)
            {
                return ServiceResult.Success("删除成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #endregion

        #region 时间轴服务


        /// <summary>
        /// 获取时间轴最后一个ID
        /// </summary>
        /// <returns></returns>
        public static string LogTimeAxisLastId()
        {
            string result = "";
            // Takes the row with the highest Id and returns its TId; an empty table gives an empty
            // string.
            LogTimeAxisInfo info = GlobalInfo.UserDB.QueryOne<LogTimeAxisInfo>("SELECT * FROM LogTimeAxisInfo  Order BY Id DESC limit 0,1 ");
            if (info != null)
            {
                result = info.TId;
            }
            return result;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="apiData"></param>
        /// <returns></returns>
        public static ServiceResult LogTimeAxisInfoSaveByApiData(APIServices.ApiModel.Note.LogTimeAxisInfo apiData)
        {
            try
            {
                // Saving is idempotent per TId: an entry already stored is reported as success
                // without writing, so pulling the same entries twice adds no duplicates.
                bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM LogTimeAxisInfo WHERE TId = @TId", new
                {
                    TId = apiData.tId
                }) > 0;
                if (isExists)
                    return ServiceResult.Success("操作成功");
                StringBuilder updateSql = new StringBuilder();
                updateSql.Append("INSERT INTO LogTimeAxisInfo ");
                updateSql.Append("(TId,CId,TerminalId,Terminal,ClassId,ClassName,ActionType,Content,Difference,CreateTime)");
                updateSql.Append("VALUES ");
                updateSql.Append("(@TId,@CId,@TerminalId,@Terminal,@ClassId,@ClassName,@ActionType,@Content,@Difference,@CreateTime); ");
                LogTimeAxisInfo saveInfo = new LogTimeAxisInfo();
                saveInfo.TId = apiData.tId;
                saveInfo.CId = apiData.cId;
                saveInfo.TerminalId = apiData.terminalId;
                saveInfo.Terminal = apiData.terminal;
                saveInfo.ClassId = apiData.classId;
                saveInfo.ClassName = apiData.className;
                saveInfo.ActionType = apiData.actionType;
                saveInfo.Content = apiData.content;
                // The difference object is stored as a JSON string and parsed back into
                // DifferenceObj by LogTimeAxisInfoGet.
                saveInfo.Difference = Newtonsoft.Json.JsonConvert.SerializeObject(apiData.difference);
                saveInfo.CreateTime = apiData.createTime;

                int result = GlobalInfo.UserDB.Execute(updateSql.ToString(), saveInfo);
                if (result > 0)
                {
                    return ServiceResult.Success("操作成功");
                }

                // Failures here carry the Login code, and exceptions are logged and returned as
                // failed results rather than thrown.
                return ServiceResult.Failed((int)SystemDataCode.Login, "数据写入失败");
            }
            catch (Exception ex)
            {
                LogHelp.Error("LogTimeAxisInfoSaveByApiData", ex.ToString());
                return ServiceResult.Failed((int)SystemDataCode.Login, ex.Message);
            }
        }

        /// <summary>
        /// 获取时间轴列表
        /// </summary>
        /// <param name="classIds"></param>
        /// <param name="actionType"></param>
        /// <param name="key"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static LogTimeAxisResult LogTimeAxisInfoGet(string classIds = "", int actionType = 0, string key = "", int page = 1, int pageSize = 50)
        {
            LogTimeAxisResult result = new LogTimeAxisResult()
            {
                Count = 0,
                Datas = new List<LogTimeAxisInfo>()
            };

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT * FROM LogTimeAxisInfo WHERE 1=1 ");
            if (!ExtConvert.IsEmpty(classIds))
            {
                // classIds is compared with = as a single ClassId value.
                sql.Append(" AND ClassId=@ClassId "); 
            }
            // An actionType of 0 or less adds no action filter.
            if (actionType > 0)
            {
                sql.Append(" AND ActionType=@ActionType ");
            }
            if (!ExtConvert.IsEmpty(key))
            {
                sql.Append(" AND Content  like @Key");
            }
            // Newest first by Id. Limit is the row offset, so page 3 with pageSize 50 skips 100
            // rows, and page 1 starts at row 0.
            sql.Append(" Order BY Id DESC limit @Limit,@PageSize ");

            var listData = GlobalInfo.UserDB.QueryList<LogTimeAxisInfo>(sql
                .ToString(), new
                {
                    ClassId = classIds,
                    ActionType = actionType,
                    Key = "%" + key + "%",
                    Limit = (page - 1) * pageSize,
                    PageSize = pageSize
                });
            if (listData == null)
                return result;
            foreach (var item in listData)
            {
                if (!ExtConvert.IsEmpty(item.Difference))
                {
                    try
                    {
                        // A Difference that fails to parse leaves DifferenceObj unset instead of
                        // failing the whole page.
                        item.DifferenceObj = JsonConvert.DeserializeObject<ContentDifferenceInfo>(item.Difference);
                    }
                    catch (Exception)
                    {
                    }
                }
                result.Datas.Add(item);
            }
            // Count is the number of rows on this page, not the total number of matching rows.
            result.Count = result.Datas.Count;

            return result;
        }

        /// <summary>
        /// 清空时间轴
        /// </summary>
        /// <returns></returns>
        public static int LogTimeAxisInfoDeleteAll()
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            updateSql.Append("DELETE FROM LogTimeAxisInfo ");
            // Clears every timeline entry locally only; NoteSyncGet calls this when the server
            // asks for all timelines to be cleared.
            result = GlobalInfo.UserDB.Execute(updateSql.ToString());
            return result;
        }

        /// <summary>
        /// 根据主键删除
        /// </summary>
        /// <param name="tId"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult LogTimeAxisInfoDeleteByTId(string tId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            updateSql.Append("DELETE FROM LogTimeAxisInfo ");
            updateSql.Append("WHERE TId = @TId ;");
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    TId = tId
                });
            }
            else
            {
                // delType 2 marks a timeline entry. NoteSyncGet uses the same codes, 2 for
                // timeline and 1 for completion logs, when the server reports deletions.
                var api = APIServices.NoteService.NoteLogDel(new APIServices.ApiModel.Note.NoteLogDelPost()
                {
                    delType = 2,
                    indexId = tId
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, api.msg);
                }

                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    TId = tId
                });
                //强制拉取一次同步
                NoteSyncGet();
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }
        #endregion

        #region 完成服务

        /// <summary>
        /// 获取完成日志最后一个ID
        /// </summary>
        /// <returns></returns>
        public static string LogCompletedLastId()
        {
            string result = "";
            // Same lookup as LogTimeAxisLastId, for the completion log.
            LogCompletedInfo info = GlobalInfo.UserDB.QueryOne<LogCompletedInfo>("SELECT * FROM LogCompletedInfo  Order BY Id DESC limit 0,1 ");
            if (info != null)
            {
                result = info.TId;
            }
            return result;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="apiData"></param>
        /// <returns></returns>
        public static ServiceResult LogCompletedInfoSaveByApiData(APIServices.ApiModel.Note.LogCompletedInfo apiData)
        {
            try
            {
                // Same idempotent insert by TId as the timeline log.
                bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM LogCompletedInfo WHERE TId = @TId", new
                {
                    TId = apiData.tId
                }) > 0;
                if (isExists)
                    return ServiceResult.Success("操作成功");
                StringBuilder updateSql = new StringBuilder();
                updateSql.Append("INSERT INTO LogCompletedInfo ");
                updateSql.Append("(TId,CId,TerminalId,Terminal,ClassId,ClassName,Content,CompletedTime,FontColor)");
                updateSql.Append("VALUES ");
                updateSql.Append("(@TId,@CId,@TerminalId,@Terminal,@ClassId,@ClassName,@Content,@CompletedTime,@FontColor); ");
                LogCompletedInfo saveInfo = new LogCompletedInfo();
                saveInfo.TId = apiData.tId;
                saveInfo.CId = apiData.cId;
                saveInfo.TerminalId = apiData.terminalId;
                saveInfo.Terminal = apiData.terminal;
                saveInfo.ClassId = apiData.classId;
                saveInfo.ClassName = apiData.className;
                saveInfo.Content = apiData.content;
                saveInfo.CompletedTime = apiData.completedTime;
                saveInfo.FontColor = apiData.fontColor;
                int result = GlobalInfo.UserDB.Execute(updateSql.ToString(), saveInfo);
                if (result > 0)
                {
                    return ServiceResult.Success("操作成功");
                }

                return ServiceResult.Failed((int)SystemDataCode.Login, "数据写入失败");
            }
            catch (Exception ex)
            {
                LogHelp.Error("LogCompletedInfoSaveByApiData", ex.ToString());
                return ServiceResult.Failed((int)SystemDataCode.Login, ex.Message);
            }
        }

        /// <summary>
        /// 获取完成日志列表
        /// </summary>
        /// <param name="classIds"></param>
        /// <param name="sortType">1倒叙 0正序</param>
        /// <param name="key"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static LogCompletedResult LogCompletedInfoGet(string classIds = "", int sortType = (int)NoteActionSortType.Desc, string key = "", int page = 1, int pageSize = 50)
        {
            LogCompletedResult result = new LogCompletedResult()
            {
                Count = 0,
                Datas = new List<LogCompletedInfo>()
            };

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT * FROM LogCompletedInfo WHERE 1=1 ");
            if (!ExtConvert.IsEmpty(classIds))
            {
                sql.Append(" AND ClassId=@ClassId ");
            }
            if (!ExtConvert.IsEmpty(key))
            {
                sql.Append(" AND Content  like @Key");
            }
            // Only the Asc and Desc values add an ORDER BY; any other sortType leaves the order to
            // the database.
            if (sortType == (int)NoteActionSortType.Asc)
            {
                sql.Append("  ORDER BY Id ASC  ");
            }
            if (sortType == (int)NoteActionSortType.Desc)
            {
                sql.Append("  ORDER BY Id DESC  ");
            }
            // Offset paging as in LogTimeAxisInfoGet: Limit is (page-1)*pageSize.
            sql.Append(" limit @Limit,@PageSize ");

            var listData = GlobalInfo.UserDB.QueryList<LogCompletedInfo>(sql
                .ToString(), new
                {
                    ClassId = classIds,
                    Key = "%" + key + "%",
                    Limit = (page - 1) * pageSize,
                    PageSize = pageSize
                });
            if (listData == null)
                return result;
            foreach (var item in listData)
            {
                result.Datas.Add(item);
            }
            result.Count = result.Datas.Count;

            return result;
        }

        /// <summary>
        /// 清空完成日志
        /// </summary>
        /// <returns></returns>
        public static int LogCompletedInfoDeleteAll()
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            updateSql.Append("DELETE FROM LogCompletedInfo ");
            result = GlobalInfo.UserDB.Execute(updateSql.ToString());
            return result;
        }

        /// <summary>
        /// 根据主键删除
        /// </summary>
        /// <param name="tId"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult LogCompletedInfoDeleteByTId(string tId, bool isSaveServer = false)
        {
            int result = 0;
            StringBuilder updateSql = new StringBuilder();
            updateSql.Append("DELETE FROM LogCompletedInfo ");
            updateSql.Append("WHERE TId = @TId ;");
            if (!isSaveServer)
            {
                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    TId = tId
                });
            }
            else
            {
                // delType 1 marks a completion log entry.
                var api = APIServices.NoteService.NoteLogDel(new APIServices.ApiModel.Note.NoteLogDelPost()
                {
                    delType = 1,
                    indexId = tId
                });
                if (api.code != (int)SystemDataCode.Success)
                {
                    return ServiceResult.Failed((int)SystemDataCode.Failed, api.msg);
                }

                result = GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                {
                    TId = tId
                });
                //强制拉取一次同步
                NoteSyncGet();
            }

            if (result > 0)
            {
                return ServiceResult.Success("操作成功");
            }

            return ServiceResult.Failed((int)SystemDataCode.Failed, "操作失败");
        }

        #endregion

        #region 记事本同步服务
        /// <summary>
        /// 记事同步服务-Post
        /// </summary>
        /// <param name="post"></param>
        /// <returns></returns>
        public static ApiResult<APIServices.ApiModel.Note.NoteSyncPostResult> NoteSyncPost(NoteSyncPost post)
        {
            // The stored user version goes with every post and is compared with the version the
            // server returns.
            string version = UserService.UserVersionNumGet();
            APIServices.ApiModel.Note.NoteSyncPost pPost = new APIServices.ApiModel.Note.NoteSyncPost()
            {
                version = version
            };
            // A null batch still posts, carrying only the local notes flagged unsynced or in
            // error.
            if (post == null)
            {
                post = new NoteSyncPost();
            }

            // Tells the main view through MVVM Light's Messenger, on the UI thread, that a manual
            // sync is running; both return paths below send NoSync to end it.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send((int)SyncNoteStatus.Manual, VMMessageToken.Main_ButtonSyncStatus); });

            #region 处理请求数据
            if (post.Classes != null && post.Classes.Count > 0)
            {
                pPost.classes = new List<APIServices.ApiModel.Note.NoteSyncClassPost>();
                foreach (var item in post.Classes)
                {
                    var pPostC = new APIServices.ApiModel.Note.NoteSyncClassPost()
                    {
                        actionType = item.actionType,
                    };
                    if (item.ClassInfo != null)
                    {
                        pPostC.classId = item.ClassInfo.ClassId;
                        pPostC.name = item.ClassInfo.Name;
                        pPostC.backColor = item.ClassInfo.BackColor;
                        pPostC.sort = item.ClassInfo.Sort;
                        // clientId mirrors the local ClassId so callers can find this category's
                        // result in syncClassResult.
                        pPostC.clientId = item.ClassInfo.ClassId;
                    }
                    pPost.classes.Add(pPostC);
                }
            }
            if (post.Contents != null && post.Contents.Count > 0)
            {
                pPost.contents = new List<APIServices.ApiModel.Note.NoteSyncContentPost>();
                foreach (var item in post.Contents)
                {
                    var pPostC = new APIServices.ApiModel.Note.NoteSyncContentPost()
                    {
                        actionType = item.actionType,
                    };
                    // Content entries without a ContentInfo are left out entirely, unlike category
                    // entries, which are sent with only their actionType.
                    if (item.ContentInfo != null)
                    {
                        // cId and clientId both carry the local CId, which may still be a
                        // temporary client id; the server's results pair its own cId with this
                        // clientId.
                        pPostC.clientId = item.ContentInfo.CId;
                        pPostC.cId = item.ContentInfo.CId;
                        pPostC.clientClassId = item.ContentInfo.ClassId;
                        pPostC.classId = item.ContentInfo.ClassId;
                        pPostC.content = item.ContentInfo.Content;
                        pPostC.nextId = item.ContentInfo.NextId;
                        pPostC.fontColor = item.ContentInfo.FontColor;
                        // The default colour is sent as an empty string.
                        if (item.ContentInfo.FontColor == GlobalInfo.NoteFontColor)
                        {
                            pPostC.fontColor = "";
                        }
                        if (item.ContentInfo.RemindSetting != null)
                        {
                            // Reminder dates are sent as strings, and a null nullable date becomes
                            // an empty string through ToString. The batch item's remindActionType
                            // becomes the reminder's own actionType.
                            pPostC.remindSetting = new APIServices.ApiModel.Note.NoteSyncContentRemindPost();
                            pPostC.remindSetting.actionType = item.remindActionType;
                            pPostC.remindSetting.remindDateType = item.ContentInfo.RemindSetting.RemindDateType;
                            pPostC.remindSetting.remindDateTime = item.ContentInfo.RemindSetting.RemindDateTime.ToString();
                            pPostC.remindSetting.remindRealDateTime = item.ContentInfo.RemindSetting.RemindRealDateTime.ToString();
                            pPostC.remindSetting.remindCycleType = item.ContentInfo.RemindSetting.RemindCycleType;
                            pPostC.remindSetting.remindCycleInterval = item.ContentInfo.RemindSetting.RemindCycleInterval;
                            pPostC.remindSetting.remindCycleSpecific = item.ContentInfo.RemindSetting.RemindCycleSpecific;
                            pPostC.remindSetting.remindEndTime = item.ContentInfo.RemindSetting.RemindEndTime.ToString();
                            pPostC.remindSetting.remindRType = item.ContentInfo.RemindSetting.RemindRType;
                            pPostC.remindSetting.remindDelayTime = item.ContentInfo.RemindSetting.RemindDelayTime.ToString();
                            pPostC.remindSetting.connectWifiIds = item.ContentInfo.RemindSetting.ConnectWifiIds;
                            pPostC.remindSetting.connectWifiType = item.ContentInfo.RemindSetting.ConnectWifiType;
                            pPostC.remindSetting.remindWifiStatus = item.ContentInfo.RemindSetting.RemindWifiStatus;
                            pPostC.remindSetting.remindWifiDateTime = item.ContentInfo.RemindSetting.RemindWifiDateTime.ToString();
                        }
                        if (item.CompletedList != null && item.CompletedList.Count > 0)
                        {
                            // Completion log entries are copied one to one into the request.
                            pPostC.completedList = new List<APIServices.ApiModel.Note.NoteSyncContentCompletedPost>();
                            foreach (var comItem in item.CompletedList)
                            {
                                pPostC.completedList.Add(new APIServices.ApiModel.Note.NoteSyncContentCompletedPost()
                                {
                                    completedTime = comItem.CompletedTime,
                                    content = comItem.Content,
                                    remindTime = comItem.RemindTime
                                });
                            }
                        }

                        pPost.contents.Add(pPostC);
                    }
                }
            }

            #endregion

            #region API,保存运行本地数据
            //请求API服务
            IList<ContentInfo> localErrDatas = GlobalInfo.UserDB.QueryList<ContentInfo>("SELECT * FROM NoteContentInfo WHERE IsSync = 0 OR IsError = 1");
            //有本地同步数据添加的逻辑
            if (localErrDatas != null && localErrDatas.Count > 0)
            {
                // Every local note with IsSync 0 or IsError 1 is posted again: as an add when its
                // CId still contains "clientid", as an edit otherwise. These entries carry only
                // the note fields, without reminder or completion data.
                foreach (ContentInfo item in localErrDatas)
                {
                    int biz = item.CId.ToLower().Contains("clientid") ? (int)NoteSyncActionType.Add : (int)NoteSyncActionType.Edit;
                    if (pPost.contents == null)
                    {
                        pPost.contents = new List<APIServices.ApiModel.Note.NoteSyncContentPost>();
                    }
                    pPost.contents.Add(new APIServices.ApiModel.Note.NoteSyncContentPost()
                    {
                        actionType = biz,
                        cId = item.CId,
                        clientId = item.CId,
                        clientClassId = item.ClassId,
                        classId = item.ClassId,
                        content = item.Content,
                        nextId = item.NextId,
                        fontColor = item.FontColor == GlobalInfo.NoteFontColor ? "" : item.FontColor
                    });
                }
            }
            var api = APIServices.NoteService.SyncPost(pPost);
            // A failed post returns the API result as is, without touching the version or any
            // local ids.
            if (api.code != (int)SystemDataCode.Success)
            {
                // On a failed post, pull from the server before returning so local data catches up
                // with whatever the server holds, and return the sync button to idle.
                NoteSyncGet();
                DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send((int)SyncNoteStatus.NoSync, VMMessageToken.Main_ButtonSyncStatus); });
                return api;
            }
            // If the server version is exactly one above the local one, this post was the only
            // change, and the new version is stored. Any other gap means other changes exist, so
            // NoteSyncGet pulls them and stores the version itself. For example, local 7 with a
            // returned 8 just stores 8, while a returned 10 triggers a pull.
            if ((ExtConvert.ToInt(api.data.version) - ExtConvert.ToInt(version)) == 1)
            {
                UserService.UserVersionNumSet(api.data.version);
            }
            else
            {
                NoteSyncGet();
            }

            //更新本地记事CId,ClassId
            foreach (var updateItem in api.data.syncContentResult)
            {
                // For each saved note, server ids replace client ids: the note row gets the server
                // CId and ClassId and is marked synced, every row that pointed at the client id is
                // repointed, and the reminder row moves to the new ids. A result that was not
                // saved leaves the local row flagged for the next post.
                if (updateItem.isSave)
                {
                    var updateSql = new StringBuilder();
                    updateSql.Append("UPDATE NoteContentInfo SET ");
                    updateSql.Append("       CId = @CId,");
                    updateSql.Append("       ClassId = @ClassId,");
                    updateSql.Append("       IsSync = 1,");
                    updateSql.Append("       IsError = 0 ");
                    updateSql.Append(" WHERE CId = @ClientId ; ");
                    updateSql.Append("UPDATE NoteContentInfo SET ");
                    updateSql.Append("       NextId = @CId ");
                    updateSql.Append(" WHERE NextId = @ClientId ; ");
                    updateSql.Append("UPDATE NoteContentRemindInfo SET ");
                    updateSql.Append("       CId = @CId,");
                    updateSql.Append("       ClassId = @ClassId ");
                    updateSql.Append(" WHERE CId = @ClientId ; ");
                    GlobalInfo.UserDB.Execute(updateSql.ToString(), new
                    {
                        CId = updateItem.cId,
                        ClassId = updateItem.classId,
                        ClientId = updateItem.clientId
                    });
                }
            }

            // Returns the sync button to idle, as the early return above does.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send((int)SyncNoteStatus.NoSync, VMMessageToken.Main_ButtonSyncStatus); });

            return api;
            #endregion

        }

        /// <summary>
        /// 记事同步服务-Get
        /// </summary>
        /// <returns></returns>
        public static ApiResult<APIServices.ApiModel.Note.NoteSyncGetResult> NoteSyncGet()
        {
            // Asks for every change newer than the stored version. On failure it returns at once
            // and the version stays, so the next call asks for the same changes again.
            string version = UserService.UserVersionNumGet();
            ApiResult<APIServices.ApiModel.Note.NoteSyncGetResult> api = APIServices.NoteService.SyncGet(version);
            if (api.code != (int)SystemDataCode.Success)
            {
                return api;
            }
            else
            {
                if (api.data.syncClassResult.count > 0)
                {
                    #region 类型同步
                    // Categories are applied locally: action 3 deletes the category with its notes
                    // and reminders, and anything else upserts it with the fields from detail.
                    foreach (var item in api.data.syncClassResult.datas)
                    {
                        ClassInfo info = new ClassInfo();
                        info.ClassId = item.classId;
                        if (item.detail != null)
                        {
                            info.Name = item.detail.name;
                            info.Sort = item.detail.sort;
                            info.BackColor = item.detail.backColor;
                        }
                        if (item.actionType == 3)
                        {
                            ClassInfoDelete(item.classId, false);
                        }
                        else
                        {
                            ClassInfoSave(info, false);
                        }

                    }
                    #endregion
                }
                if (api.data.syncContentResult.count > 0)
                {
                    #region 内容同步

                    //1:添加/2:编辑/3:删除
                    List<APIServices.ApiModel.Note.NoteSyncContentGetResultInfo> pList = new List<APIServices.ApiModel.Note.NoteSyncContentGetResultInfo>();
                    // Changes are replayed as adds, then deletes, then edits. Adds go in ascending
                    // Sort because each insert shifts the rows at or above its Sort: inserting
                    // Sort 1 and then 2 keeps both in place, while 2 and then 1 would push the
                    // first one to 3.
                    foreach (var item in api.data.syncContentResult.datas.Where(c => c.actionType == 1).OrderBy(c => c.detail.sort))
                    {
                        pList.Add(item);
                    }
                    // Delete entries may arrive without a detail, so their sort key is read with
                    // ?. .
                    foreach (var item in api.data.syncContentResult.datas.Where(c => c.actionType == 3).OrderBy(c => c.detail?.sort))
                    {
                        pList.Add(item);
                    }
                    foreach (var item in api.data.syncContentResult.datas.Where(c => c.actionType == 2).OrderBy(c => c.detail.sort))
                    {
                        pList.Add(item);
                    }

                    foreach (var item in pList)
                    {
                        // Without a detail the note stays empty; a delete needs only item.cId.
                        ContentInfo info = new ContentInfo();
                        if (item.detail != null)
                        {
                            info = new ContentInfo()
                            {
                                CId = item.cId,
                                IsSync = true,
                                IsError = false,
                            };
                            info.ClassId = item.detail.classId;
                            info.Content = item.detail.content;
                            info.IsRemind = item.detail.isRemind;
                            info.LineFeed = item.detail.lineFeed;
                            info.NextId = item.detail.nextId;
                            info.IsCompleted = item.detail.isCompleted;
                            info.FontColor = item.detail.fontColor;
                            info.Sort = item.detail.sort;
                        }
                        if (item.actionType == 3)
                        {
                            // Deletes and saves go through the local-only paths, so nothing is
                            // posted back to the server while its own changes are applied.
                            ContentInfoDelete(item.cId, false);
                        }
                        else
                        {
                            ContentInfoSaveBySync(info);

                            //处理记事提醒
                            if (item.detail.remindSetting != null)
                            {
                                // A reminder in the detail replaces the local one, with each date
                                // string converted by ExtConvert.ToDateOrNull; a detail without a
                                // reminder removes any local reminder.
                                ContentRemindInfo remindInfo = new ContentRemindInfo()
                                {
                                    CId = item.cId,
                                    ClassId = item.detail.classId
                                };
                                remindInfo.RemindDateType = item.detail.remindSetting.remindDateType;
                                remindInfo.RemindDateTime = ExtConvert.ToDateOrNull(item.detail.remindSetting.remindDateTime);
                                remindInfo.RemindRealDateTime = ExtConvert.ToDateOrNull(item.detail.remindSetting.remindRealDateTime);
                                remindInfo.RemindCycleType = item.detail.remindSetting.remindCycleType;
                                remindInfo.RemindCycleInterval = item.detail.remindSetting.remindCycleInterval;
                                remindInfo.RemindCycleSpecific = item.detail.remindSetting.remindCycleSpecific;
                                remindInfo.RemindEndTime = ExtConvert.ToDateOrNull(item.detail.remindSetting.remindEndTime);
                                remindInfo.ConnectWifiIds = item.detail.remindSetting.connectWifiIds;
                                remindInfo.ConnectWifiType = item.detail.remindSetting.connectWifiType;
                                remindInfo.RemindRType = item.detail.remindSetting.remindRType;
                                remindInfo.RemindWifiStatus = item.detail.remindSetting.remindWifiStatus;
                                remindInfo.RemindWifiDateTime = ExtConvert.ToDateOrNull(item.detail.remindSetting.remindWifiDateTime);
                                remindInfo.RemindDelayTime = ExtConvert.ToDateOrNull(item.detail.remindSetting.remindDelayTime);

                                ContentInfoRemindSave(remindInfo, false);
                            }
                            else
                            {
                                ContentInfoRemindDelete(item.cId, false);
                            }
                        }
                        // A completed note keeps no reminder, including one just saved above.
                        if (item.detail.isCompleted == 1)
                        {
                            //完成任务后如果还有，移除掉
                            ContentInfoRemindDelete(item.cId, false);
                        }
                    }

                    #endregion
                }
                // Changed user info and settings are converted from their API models and saved
                // through UserService.
                if (api.data.syncUserInfoResult.isChange)
                {
                    #region 用户同步
                    var userInfoApi = api.data.syncUserInfoResult.detail;
                    var userInfo = UserService.ApiModelToUserInfo(userInfoApi);
                    UserService.UserInfoSave(userInfo);
                    #endregion
                }
                if (api.data.syncUserSetResult.isChange)
                {
                    #region 设置同步
                    var userSetApi = api.data.syncUserSetResult.detail;
                    UserService.SysSetInfoSave(UserService.ApiModelToSysSetInfo(userSetApi));
                    #endregion
                }

                // A clear-all flag empties both the timeline and the completion logs locally.
                if (api.data.syncClearDataResult.isClearAllTimeAxis)
                {
                    LogTimeAxisInfoDeleteAll();
                    LogCompletedInfoDeleteAll();
                }
                // A snapshot date in the response empties every local note table.
                if (api.data.SnapshotRestoreResult != null && !ExtConvert.IsEmpty(api.data.SnapshotRestoreResult.snapshotDate))
                {
                    NoteLocalDataDeleteAll();
                }
                if (api.data.syncContentLogDelResult != null && api.data.syncContentLogDelResult.count > 0 && api.data.syncContentLogDelResult.datas != null)
                {
                    foreach (APIServices.ApiModel.Note.NoteContentLogDelGetResultInfo item in api.data.syncContentLogDelResult.datas)
                    {
                        // delType 1 deletes a completion log entry and delType 2 a timeline entry,
                        // both locally only.
                        if (item.delType == 1)
                        {
                            //完成日志
                            LogCompletedInfoDeleteByTId(item.indexId);
                        }
                        else if (item.delType == 2)
                        {
                            //时间轴日志
                            LogTimeAxisInfoDeleteByTId(item.indexId);
                        }
                    }
                }
                // The server's version and the sync date are stored only after every change above
                // has been applied.
                UserService.UserVersionNumSet(api.data.version);
                UserService.LastSyncDateUpdate();
                return api;
            }
        }

        #endregion
    }
}
