using System;
using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// 团队相关对象类
    /// </summary>
    public class Team
    {
        /// <summary>
        /// Groups a page of the user's teams with their count; count may be larger than datas when
        /// the server pages results.
        /// </summary>
        public class MyTeamsResult
        {
            /// <summary>
            /// 团队数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// One entry per team the signed-in user belongs to; may be null when the user has no
            /// teams.
            /// </summary>
            public List<MyTeamsInfo> datas { get; set; }
        }
        /// <summary>
        /// Summary of one team as shown in the team list, lighter than DetailInfo.
        /// </summary>
        public class MyTeamsInfo
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId{get;set;}
            /// <summary>
            /// 团队简称
            /// </summary>
            public string shortName { get; set; }
            /// <summary>
            /// 团队全称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 最新版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 在我的团队中是否显示组
            /// </summary>
            public int isShowClass { get; set; }
            /// <summary>
            /// 创建者id
            /// </summary>
            public int createUserId { get; set; }
            /// <summary>
            /// 团队logo
            /// </summary>
            public string logo { get; set; }
            /// <summary>
            /// 团队便签提醒状态
            /// </summary>
            public int noteStatus { get; set; }
        }
        /// <summary>
        /// Request body for fetching a single team's details; only the id is sent.
        /// </summary>
        public class DetailInfoPost
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
        }
        /// <summary>
        /// Full team record, including the signed-in user's own role and permissions, so it differs
        /// per caller even for the same teamId.
        /// </summary>
        public class DetailInfo
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 团队等级
            /// </summary>
            public int vipLevel { get; set; }
            /// <summary>
            /// 团队简称
            /// </summary>
            public string shortName { get; set; }
            /// <summary>
            /// 团队全称
            /// </summary>
            public string name{get;set;}
            /// <summary>
            /// 说明
            /// </summary>
            public string describe { get; set; }
            /// <summary>
            /// 团队logo
            /// </summary>
            public string logo { get; set; }
            /// <summary>
            /// 最大成员人数
            /// </summary>
            public int userCountLimit { get; set; }
            /// <summary>
            /// 免费成员人数
            /// </summary>
            public int userFreeCount { get; set; }
            /// <summary>
            /// 成员人数
            /// </summary>
            public int userCount { get; set; }
            /// <summary>
            /// 在线人数
            /// </summary>
            public int userOnLineCount { get; set; }
            /// <summary>
            /// 用户加入方式 1 允许任何人加入 2 需要经过验证 3 需要密码 4 不允许任何人再加入
            /// </summary>
            public int userJoinType { get; set; }
            /// <summary>
            /// 加入密码
            /// </summary>
            public string userJoinPassword { get; set; }
            /// <summary>
            /// 状态
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 创建时间
            /// </summary>
            public string createTime { get; set; }
            /// <summary>
            /// 创建者id
            /// </summary>
            public int createUserId { get; set; }
            /// <summary>
            /// 创建者昵称
            /// </summary>
            public string createUserName { get; set; }
            /// <summary>
            /// 创建者手机号
            /// </summary>
            public string createUserMobile { get; set; }
            /// <summary>
            /// 登陆用户 实名
            /// </summary>
            public string myUserRealName { get; set; }
            /// <summary>
            /// 登陆用户 职务
            /// </summary>
            public string myUserJob { get; set; }
            /// <summary>
            /// 是否在我的团队中显示团队分类 1：显示，0：不显示
            /// </summary>
            public int isShowClass { get; set; }
            /// <summary>
            /// 我的角色类型
            /// </summary>
            public int myRoleType { get; set; }
            /// <summary>
            /// 我的角色名称
            /// </summary>
            public string myRoleName { get; set; }
            /// <summary>
            /// 我的权限列表
            /// </summary>
            public List<PermissionsDetail> myPermissions { get; set; }
            /// <summary>
            /// 团队便签提醒状态
            /// </summary>
            public int noteStatus { get; set; }
            /// <summary>
            /// 团队便签添加位置类型 1置顶 2置尾
            /// </summary>
            public int noteAddPositionType { get; set; }
            /// <summary>
            /// 团队便签消消状态 1显示 2不显示
            /// </summary>
            public int noteCompleteActionType { get; set; }
            /// <summary>
            /// 队员使用点数
            /// </summary>
            public int userConsumeCount { get; set; }
            /// <summary>
            /// 团队积分
            /// </summary>
            public int teamPoint { get; set; }
            /// <summary>
            /// 团队短信点数
            /// </summary>
            public int sMSPoint { get; set; }
            /// <summary>
            /// 账户点数收费总额 单位元
            /// </summary>
            public decimal pointInvoiceMoney { get; set; }
            /// <summary>
            /// 账户短信收费总额 单位元
            /// </summary>
            public decimal sMSInvoiceMoney { get; set; }
            /// <summary>
            /// 是否允许扫二维码加入 1：允许 0：不允许
            /// </summary>
            public int isOpenQRJoin { get; set; }
            /// <summary>
            /// 新用户加入权限
            /// </summary>
            public List<PermissionsDetail> defaultPermissions { get; set; }
            /// <summary>
            /// 加入团队二维码地址
            /// </summary>
            public string qrCodeUrl { get; set; }
        }
        /// <summary>
        /// One permission entry; permissionsType says whether permissions applies to the team or to
        /// its notes, so both must be read together.
        /// </summary>
        public class PermissionsDetail
        {
            /// <summary>
            /// 权限类型 1-团队权限 2-便签权限
            /// </summary>
            public int permissionsType { get; set; }
            /// <summary>
            /// 权限 1
            /// </summary>
            public int permissions { get; set; }
        }
        /// <summary>
        /// Nullable fields are left out of the request when unset, letting the server apply its own
        /// defaults for paging and return all users when userId is null.
        /// </summary>
        public class TeamUsersPost
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 指定的用户Id
            /// </summary>
            public int? userId { get; set; }
            /// <summary>
            /// 第几页
            /// </summary>
            public int? page { get; set; }
            /// <summary>
            /// 分页大小
            /// </summary>
            public int? pageSize { get; set; }
        }
        /// <summary>
        /// Page of team members; count is the total, not the size of datas.
        /// </summary>
        public class TeamUsersResult
        {
            /// <summary>
            /// 团队成员数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Members on this page; may be empty or null on an empty team or past the last page.
            /// </summary>
            public List<TeamUserInfo> datas { get; set; }
        }
        /// <summary>
        /// One member as seen by the team; userState decides whether the member is still active, so
        /// filters should check it rather than list presence alone.
        /// </summary>
        public class TeamUserInfo
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 用户Id
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 加入类型 1 创建者 2 被邀请加入 3 申请加入经过验证
            /// </summary>
            public int joinType { get; set; }
            /// <summary>
            /// 角色类型
            /// </summary>
            public int roleType { get; set; }
            /// <summary>
            /// 职务名称
            /// </summary>
            public string roleName { get; set; }
            /// <summary>
            /// 用户实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 用户职务
            /// </summary>
            public string userJob { get; set; }
            /// <summary>
            /// 用户头像
            /// </summary>
            public string userAvatar { get; set; }
            /// <summary>
            /// 注册昵称
            /// </summary>
            public string userNick { get; set; }
            /// <summary>
            /// 加入时间
            /// </summary>
            public string joinTime { get; set; }
            /// <summary>
            /// 是否在线
            /// </summary>
            public bool isOL { get; set; }
            /// <summary>
            /// 用户状态 0 初始未加入团队 1加入 2退出 3 管理员删除 4 绑定手机 5申请加入团队
            /// </summary>
            public int userState { get; set; }
            /// <summary>
            /// 角色权限
            /// </summary>
            public List<PermissionsDetail> userPermissions { get; set; }
            /// <summary>
            /// 是否为计费账号
            /// </summary>
            public int isCharge { get; set; }
            /// <summary>
            /// 已绑定绑定的账户列表 【空表示未绑定】1手机 2微信 3QQ 4微博
            /// </summary>
            public List<int> userBindTypes { get; set; }
        }
        /// <summary>
        /// Paging fields are nullable so they can be omitted and fall back to the server default.
        /// </summary>
        public class UserJoinRequestPost
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 第几页
            /// </summary>
            public int? page { get; set; }
            /// <summary>
            /// 分页大小 默认20
            /// </summary>
            public int? pageSize { get; set; }
        }
        /// <summary>
        /// Page of pending join requests; count is the total number of requesters.
        /// </summary>
        public class UserJoinRequestResult
        {
            /// <summary>
            /// 请求加入的用户数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Requests on this page; null or empty when nobody is waiting.
            /// </summary>
            public List<UserJoinRequestInfo> datas { get; set; }
        }
        /// <summary>
        /// One pending join request, holding just enough about the requester to show an approve or
        /// reject prompt.
        /// </summary>
        public class UserJoinRequestInfo
        {
            /// <summary>
            /// 团队Id
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 请求加入用户Id
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 请求加入用户名称
            /// </summary>
            public string userNick { get; set; }
            /// <summary>
            /// 请求加入用户实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 请求加入用户头像
            /// </summary>
            public string userAvatar { get; set; }
            /// <summary>
            /// 请求加入时间
            /// </summary>
            public string requestTime { get; set; }
        }
        /// <summary>
        /// cId and userId are optional filters; left null, the request asks for the whole team list
        /// page by page.
        /// </summary>
        public class NoteListPost 
        { 
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 页码
            /// </summary>
            public int? page { get; set; }
            /// <summary>
            /// 一页的条数
            /// </summary>
            public int? pageSize { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 接收人ID
            /// </summary>
            public int? userId { get; set; }
        }
        /// <summary>
        /// Page of team notes; count is the total across all pages.
        /// </summary>
        public class NoteListResult 
        { 
            /// <summary>
            /// 便签的数量
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Notes on this page in server order; use nextId and sort, not list position, to
            /// rebuild the displayed order.
            /// </summary>
            public List<NoteListInfo> datas { get; set; }
        }
        /// <summary>
        /// A team note as returned by the server; nextId chains notes so the board order can be
        /// rebuilt even when pages arrive out of order.
        /// </summary>
        public class NoteListInfo
        {
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 团队ID
            /// </summary>
            public int TeamId { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 卡片显示效果 1 标准卡片 2 换行卡片 
            /// </summary>
            public int lineFeed { get; set; }
            /// <summary>
            /// 下方便签CID
            /// </summary>
            public string nextId { get; set; }
            /// <summary>
            /// 状态 1：保存   2：删除
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 便签创建时间
            /// </summary>
            public string createTime { get; set; }
            /// <summary>
            /// 便签提醒设置
            /// </summary>
            public ContentRemindInfo remindSetting { get; set; }
            /// <summary>
            /// 便签接收人设置
            /// </summary>
            public ContentAppointeeInfo appointeeSetting { get; set; }
            /// <summary>
            /// 内容最后编辑的用户ID
            /// </summary>
            public int updateUserId { get; set; }
            /// <summary>
            /// 内容最后编辑的用户昵称
            /// </summary>
            public string updateUserRealName { get; set; }
            /// <summary>
            /// 内容最后编辑的用户头像
            /// </summary>
            public string updateUserAvatar { get; set; }
            /// <summary>
            /// 内容最后一次的编辑时间
            /// </summary>
            public string updateTime { get; set; }
            /// <summary>
            /// 排序值，排序字段为sort+cid
            /// </summary>
            public int sort { get; set; }
            /// <summary>
            /// 文字颜色
            /// </summary>
            private string _fontColor = GlobalInfo.NoteFontColor;
            /// <summary>
            /// Starts at GlobalInfo.NoteFontColor so a note whose JSON has no colour still gets the
            /// app default; an explicit null from the server replaces it.
            /// </summary>
            public string fontColor
            {
                get { return _fontColor; }
                set { _fontColor = value; }
            }
            /// <summary>
            /// 占有编辑便签
            /// </summary>
            public int occupyUserId { get; set; }
        }
        /// <summary>
        /// Reminder settings of a note; which fields hold values depends on remindDateType and
        /// remindCycleType as the field comments describe.
        /// </summary>
        public class ContentRemindInfo 
        {
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 便签提醒类型 1：不启动 2：指定时间，3：循环提醒（依赖RemindCycleType）
            /// </summary>
            public int remindDateType { get; set; }
            /// <summary>
            /// 指定提醒时间 remindDateType=2时才不为空
            /// </summary>
            public string remindDateTime { get; set; }
            /// <summary>
            /// 真实的提醒时间
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 循环的类型 1：天，2：周，3：月，4：年  remindDateType=3才不为空
            /// </summary>
            public int remindCycleType { get; set; }
            /// <summary>
            /// 周期（RemindCycleType=3才不为空）
            /// </summary>
            public int remindCycleInterval { get; set; }
            /// <summary>
            /// 具体循环时间 当RemindCyc, Type=1 为空  当RemindCycle, Type=2 值为 周天,周一,周二,周三,周四,周五,周六 例如:周天,周二,周四  当RemindCycleType=3 具体几号 例如:3  当RemindCycleType=4 具体几月几号 例如:9月10号
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 便签提醒设置类型 1：声音(仅Android)，2：消息，3：消息+声音，4：短信
            /// </summary>
            public int remindRType { get; set; }
            /// <summary>
            /// 提醒推迟时间
            /// </summary>
            public string remindDelayTime { get; set; }
        }
        /// <summary>
        /// Assignee and completion settings of a note; appointeesUser lists who receives it.
        /// </summary>
        public class ContentAppointeeInfo 
        {
            /// <summary>
            /// 便签消消类型 14：推迟一天，12：推迟一周，13：推迟一月，15：推迟自定义，16：推迟到指定时间，17：移至组或团
            /// </summary>
            public int completedType { get; set; }
            /// <summary>
            /// 推迟到指定时间推送的时间
            /// </summary>
            public int? pushTime { get; set; }
            /// <summary>
            /// 指定时间转推送时间排序 格式：2,13,18,23 表示形式是按周推送，星期二和星期三推送时间分别为13点和18点，可选择多选
            /// </summary>
            public string pushOrder { get; set; }
            /// <summary>
            /// Receivers of the note; may be null when the note has no assignees.
            /// </summary>
            public List<AppointeesUserInfo> appointeesUser { get; set; }
        }
        /// <summary>
        /// Sends a single note change together with the client's version so the server can tell
        /// whether the client is behind.
        /// </summary>
        public class NoteSavePost 
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 变动的便签内容
            /// </summary>
            public NoteSavePostInfo note { get; set; }
        }
        /// <summary>
        /// Server reply to NoteSavePost; version is the team version after the save and should
        /// replace the local one.
        /// </summary>
        public class NoteSaveResult 
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 本地便签的处理结果
            /// </summary>
            public NoteSaveResultInfo notesResult { get; set; }
        }
        /// <summary>
        /// One note change; actionType selects create, edit or delete, and clientId ties a new note
        /// to its local copy until the server assigns cId.
        /// </summary>
        public class NoteSavePostInfo
        {
            /// <summary>
            /// 执行的方式（1创建2编辑4删除）
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 客户端便签编号
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            /// 便签内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 卡片显示效果 1标准2换行
            /// </summary>
            public int? lineFeed { get; set; }
            /// <summary>
            /// 下方便签标识
            /// </summary>
            public string nextId { get; set; }
            /// <summary>
            /// 状态（1保存2删除）
            /// </summary>
            public int? status { get; set; }
            /// <summary>
            /// 值为空时表示与之前相同（actionType=2时才使用）
            /// </summary>
            public NoteSyncContentRemindPost remindSetting { get; set; }
            /// <summary>
            /// 值为空时表示与之前相同（actionType=2时才使用）
            /// </summary>
            public NoteSyncContentAppointeesPost appointeeSetting { get; set; }
            /// <summary>
            /// 编辑时需要传递便签的颜色值
            /// </summary>
            private string _fontColor = "#";
            /// <summary>
            /// Defaults to "#" rather than null so the property is always serialized even when no
            /// colour was picked.
            /// </summary>
            public string fontColor
            {
                get { return _fontColor; }
                set { _fontColor = value; }
            }
        }
        /// <summary>
        /// Reminder part of a note save; nullable fields can be omitted to leave the stored values
        /// unchanged.
        /// </summary>
        public class NoteSyncContentRemindPost
        {
            /// <summary>
            /// 执行的方式（1创建2编辑4删除）
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签提醒类型（1不启动2指定时间，3循环提醒（依赖RemindCycleType））
            /// </summary>
            public int? remindDateType { get; set; }
            /// <summary>
            /// 提醒时间（格式:yyyy-MM-dd HH:00remindDateType=2时才不能为空）
            /// </summary>
            public string remindDateTime { get; set; }
            /// <summary>
            /// 最近的提醒时间 客户端不需要传递
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 循环的类型1：天，2：周，3：月，4：年remindDateType=3才不能为空
            /// </summary>
            public int? remindCycleType { get; set; }
            /// <summary>
            /// 周期（remindCycleType=3才不能为空）
            /// </summary>
            public int? remindCycleInterval { get; set; }
            /// <summary>
            /// 具体循环时间当remindCycleType=1为空当remindCycleType=2值为 周天,周一,周二,周三,周四,周五,周六 例如:周天,周二,周四当RemindCycleType=3值为 具体几号 例如:2,17当RemindCycleType=4值为 具体几月几号 例如:9,10
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间（格式:yyyy-MM-dd  HH:00）
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 便签提醒设置类型（1声音(仅Android)，2消息，3消息+声音，4短信）
            /// </summary>
            public int? remindRType { get; set; }
            /// <summary>
            /// 提醒推迟时间  客户端不需要传递
            /// </summary>
            public string remindDelayTime { get; set; }
        }
        /// <summary>
        /// Assignee part of a note save; appointeesUser only matters when completedType is 17.
        /// </summary>
        public class NoteSyncContentAppointeesPost
        {
            /// <summary>
            /// 执行的方式（1创建2编辑4删除）
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签消消类型（1：编辑提示2：增加卡片3：单向移动卡片4：双向移动卡片5：限定时间9：不消4：归档，10：快速消消(点击消石棉纸)，14：推迟一天，12：推迟一周，13：推迟一月，15：推迟自定义，16：推迟到指定时间，17：移至组或团）
            /// </summary>
            public int completedType { get; set; }
            /// <summary>
            /// 推迟到指定时间推送的时间执行类型等于16时需提供  客户端不需要传递
            /// </summary>
            public int pushTime { get; set; }
            /// <summary>
            /// 指定时间转推送时间排序执行类型等于16时需提供  格式：2,13,18,23 表示形式是按周推送，星期二和星期三推送时间分别为13点和18点，可选择多选 客户端不需要传递
            /// </summary>
            public string pushOrder { get; set; }
            /// <summary>
            /// 便签接收人设置（执行类型等于17时需提供）
            /// </summary>
            public List<AppointeesUserInfo> appointeesUser { get; set; }
        }
        /// <summary>
        /// Per-note save outcome; when isSave is false msg holds the reason, and when isChange is
        /// true detail holds the server copy that should replace the local one.
        /// </summary>
        public class NoteSaveResultInfo 
        {
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 客户端便签编号
            /// </summary>
            public string clientId { get; set; }
            /// <summary>
            /// 是否已保存
            /// </summary>
            public bool isSave { get; set; }
            /// <summary>
            /// 即返回的提示（当IsSave是false时会提示相关原因）
            /// </summary>
            public string msg { get; set; }
            /// <summary>
            /// 便签最后编辑时间（便签在编辑后会把最终时间返回来）
            /// </summary>
            public string updateTime { get; set; }
            /// <summary>
            /// 便签是否有变化
            /// </summary>
            public bool isChange { get; set; }
            /// <summary>
            /// 变更的便签对象（当isChange为true时有值）
            /// </summary>
            public NoteListInfo detail { get; set; }
        }
        /// <summary>
        /// Request for completed-note records; indexId and sortType drive paging from a known
        /// position, page and pageSize can be omitted.
        /// </summary>
        public class NoteCompletedPost
        {
            public int teamId { get; set; }
            public string indexId { get; set; }
            public int sortType { get; set; }
            public int userId { get; set; }
            public int searchTime { get; set; }
            public int? page { get; set; }
            public int? pageSize { get; set; }
        }
        /// <summary>
        /// Page of completed-note records with the total count.
        /// </summary>
        public class NoteCompletedResult
        {
            public int count { get; set; }
            public List<NoteCompletedInfo> datas { get; set; }
        }
        /// <summary>
        /// One completion record; tId identifies the completion event, while cId identifies the
        /// note, so one cId can appear several times.
        /// </summary>
        public class NoteCompletedInfo
        {
            /// <summary>
            /// 消消便签标识
            /// </summary>
            public string tId { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 便签内容
            /// </summary>
            public string content { get; set; }
            /// <summary>
            /// 便签完成的时间
            /// </summary>
            public string completedTime { get; set; }
            /// <summary>
            /// 便签完成人
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 便签完成人头像
            /// </summary>
            public string userAvatar { get; set; }
            /// <summary>
            /// 便签完成人实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 便签创建人
            /// </summary>
            public int createUserId { get; set; }
            /// <summary>
            /// 便签创建人实名
            /// </summary>
            public string createUserRealName { get; set; }
            /// <summary>
            /// 便签创建时间
            /// </summary>
            public string createTime { get; set; }
            /// <summary>
            /// 便签是否标记重要
            /// </summary>
            public bool isImportant { get; set; }
            /// <summary>
            /// 便签消消是否已推迟
            /// </summary>
            public bool isDelay { get; set; }
            /// <summary>
            /// 便签消消类型
            /// </summary>
            public int completedType { get; set; }
            /// <summary>
            /// 便签是否逾时
            /// </summary>
            public bool isOverTime { get; set; }
            /// <summary>
            /// 接收人列表
            /// </summary>
            public List<AppointeesUserInfo> appointees { get; set; }

        }
        /// <summary>
        /// Lightweight user reference used inside note payloads.
        /// </summary>
        public class AppointeesUserInfo 
        { 
            /// <summary>
            /// 用户实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 用户标识
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 用户状态
            /// </summary>
            public int state { get; set; }
        }


        /// <summary>
        /// 团队便签操作记录
        /// </summary>
        public class NoteLogPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 便签的位置索引
            /// </summary>
            public string indexId { get; set; }
            /// <summary>
            /// 排序类型
            /// </summary>
            public int sortType { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 页码
            /// </summary>
            public int? page { get; set; }
            /// <summary>
            /// 一页面的数量
            /// </summary>
            public int? pageSize { get; set; }
        }

        /// <summary>
        /// Page of note operation log entries; count is the total.
        /// </summary>
        public class NoteLogResult
        {
            /// <summary>
            /// 结果
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Log entries on this page; may be null when there are none.
            /// </summary>
            public List<NoteLogInfo> datas { get; set; }
        }

        /// <summary>
        /// One logged operation on a note; logObj holds the before and after data, logItems holds a
        /// readable summary.
        /// </summary>
        public class NoteLogInfo
        {
            /// <summary>
            /// 便签操作记录标识
            /// </summary>
            public string tId { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 便签操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签操作属性值
            /// </summary>
            public TeamLog_Note_Property logObj { get; set; }
            /// <summary>
            /// 便签日志项ListString
            /// </summary>
            public List<string> logItems { get; set; }
            /// <summary>
            /// 操作时间
            /// </summary>
            public string logTime { get; set; }
            /// <summary>
            /// 操作人
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 操作人头像
            /// </summary>
            public string userAvatar { get; set; }
            /// <summary>
            /// 操作人实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 操作客户端
            /// </summary>
            public int terminalId { get; set; }
        }

        /// <summary>
        /// 团队便签内容检索
        /// </summary>
        public class SearchNotesPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 检索关键字
            /// </summary>
            public string keyWords { get; set; }
            /// <summary>
            /// 页码
            /// </summary>
            public int? page { get; set; }
            /// <summary>
            /// 一页面的数量
            /// </summary>
            public int? pageSize { get; set; }
        }

        /// <summary>
        /// One search hit; noteType says whether it is a live note (cId) or a completion record
        /// (tId), so only one id is expected to be meaningful.
        /// </summary>
        public class SearchNoteResultInfo 
        {
            /// <summary>
            /// 便签数据类型1便签2消消
            /// </summary>
            public int noteType { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 消消便签标识
            /// </summary>
            public string tId { get; set; }
            /// <summary>
            /// 便签数据属性值
            /// </summary>
            public TeamLog_Note_Property logObj { get; set; }
            /// <summary>
            /// 便签操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签数据创建时间
            /// </summary>
            public string createTime { get; set; }
            /// <summary>
            /// 便签提醒设置
            /// </summary>
            public SearchRemindInfo remindSetting { get; set; }
            /// <summary>
            /// 消消便签类型
            /// </summary>
            public int? completedType { get; set; }
            /// <summary>
            /// 指定的用户列表
            /// </summary>
            public List<AppointeesUserInfo> assignSetting { get; set; }
            /// <summary>
            /// 操作人
            /// </summary>
            public string modifier { get; set; }
        }

        /// <summary>
        /// Reminder data as returned with a search hit; read only, never posted back.
        /// </summary>
        public class SearchRemindInfo 
        {
            /// <summary>
            /// 提醒类型
            /// </summary>
            public int remindDateType { get; set; }
            /// <summary>
            /// 最近的提醒时间 客户端不需要传递
            /// </summary>
            public string remindRealDateTime { get; set; }
            /// <summary>
            /// 循环的类型
            /// </summary>
            public int remindCycleType { get; set; }
            /// <summary>
            /// 周期
            /// </summary>
            public int remindCycleInterval { get; set; }
            /// <summary>
            /// 具体循环时间
            /// </summary>
            public string remindCycleSpecific { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string remindEndTime { get; set; }
            /// <summary>
            /// 便签提醒设置类型
            /// </summary>
            public int remindRType { get; set; }
            /// <summary>
            /// 是否已推迟
            /// </summary>
            public bool isRemindDelay { get; set; }
        }

        /// <summary>
        /// 更改团队用户属性
        /// </summary>
        public class ModifyUserInfoPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 用户实名
            /// </summary>
            public string userRealName { get; set; }
            /// <summary>
            /// 用户职务
            /// </summary>
            public string userJob { get; set; }
            /// <summary>
            /// 是否在我的团队中显示团队分类 1：显示，0：不显示
            /// </summary>
            public int? isShowClass { get; set; }
        }

        /// <summary>
        /// Marks the listed notes as read; contentIds holds note cId values.
        /// </summary>
        public class NoteReadPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 已读的便签ID列表
            /// </summary>
            public List<string> contentIds { get; set; }
        }

        /// <summary>
        /// Completes a single note; version lets the server check the client's state.
        /// </summary>
        public class NoteCompletePost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 便签ID
            /// </summary>
            public string contentId { get; set; }
        }

        /// <summary>
        /// Result of completing a note; sort and versonNum should update the local copy so later
        /// saves are not rejected as stale.
        /// </summary>
        public class NoteCompleteResult
        {
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 便签是否完成
            /// </summary>
            public int isCompleted { get; set; }
            /// <summary>
            /// 真实的提醒时间
            /// </summary>
            public string realRemindTime { get; set; }
            /// <summary>
            /// 排序值，排序字段为sort+cid
            /// </summary>
            public int sort { get; set; }
            /// <summary>
            /// 便签当前版本
            /// </summary>
            public string versonNum { get; set; }
            /// <summary>
            /// 接收人设置
            /// </summary>
            public List<AppointeesUserInfo> appointees { get; set; }
        }

        /// <summary>
        /// 便签占有修改保存
        /// 占有编辑便签时也需要调用，防止处于其它终端编辑时，由于数据不同步导致数据丢失
        /// </summary>
        public class NoteOccupySavePost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string contentId { get; set; }
            /// <summary>
            ///与占有便签 1申请编辑保存  0结束编辑保存
            /// </summary>
            public int saveType { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
        }

        /// <summary>
        /// 团队同步全部参数类
        /// </summary>
        public class TeamSyncPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 客户端当前的版本（没有版本情况下传0）
            /// </summary>
            public string version { get; set; }
        }

        /// <summary>
        /// 团队同步全部返回类型
        /// </summary>
        public class TeamSyncResult
        {
            /// <summary>
            /// 最新版本号
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 用户同步者（访问者）信息
            /// </summary>
            public TeamSync_User_Result syncUserResult { get; set; }
            /// <summary>
            /// 团队信息信息处理结果
            /// </summary>
            public TeamSync_Info_Result syncInfoResult { get; set; }
            /// <summary>
            /// 便签信息处理结果
            /// </summary>
            public TeamSync_Note_Result syncNoteResult { get; set; }
        }
        /// <summary>
        /// 用户同步者（访问者）信息
        /// </summary>
        public class TeamSync_User_Result
        {
            /// <summary>
            /// 团队人数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Member changes since the client's version; each entry's actionType says how to apply
            /// its detail.
            /// </summary>
            public List<TeamSync_User_Result_Info> datas { get; set; }
        }
        /// <summary>
        /// One member change; detail holds the member's new data.
        /// </summary>
        public class TeamSync_User_Result_Info
        {
            /// <summary>
            /// 用户标识
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// 用户团队数据操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 版本变更的时间
            /// </summary>
            public string versionChangeTime { get; set; }
            /// <summary>
            /// 用户信息
            /// </summary>
            public TeamUserInfo detail { get; set; }
        }
        /// <summary>
        /// 团队信息信息处理结果
        /// </summary>
        public class TeamSync_Info_Result
        {
            /// <summary>
            /// 是否修改
            /// </summary>
            public bool isChange { get; set; }
            /// <summary>
            /// 更改后的信息
            /// </summary>
            public DetailInfo detail { get; set; }
        }
        /// <summary>
        /// 便签信息处理结果
        /// </summary>
        public class TeamSync_Note_Result
        {
            /// <summary>
            /// 便签个数
            /// </summary>
            public int count { get; set; }
            /// <summary>
            /// Note changes since the client's version, applied in order.
            /// </summary>
            public List<TeamSync_Note_Result_Info> datas { get; set; }
        }
        /// <summary>
        /// One note change; detail may be absent for removals, so check actionType before reading
        /// it.
        /// </summary>
        public class TeamSync_Note_Result_Info
        {
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 便签数据操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 改变的版本时间
            /// </summary>
            public string versionChangeTime { get; set; }
            /// <summary>
            /// 便签内容
            /// </summary>
            public NoteListInfo detail { get; set; }
        }
        /// <summary>
        /// 便签推迟参数类
        /// </summary>
        public class RemindDelayPost
        {
            /// <summary>
            /// 团队ID
            /// </summary>
            public int teamId { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 推迟到的时间
            /// </summary>
            public string delayTime { get; set; }
            /// <summary>
            /// 客户端当前的版本
            /// </summary>
            public string version { get; set; }
        }



        /// <summary>
        /// Field-level change list for team info; each detail holds one field's old and new value
        /// as strings.
        /// </summary>
        public class TeamVersionChange_Info_Property
        {
            /// <summary>
            /// 执行类型
            /// </summary>
            public int actionType {get;set;}
            /// <summary>
            /// Changed fields; values are strings whatever the field's real type, so callers must
            /// convert them.
            /// </summary>
            public List<TeamVersionChange_Info_Property_Detail> property { get; set; }
        }

        /// <summary>
        /// One changed team field, held as text.
        /// </summary>
        public class TeamVersionChange_Info_Property_Detail
        {
            /// <summary>
            /// 属性名称
            /// </summary>
            public string FieldName { get; set; }
            /// <summary>
            /// 旧值
            /// </summary>
            public string OldValue { get; set; }
            /// <summary>
            /// 新值
            /// </summary>
            public string NewValue { get; set; }
        }



        /// <summary>
        /// Field-level change list for one member, identified by userId.
        /// </summary>
        public class TeamVersionChange_User_Property
        {
            /// <summary>
            /// 执行类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 操作的用户标识
            /// </summary>
            public int userId { get; set; }
            /// <summary>
            /// Changed member fields held as text.
            /// </summary>
            public List<TeamVersionChange_User_Property_Detail> property { get; set; }
        }
        /// <summary>
        /// One changed member field, held as text.
        /// </summary>
        public class TeamVersionChange_User_Property_Detail
        {
            /// <summary>
            /// 属性名称
            /// </summary>
            public string FieldName { get; set; }
            /// <summary>
            /// 旧值
            /// </summary>
            public string OldValue { get; set; }
            /// <summary>
            /// 新值
            /// </summary>
            public string NewValue { get; set; }
        }



        /// <summary>
        /// Note change data keeping both old and new content, so the change can be shown in a log.
        /// </summary>
        public class TeamVersionChange_Note_Property
        {
            /// <summary>
            /// 执行类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 便签标识
            /// </summary>
            public string cId { get; set; }
            /// <summary>
            /// 旧内容
            /// </summary>
            public string oldC { get; set; }
            /// <summary>
            /// 新内容
            /// </summary>
            public string newC { get; set; }
            /// <summary>
            /// 便签状态
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 便签创建者
            /// </summary>
            public int noteCreateUserId { get; set; }
            /// <summary>
            /// 便签创建时间
            /// </summary>
            public string noteCreateTime { get; set; }
        }
        /// <summary>
        /// 便签行改变时的数据结构
        /// </summary>
        public class TeamLog_Note_Property
        {
            /// <summary>
            /// 编辑前的内容
            /// </summary>
            public string oldContent { get; set; }
            /// <summary>
            /// 编辑后的内容
            /// </summary>
            public string newContent { get; set; }
            /// <summary>
            /// 编辑后的内容长度
            /// </summary>
            public int newContentLength { get; set; }
            /// <summary>
            /// 编辑的不同部分
            /// </summary>
            public List<Note.ContentDifferenceItem> diffItems { get; set; }
            /// <summary>
            /// 提醒设置
            /// </summary>
            public ContentRemindInfo newRemindInfo { get; set; }
            /// <summary>
            /// 接收人设置
            /// </summary>
            public ContentAppointeeInfo newAppointeeInfo { get; set; }
        }
        /// <summary>
        /// 其它用的数据结构
        /// </summary>
        public class TeamLog_Other_Property
        {
            /// <summary>
            /// 项
            /// </summary>
            public List<string> items { get; set; }
        }

    }
}
