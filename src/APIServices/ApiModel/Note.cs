using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// 记事相关
    /// </summary>
    public class Note
    {
        #region "分类"
        /// <summary>
        /// 分类参数Json对象
        /// </summary>
        public class ClassInfo
        {
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 分类名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 分类颜色
            /// </summary>
            public string backColor { get; set; }
            /// <summary>
            /// 排序
            /// </summary>
            public int sort { get; set; }
        }

        /// <summary>
        /// 清除分类下记事参数Json对象
        /// </summary>
        public class ClassClearPost
        {
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
        }
        #endregion

        #region "提醒"
        /// <summary>
        /// 提醒参数Json对象
        /// </summary>
        public class ContentRemindInfo
        {
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 提醒方式：1：日期
            /// </summary>
            public int remindDateType { get; set; }
            /// <summary>
            /// 提醒时间
            /// </summary>
            public string remindDateTime { get; set; }
            /// <summary>
            /// 真实的提醒时间（循环提醒）
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 循环时间类型：0：不是循环记事项 1：每天（←） 2：隔几天（←或者↓） 3：每星期几（←）4：每几小时（←或者↓） 5：每几分钟（←或者↓）
            /// </summary>
            public int remindCycleType { get; set; }
            /// <summary>
            /// 用“_”分割同类型的提醒间隔。每天：记录循环时间点；隔几天：记录天数；每星期几：记录星期几；每几小时：记录哪个小时；每几分钟：记录哪个分钟。
            /// </summary>
            public int remindCycleInterval { get; set; }
            /// <summary>
            /// 循环提醒的具体时间“|”隔开
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 连接wifi提醒条件
            /// </summary>
            public string connectWifiIds { get; set; }
            /// <summary>
            /// wifi设置：0：不是wifi提醒1：连接wifi成功提醒2：断开wifi提醒
            /// </summary>
            public int connectWifiType { get; set; }
            /// <summary>
            /// 是否需要再次提醒（延迟提醒）
            /// </summary>
            public int remindRType { get; set; }
            /// <summary>
            /// wifi提醒状态（0：此条数据非wifi提醒1：已经连接过指定wifi提醒过2：没有连接过指定wifi）
            /// </summary>
            public int remindWifiStatus { get; set; }
            /// <summary>
            /// 连接wifi提醒时间戳
            /// </summary>
            public string remindWifiDateTime { get; set; }
            /// <summary>
            /// 延迟提醒时间（几分钟提醒一次）
            /// </summary>
            public string remindDelayTime { get; set; }
        }
        #endregion

        #region "记录"
        /// <summary>
        /// 记录轴参数Json对象
        /// </summary>
        public class LogTimeAxisInfo
        {
            /// <summary>
            /// 时间轴ID
            /// </summary>
            public string tId { get; set; }
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 终端ID(1：电脑 2：手机 3：ipad)
            /// </summary>
            public int terminalId { get; set; }
            /// <summary>
            /// 终端名称
            /// </summary>
            public string terminal { get; set; }
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 分类名称
            /// </summary>
            public string className { get; set; }
            /// <summary>
            /// 操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 内容差异
            /// </summary>
            public ContentDifferenceInfo difference { get; set; }
            /// <summary>
            /// 创建时间
            /// </summary>
            public string createTime { get; set; }
        }

        /// <summary>
        /// 记录轴列表对象
        /// </summary>
        public class LogTimeAxisResult
        {
            /// <summary>
            /// 总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 数据
            /// </summary>
            public List<LogTimeAxisInfo> datas { get; set; }
        }
        /// <summary>
        /// 内容差异对象
        /// </summary>
        public class ContentDifferenceInfo
        {
            /// <summary>
            /// 旧内容
            /// </summary>
            public string oldContent { get; set; }
            /// <summary>
            /// 新内容长度
            /// </summary>
            public int newContentLength { get; set; }
            /// <summary>
            /// 内容差异列表
            /// </summary>
            public List<ContentDifferenceItem> diffItems { get; set; }
        }
        /// <summary>
        /// 内容差异项
        /// </summary>
        public class ContentDifferenceItem
        {
            /// <summary>
            /// 差异开始位置
            /// </summary>
            public int diffStartIndex { get; set; }
            /// <summary>
            /// 差异内容长度
            /// </summary>
            public int diffLength { get; set; }
            /// <summary>
            /// 差异类型
            /// </summary>
            public int diffType { get; set; }
        }

        /// <summary>
        /// 完成记录参数Json对象
        /// </summary>
        public class LogCompletedInfo
        {
            /// <summary>
            /// 时间轴ID
            /// </summary>
            public string tId { get; set; }
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 终端ID(1：电脑 2：手机 3：ipad)
            /// </summary>
            public int terminalId { get; set; }
            /// <summary>
            /// 终端名称
            /// </summary>
            public string terminal { get; set; }
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 分类名称
            /// </summary>
            public string className { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 完成时间
            /// </summary>
            public string completedTime { get; set; }
            /// <summary>
            /// 字体颜色
            /// </summary>
            public string fontColor { get; set; }
        }

        /// <summary>
        /// 完成记录列表对象
        /// </summary>
        public class LogCompletedResult
        {
            /// <summary>
            /// 总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 数据
            /// </summary>
            public List<LogCompletedInfo> datas { get; set; }
        }
        #endregion

        #region "同步"
        /// <summary>
        /// 增量同步回传参数Json对象
        /// </summary>
        public class NoteSyncPost
        {
            /// <summary>
            /// 服务器的版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 分类同步
            /// </summary>
            public List<NoteSyncClassPost> classes { get; set; }
            /// <summary>
            /// 内容同步
            /// </summary>
            public List<NoteSyncContentPost> contents { get; set; }
        }
        /// <summary>
        /// 增量同步回传Result对象
        /// </summary>
        public class NoteSyncPostResult
        {
            /// <summary>
            /// 服务器的版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 是否同步成功
            /// </summary>
            public bool result { get; set; }
            /// <summary>
            ///  分类同步结果
            /// </summary>
            public List<NoteSyncClassPostResultInfo> syncClassResult { get; set; }
            /// <summary>
            ///  内容同步结果
            /// </summary>
            public List<NoteSyncContentPostResultInfo> syncContentResult { get; set; }
        }

        /// <summary>
        /// 分类同步参数Json对象
        /// </summary>
        public class NoteSyncClassPost
        {
            /// <summary>
            /// 动作类型：1增，2改，3删
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 客户端唯一码
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 分类名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 分类颜色
            /// </summary>
            public string backColor { get; set; }
            /// <summary>
            /// 排序
            /// </summary>
            public int? sort { get; set; }
        }
        /// <summary>
        /// 分类同步回传Result数据对象
        /// </summary>
        public class NoteSyncClassPostResultInfo
        {
            /// <summary>
            ///  分类ID
            /// </summary>
            public string classId { get; set; }

            /// <summary>
            /// 客户端唯一码
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            /// 是否保存成功
            /// </summary>
            public bool isSave { get; set; }
            /// <summary>
            /// 描述
            /// </summary>
            public string msg { get; set; }
        }

        /// <summary>
        /// 内容同步参数Json对象
        /// </summary>
        public class NoteSyncContentPost
        {
            /// <summary>
            /// 动作类型：1增，2改，3删
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 客户端唯一码
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 客户端分类ID
            /// </summary>
            public string clientClassId { get; set; }
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 记事内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 下个内容的ID
            /// </summary>
            public string nextId { get; set; }
            /// <summary>
            /// 是否换行：0不换行，1换行
            /// </summary>
            public int? lineFeed { get; set; }
            /// <summary>
            /// 字体颜色
            /// </summary>
            public string fontColor { get; set; }
            /// <summary>
            /// 提醒设置
            /// </summary>
            public NoteSyncContentRemindPost remindSetting { get; set; }
            /// <summary>
            /// 完成记录
            /// </summary>
            public List<NoteSyncContentCompletedPost> completedList { get; set; }
        }
        /// <summary>
        /// 内容同步回传Result数据对象
        /// </summary>
        public class NoteSyncContentPostResultInfo
        {
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 客户端唯一码
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            ///  分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 是否保存成功
            /// </summary>
            public bool isSave { get; set; }
            /// <summary>
            /// 描述
            /// </summary>
            public string msg { get; set; }
        }

        /// <summary>
        /// 内容：提醒设置参数Json对象
        /// </summary>
        public class NoteSyncContentRemindPost
        {
            /// <summary>
            /// 动作类型：1增，2改，3删
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 提醒方式：1：日期
            /// </summary>
            public int? remindDateType { get; set; }
            /// <summary>
            /// 提醒时间
            /// </summary>
            public string remindDateTime { get; set; }
            /// <summary>
            /// 真实的提醒时间（循环提醒）
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 循环时间类型：0：不是循环记事项 1：每天（←） 2：隔几天（←或者↓） 3：每星期几（←）4：每几小时（←或者↓） 5：每几分钟（←或者↓）
            /// </summary>
            public int? remindCycleType { get; set; }
            /// <summary>
            /// 用“_”分割同类型的提醒间隔。每天：记录循环时间点；隔几天：记录天数；每星期几：记录星期几；每几小时：记录哪个小时；每几分钟：记录哪个分钟。
            /// </summary>
            public int? remindCycleInterval { get; set; }
            /// <summary>
            /// 循环提醒的具体时间“|”隔开
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 连接wifi提醒条件
            /// </summary>
            public string connectWifiIds { get; set; }
            /// <summary>
            /// wifi设置：0：不是wifi提醒1：连接wifi成功提醒2：断开wifi提醒
            /// </summary>
            public int? connectWifiType { get; set; }
            /// <summary>
            /// 是否需要再次提醒（延迟提醒）
            /// </summary>
            public int? remindRType { get; set; }
            /// <summary>
            /// wifi提醒状态（0：此条数据非wifi提醒1：已经连接过指定wifi提醒过2：没有连接过指定wifi）
            /// </summary>
            public int? remindWifiStatus { get; set; }
            /// <summary>
            /// 连接wifi提醒时间戳
            /// </summary>
            public string remindWifiDateTime { get; set; }
            /// <summary>
            /// 延迟提醒时间（几分钟提醒一次）
            /// </summary>
            public string remindDelayTime { get; set; }
        }

        /// <summary>
        /// 内容：完成记录参数Json对象
        /// </summary>
        public class NoteSyncContentCompletedPost
        {
            /// <summary>
            /// 完成记录
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 完成时间
            /// </summary>
            public string completedTime { get; set; }
            /// <summary>
            /// 提醒时间
            /// </summary>
            public string remindTime { get; set; }
        }

        /// <summary>
        /// 增量同步拉取Result对象
        /// </summary>
        public class NoteSyncGetResult
        {
            /// <summary>
            /// 服务器的版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 分类同步
            /// </summary>
            public NoteSyncClassGetResult syncClassResult { get; set; }
            /// <summary>
            /// 内容同步
            /// </summary>
            public NoteSyncContentGetResult syncContentResult { get; set; }
            /// <summary>
            /// 用户信息同步
            /// </summary>
            public User.UserSyncInfoGetResult syncUserInfoResult { get; set; }
            /// <summary>
            /// 用户设置同步
            /// </summary>
            public User.UserSyncConfigGetResult syncUserSetResult { get; set; }
            /// <summary>
            /// 清空数据同步
            /// </summary>
            public NoteSyncClearDataGetResult syncClearDataResult { get; set; }
            /// <summary>
            /// 快照恢复同步
            /// </summary>
            public NoteSyncSnapshotRestoreGetResult SnapshotRestoreResult { get; set; }
            /// <summary>
            /// 常用wifi信息同步
            /// </summary>
            public User.UserSyncWifiGetResult syncUserWifiResult { get; set; }
            /// <summary>
            /// 记事日志删除数据
            /// </summary>
            public NoteLogDelGetResult syncContentLogDelResult { get; set; }
            /// <summary>
            /// 同步团队
            /// </summary>
            public User.UserSyncTeamGetResult syncUserTeamResult { get; set; }
        }
        /// <summary>
        /// 分类同步拉取Result对象
        /// </summary>
        public class NoteSyncClassGetResult
        {
            /// <summary>
            ///    总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public List<NoteSyncClassGetResultInfo> datas { get; set; }
        }
        /// <summary>
        /// 分类同步拉取Result数据对象
        /// </summary>
        public class NoteSyncClassGetResultInfo
        {
            /// <summary>
            ///  分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            ///  动作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 终端ID
            /// </summary>
            public int terminalId { get; set; }
            /// <summary>
            /// 版本变更时间
            /// </summary>
            public string versionChangeTime { get; set; }
            /// <summary>
            /// 详细
            /// </summary>
            public NoteSyncClassGetResultInfoDetail detail { get; set; }
        }
        /// <summary>
        /// 分类同步拉取Result数据对象详细
        /// </summary>
        public class NoteSyncClassGetResultInfoDetail
        {
            /// <summary>
            ///  分类名
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 分类颜色
            /// </summary>
            public string backColor { get; set; }
            /// <summary>
            /// 排序
            /// </summary>
            public int sort { get; set; }
        }

        /// <summary>
        /// 内容同步拉取Result对象
        /// </summary>
        public class NoteSyncContentGetResult
        {
            /// <summary>
            ///    总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public List<NoteSyncContentGetResultInfo> datas { get; set; }
        }
        /// <summary>
        /// 内容同步拉取Result数据对象
        /// </summary>
        public class NoteSyncContentGetResultInfo
        {
            /// <summary>
            ///  内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 动作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 终端ID
            /// </summary>
            public int terminalId { get; set; }
            /// <summary>
            /// 版本变更时间
            /// </summary>
            public string versionChangeTime { get; set; }
            /// <summary>
            /// 详细
            /// </summary>
            public NoteSyncContentGetResultInfoDetail detail { get; set; }
        }
        /// <summary>
        /// 内容同步拉取Result数据对象详细
        /// </summary>
        public class NoteSyncContentGetResultInfoDetail
        {
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 记事内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 是否提醒
            /// </summary>
            public bool isRemind { get; set; }
            /// <summary>
            /// 是否换行
            /// </summary>
            public int lineFeed { get; set; }
            /// <summary>
            /// 下个内容的ID
            /// </summary>
            public string nextId { get; set; }
            /// <summary>
            /// 排序
            /// </summary>
            public int sort { get; set; }
            /// <summary>
            /// 是否完成过记录
            /// </summary>
            public int isCompleted { get; set; }
            /// <summary>
            /// 字体颜色
            /// </summary>
            public string fontColor { get; set; }
            /// <summary>
            /// 提醒设置
            /// </summary>
            public Note.ContentRemindInfo remindSetting { get; set; }
        }

        /// <summary>
        /// 清空数据同步拉取Result对象
        /// </summary>
        public class NoteSyncClearDataGetResult
        {
            /// <summary>
            /// 是否清除记事和清除图
            /// </summary>
            public bool isClearAllNote { get; set; }
            /// <summary>
            /// 是否仅清除时间轴数据
            /// </summary>
            public bool isClearAllTimeAxis { get; set; }
            /// <summary>
            /// 是否清除分类下的记事
            /// </summary>
            public bool isClearContentByClass { get; set; }
            /// <summary>
            /// 需要清除记事的分类ID列表（JSON）
            /// </summary>
            public string classIds { get; set; }
        }
        /// <summary>
        /// 清除分类下记事的分类对象
        /// </summary>
        public class NoteSyncClearContentByClassProperty
        {
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
        }

        /// <summary>
        /// 快照恢复同步拉取Result对象
        /// </summary>
        public class NoteSyncSnapshotRestoreGetResult
        {
            /// <summary>
            /// 快照日期
            /// </summary>
            public string snapshotDate { get; set; }
        }

        /// <summary>
        /// 记事日志删除数据同步拉取Result对象
        /// </summary>
        public class NoteLogDelGetResult
        {
            /// <summary>
            ///    总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public List<NoteContentLogDelGetResultInfo> datas { get; set; }
        }
        /// <summary>
        /// 记事日志删除数据同步拉取Result数据对象详细
        /// </summary>
        public class NoteContentLogDelGetResultInfo
        {
            /// <summary>
            /// 1、删除日志ID（indexId为长ID）2、删除内容和记录（indexId为短ID）
            /// </summary>
            public int delType { get; set; }
            /// <summary>
            /// 索引（根据delType转换成对应的ID）
            /// </summary>
            public string indexId { get; set; }
        }
        /// <summary>
        /// 记事日志删除数据同步回传参数对象
        /// </summary>
        public class NoteLogDelPost
        {
            /// <summary>
            /// 1、删除日志ID（indexId为长ID）2、删除内容和记录（indexId为短ID）
            /// </summary>
            public int delType { get; set; }
            /// <summary>
            /// 索引（根据delType转换成对应的ID）
            /// </summary>
            public string indexId { get; set; }
        }

        /// <summary>
        /// 撤销完成参数对象
        /// </summary>
        public class NoteRevokeCompletedPost
        {
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
        }
        #endregion

        #region "记事时间轴显示（手机端定制）"
        /// <summary>
        /// 参数Json对象
        /// </summary>
        public class ContentListTimeInfo
        {
            /// <summary>
            /// 终端团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 内容ID
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 分类ID
            /// </summary>
            public string classId { get; set; }
            /// <summary>
            /// 记事内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 是否提醒
            /// </summary>
            public bool isRemind { get; set; }
            /// <summary>
            /// 提醒方式：1：日期
            /// </summary>
            public int remindDateType { get; set; }
            /// <summary>
            /// 真实的提醒时间（循环提醒）
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 下次提醒时间
            /// </summary>
            public string remindNextDateTime { get; set; }
            /// <summary>
            /// 提醒时间
            /// </summary>
            public string remindDateTime { get; set; }
            /// <summary>
            /// 循环时间类型：0：不是循环记事项 1：每天（←） 2：隔几天（←或者↓） 3：每星期几（←）4：每几小时（←或者↓） 5：每几分钟（←或者↓）
            /// </summary>
            public int remindCycleType { get; set; }
            /// <summary>
            /// 用“_”分割同类型的提醒间隔。每天：记录循环时间点；隔几天：记录天数；每星期几：记录星期几；每几小时：记录哪个小时；每几分钟：记录哪个分钟。
            /// </summary>
            public int remindCycleInterval { get; set; }
            /// <summary>
            /// 循环提醒的具体时间“|”隔开
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 连接wifi提醒条件
            /// </summary>
            public string connectWifiIds { get; set; }
            /// <summary>
            /// wifi设置：0：不是wifi提醒1：连接wifi成功提醒2：断开wifi提醒
            /// </summary>
            public int connectWifiType { get; set; }
            /// <summary>
            /// 是否需要再次提醒（延迟提醒）
            /// </summary>
            public int remindRType { get; set; }
            /// <summary>
            /// wifi提醒状态（0：此条数据非wifi提醒1：已经连接过指定wifi提醒过2：没有连接过指定wifi）
            /// </summary>
            public int remindWifiStatus { get; set; }
            /// <summary>
            /// 连接wifi提醒时间戳
            /// </summary>
            public string remindWifiDateTime { get; set; }
            /// <summary>
            ///延迟提醒时间（几分钟提醒一次）
            /// </summary>
            public string remindDelayTime { get; set; }
            /// <summary>
            /// 字体颜色
            /// </summary>
            public string fontColor { get; set; }
        }

        /// <summary>
        /// Result对象
        /// </summary>
        public class ContentListTimeResult
        {
            /// <summary>
            ///    总记录数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public List<ContentListTimeInfo> datas { get; set; }
        }
        #endregion
    }
}
