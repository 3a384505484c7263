/*
 * Plain data classes for the user, settings, sync and team calls, nested inside User so callers
 * name them User.LoginPost, User.SysSetInfo and so on. They hold no logic. Json.NET fills them
 * from response JSON and writes them out by property name, which is why the properties keep the
 * server's lower camel case. Every request shape ends in Post, and the modify posts repeat fields
 * of their read models as nullable or wrapped members, so fields a caller leaves unset are still
 * written out. The sync-check results nest a read model as detail, next to a change flag or a
 * count and a list.
 */
using System;
using System.Collections.Generic;

namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// A container only: it declares no members of its own, so each nested class is an independent
    /// type that shares no state with the others.
    /// </summary>
    public class User
    {
        /// <summary>
        /// 登录POST对象
        /// </summary>
        public class LoginPost
        {
            /// <summary>
            /// 账号
            /// </summary>
            public string account { get; set; }

            /// <summary>
            /// 密码
            /// </summary>
            public string passWord { get; set; }

            /// <summary>
            /// 客户端版本
            /// </summary>
            public string clientVersion { get; set; }
        }

        /// <summary>
        /// 登录结果
        /// </summary>
        public class LoginResult
        {
            /// <summary>
            /// Json.NET sets only the properties it finds, so this stays null when the response has
            /// no such field.
            /// </summary>
            public string accessToken { get; set; }
            /// <summary>
            /// ServiceApiClient.SecretKey, when it derives a key from GlobalInfo.UserKey, needs a
            /// value of at least four characters; a user key of that kind must meet the same
            /// length.
            /// </summary>
            public string userKey { get; set; }
            /// <summary>
            /// A plain int, so a missing field reads as 0 and cannot be told apart from an id of 0.
            /// </summary>
            public int userId { get; set; }
        }

        /// <summary>
        /// 第三方登录对象
        /// </summary>
        public class OauthLoginPost
        {
            /// <summary>
            /// openId
            /// </summary>
            public string openId { get; set; }

            /// <summary>
            /// 授权方式（2：QQ，3：微信）
            /// </summary>
            public int type { get; set; }

            /// <summary>
            /// 客户端版本
            /// </summary>
            public string clientVersion { get; set; }
        }

        /// <summary>
        /// 刷新AccessToken
        /// </summary>
        public class RefreshAccessTokenPost
        {
            /// <summary>
            /// 客户端版本
            /// </summary>
            public string clientVersion { get; set; }
        }

        /// <summary>
        /// 修改资料
        /// </summary>
        public class UserInfo
        {
            /// <summary>
            /// Unlike the modify posts, every value-type member here is non-nullable, so fields
            /// absent from the response read as 0 or false.
            /// </summary>
            public int userId { get; set; }

            /// <summary>
            /// 账号
            /// </summary>
            public string account { get; set; }

            /// <summary>
            /// 昵称
            /// </summary>
            public string nick { get; set; }

            /// <summary>
            /// 头像地址
            /// </summary>
            public string avatar { get; set; }

            /// <summary>
            /// Nothing in this class ties this text to mobileBindStatus; the two are set
            /// independently.
            /// </summary>
            public string mobile { get; set; }

            /// <summary>
            /// 手机是否绑定 
            /// </summary>
            public int mobileBindStatus { get; set; }

            /// <summary>
            /// Kept apart from emailBindStatus; the class never derives one from the other.
            /// </summary>
            public string email { get; set; }

            /// <summary>
            /// An int status like the other bind flags; an absent value deserializes to 0, the
            /// value weChatBindStatus documents as unbound for its own field.
            /// </summary>
            public int emailBindStatus { get; set; }

            /// <summary>
            /// Account text, separate from both weChatBindStatus and the isOAuthWeChat boolean;
            /// nothing here keeps the three consistent.
            /// </summary>
            public string weChat { get; set; }

            /// <summary>
            /// 微信绑定状态 （0：未绑定，1：已绑定）
            /// </summary>
            public int weChatBindStatus { get; set; }

            /// <summary>
            /// 微信重点提醒开关
            /// </summary>
            public bool isOpenWeChatReminder { get; set; }

            /// <summary>
            /// 锁屏密码
            /// </summary>
            public string lockScreenPassword { get; set; }

            /// <summary>
            /// 是否为默认密码
            /// </summary>
            public bool isDefaultLockScreen { get; set; }

            /// <summary>
            /// 是否绑定QQ
            /// </summary>
            public bool isOAuthQQ { get; set; }

            /// <summary>
            /// 是否绑定微信
            /// </summary>
            public bool isOAuthWeChat { get; set; }

            /// <summary>
            /// 是否同步 0：开启 1：关闭
            /// </summary>
            public string syncSettings { get; set; }

            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }

            /// <summary>
            /// 鸿蒙客服端下次弹出提醒更多设备消息
            /// </summary>
            public string closeWarningBoxTime { get; set; }

            /// <summary>
            /// 是否设置为空密码，PC未使用
            /// </summary>
            public bool isEmptyPassword { get; set; }

            /// <summary>
            /// 锁屏类型：0：图形密码，1：PIN码
            /// </summary>
            public int lockScreenType { get; set; }
        }

        /// <summary>
        /// 修改远端资料
        /// </summary>
        public class UserInfoModifyPost
        {
            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }

            /// <summary>
            /// No initializer, so an unset nick is written as JSON null: ApiPost calls
            /// SerializeObject with default settings, which include null members.
            /// </summary>
            public string nick { get; set; }

            /// <summary>
            /// Same as nick: null unless set, and then sent as null in the request body.
            /// </summary>
            public string avatar { get; set; }

            /// <summary>
            /// A hand-written property over _lockScreenPassword so that it can start non-null; the
            /// getter and setter pass the value through with no checks or transformation.
            /// </summary>
            public string lockScreenPassword
            {
                get { return this._lockScreenPassword; }
                // Assigning null here replaces the default, and the post then carries null.
                set { this._lockScreenPassword = value; }
            }
            /// <summary>
            /// The field initializer runs before any object initializer, so new UserInfoModifyPost
            /// { nick = "a" } still posts this literal as the lock-screen password unless the
            /// caller overwrites it.
            /// </summary>
            private string _lockScreenPassword = "defaultValue";

            /// <summary>
            /// Nullable so that an unset flag goes out as null instead of false; UserInfo keeps a
            /// plain bool for the same field.
            /// </summary>
            public bool? isDefaultLockScreen { get; set; }

            /// <summary>
            /// Nullable for the same reason: leaving it unset sends null, while false is sent as a
            /// real value.
            /// </summary>
            public bool? isOpenWeChatReminder { get; set; }

            /// <summary>
            /// Wrapped like lockScreenPassword so it can carry a default; UserInfo documents this
            /// same string field, where 0 is the enabled state.
            /// </summary>
            public string syncSettings
            {
                get { return this._syncSettings; }
                set { this._syncSettings = value; }
            }
            /// <summary>
            /// Because of this default, a post that never touches syncSettings still sends "0".
            /// Sending the other state requires setting it explicitly on each new instance.
            /// </summary>
            private string _syncSettings = "0";

            /// <summary>
            /// 鸿蒙客服端下次弹出提醒更多设备消息
            /// </summary>
            public string closeWarningBoxTime { get; set; }

            /// <summary>
            /// 锁屏类型：0：图形密码，1：PIN码
            /// </summary>
            public int? lockScreenType { get; set; }
        }

        /// <summary>
        /// 修改资料结果
        /// </summary>
        public class UserInfoModifyResult
        {
            /// <summary>
            /// 是否修改成功
            /// </summary>
            public bool result { get; set; }

            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        public class SysSetInfo
        {
            /// <summary>
            /// 窗口置顶
            /// </summary>
            public bool windowTop { get; set; }

            /// <summary>
            /// 开机启动
            /// </summary>
            public bool autoStart { get; set; }

            /// <summary>
            /// 到期提醒置顶
            /// </summary>
            public bool remindTop { get; set; }

            /// <summary>
            /// 保留桌面笔记
            /// </summary>
            public bool desktopKeep { get; set; }

            /// <summary>
            /// 超链接识别
            /// </summary>
            public bool hyperlinkDistinguish { get; set; }

            /// <summary>
            /// 快捷操作
            /// </summary>
            public int shortcutOperation { get; set; }

            /// <summary>
            /// 提醒方式 
            /// </summary>
            public string remindTypes { get; set; }

            /// <summary>
            /// 提醒文字保持秒数
            /// </summary>
            public int remindKeepSecond { get; set; }

            /// <summary>
            /// 提醒文字颜色
            /// </summary>
            public string remindTextColor { get; set; }

            /// <summary>
            /// 提醒单曲保持秒数
            /// </summary>
            public int remindSoundKeepSecond { get; set; }

            /// <summary>
            /// 提醒声音音量
            /// </summary>
            public int remindSoundVolume { get; set; }

            /// <summary>
            /// 提醒声音名称
            /// </summary>
            public string remindSoundName { get; set; }

            /// <summary>
            /// 提醒声音路径
            /// </summary>
            public string remindSoundPath { get; set; }

            /// <summary>
            /// 皮肤类型
            /// </summary>
            public int? skinType { get; set; }

            /// <summary>
            /// 皮肤属性
            /// </summary>
            public string skinProperty { get; set; }

            /// <summary>
            /// 文件颜色
            /// </summary>
            public string newSkinColor { get; set; }

            /// <summary>
            /// 笔记内容大小
            /// </summary>
            public int contentFontSize { get; set; }

            /// <summary>
            /// 统计邮件提醒
            /// </summary>
            public string timerPushCTypes { get; set; }

            /// <summary>
            /// 邮件提醒
            /// </summary>
            public string timerPushEmail { get; set; }

            /// <summary>
            /// 统计提醒周期
            /// </summary>
            public int timerPushCycle { get; set; }

            /// <summary>
            /// 统计提醒周期时间
            /// </summary>
            public string timerPushCycleTime { get; set; }

            /// <summary>
            /// 第N次重点提醒
            /// </summary>
            public int importantRemindInterval { get; set; }

            /// <summary>
            /// 从当前wifi切换到非信任wifi后，在N分钟（<em>预留</em>）内的提醒为静音提醒
            /// </summary>
            public int wifiSilenceRemindInterval { get; set; }
            /// <summary>
            /// 新笔记添加位置
            /// </summary>
            public int noteAddPositionType { get; set; }
            /// <summary>
            /// 完成笔记时的操作
            /// </summary>
            public int noteCompleteActionType { get; set; }
        }

        /// <summary>
        /// 修改系统设置
        /// </summary>
        public class SysSetModifyPost
        {
            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }

            /// <summary>
            /// Every setting here is nullable, while SysSetInfo uses plain types; an unset member
            /// is serialized as JSON null rather than false or 0.
            /// </summary>
            public Nullable<bool> windowTop { get; set; }

            public Nullable<bool> autoStart { get; set; }

            public Nullable<bool> remindTop { get; set; }

            public Nullable<bool> desktopKeep { get; set; }

            public Nullable<bool> hyperlinkDistinguish { get; set; }

            /// <summary>
            /// The int? counterpart of SysSetInfo.shortcutOperation; this class defines no set of
            /// valid codes.
            /// </summary>
            public Nullable<int> shortcutOperation { get; set; }

            /// <summary>
            /// String members need no Nullable wrapper: they are already null when unset and
            /// serialize the same way.
            /// </summary>
            public string remindTypes { get; set; }

            /// <summary>
            /// Null and 0 serialize differently (null versus 0), so set 0 only when zero seconds is
            /// actually meant.
            /// </summary>
            public Nullable<int> remindKeepSecond { get; set; }

            public string remindTextColor { get; set; }

            public Nullable<int> remindSoundKeepSecond { get; set; }

            /// <summary>
            /// No range is enforced here; whatever int is set is serialized as is.
            /// </summary>
            public Nullable<int> remindSoundVolume { get; set; }

            public string remindSoundName { get; set; }

            public string remindSoundPath { get; set; }

            /// <summary>
            /// Nullable in both this post and SysSetInfo, so a read result can also return null for
            /// it.
            /// </summary>
            public Nullable<int> skinType { get; set; }

            public string skinProperty { get; set; }

            /// <summary>
            /// 自定义皮肤颜色
            /// </summary>
            public string newSkinColor { get; set; }

            /// <summary>
            /// 笔记内容大小
            /// </summary>
            public Nullable<int> contentFontSize { get; set; }

            /// <summary>
            /// The email-push fields sit beside validateType and vCode, which exist only on this
            /// post and not on SysSetInfo.
            /// </summary>
            public string timerPushCTypes { get; set; }

            public string timerPushEmail { get; set; }

            public Nullable<int> timerPushCycle { get; set; }

            public string timerPushCycleTime { get; set; }

            /// <summary>
            /// Count and minute values as documented on SysSetInfo; nullable here so they can be
            /// left unset.
            /// </summary>
            public Nullable<int> importantRemindInterval { get; set; }

            public Nullable<int> wifiSilenceRemindInterval { get; set; }

            /// <summary>
            /// The last two settings repeat SysSetInfo, which declares them as int; here they are
            /// int?.
            /// </summary>
            public Nullable<int> noteAddPositionType { get; set; }

            public Nullable<int> noteCompleteActionType { get; set; }

            /// <summary>
            /// 邮箱验证类型
            /// </summary>
            public Nullable<int> validateType { get; set; }

            /// <summary>
            /// 收到邮箱的验证码
            /// </summary>
            public string vCode { get; set; }
        }

        /// <summary>
        /// 修改系统设置结果
        /// </summary>
        public class SysSetModifyResult
        {
            /// <summary>
            /// 是否修改成功
            /// </summary>
            public bool result { get; set; }

            /// <summary>
            /// 版本号
            /// </summary>
            public string version { get; set; }
        }

        /// <summary>
        /// WiFi信息
        /// </summary>
        public class WifiInfo
        {
            /// <summary>
            /// 信任的wifiId
            /// </summary>
            public string wifiId { get; set; }

            /// <summary>
            /// wifi名称
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// 别名
            /// </summary>
            public string alias { get; set; }

            /// <summary>
            /// 属性
            /// </summary>
            public string property { get; set; }
        }

        /// <summary>
        /// 意见反馈
        /// </summary>
        public class FeedbackPost
        {
            /// <summary>
            /// 意见
            /// </summary>
            public string content { get; set; }

            /// <summary>
            /// Optional contact text; nothing requires this or mobile to be set, and both default
            /// to null.
            /// </summary>
            public string email { get; set; }

            public string mobile { get; set; }
        }

        /// <summary>
        /// 个人资料修改检测
        /// </summary>
        public class UserSyncInfoGetResult
        {
            /// <summary>
            /// 是否变更
            /// </summary>
            public bool isChange { get; set; }

            /// <summary>
            /// The full UserInfo snapshot; Json.NET leaves it null when the response omits it, so
            /// read it only after checking both isChange and null.
            /// </summary>
            public User.UserInfo detail { get; set; }
        }

        /// <summary>
        /// 系统设置修改检测
        /// </summary>
        public class UserSyncConfigGetResult
        {
            /// <summary>
            /// 是否变更
            /// </summary>
            public bool isChange { get; set; }

            /// <summary>
            /// The SysSetInfo counterpart of UserSyncInfoGetResult.detail, with the same null case
            /// when the response leaves it out.
            /// </summary>
            public User.SysSetInfo detail { get; set; }
        }

        /// <summary>
        /// Wifi变更检测
        /// </summary>
        public class UserSyncWifiGetResult
        {
            /// <summary>
            /// 总数
            /// </summary>
            public int count { get; set; }

            /// <summary>
            /// One entry per changed wifi. count is a separate field, so nothing here guarantees
            /// that it equals datas.Count, and datas is null when absent.
            /// </summary>
            public List<User.UserSyncWifiGetResultInfo> datas { get; set; }
        }

        /// <summary>
        /// A single change record: actionType chooses between the modify and delete codes
        /// documented below, and detail holds the wifi data.
        /// </summary>
        public class UserSyncWifiGetResultInfo
        {
            /// <summary>
            /// Also present as detail.wifiId; the class does not check that the two match.
            /// </summary>
            public string wifiId { get; set; }

            /// <summary>
            /// 操作类型 （1：修改，2：删除）
            /// </summary>
            public int actionType { get; set; }

            /// <summary>
            /// Kept as raw text; no parsing happens in this model.
            /// </summary>
            public string versionChangeTime { get; set; }

            /// <summary>
            /// Declared for both action types; the class does not require it to be present for
            /// either.
            /// </summary>
            public User.WifiInfo detail { get; set; }
        }

        /// <summary>
        /// 用户主动加入团队
        /// </summary>
        public class UserSyncTeamProperty
        {
            /// <summary>
            /// 操作类型 （1：修改，2：删除）
            /// </summary>
            public int actionType { get; set; }

            /// <summary>
            /// An int team id, the same type used in UserSyncTeamGetResultInfo and
            /// UserTeamVersionInfo.
            /// </summary>
            public int teamId { get; set; }
        }

        /// <summary>
        /// 团队变更检测
        /// </summary>
        public class UserSyncTeamGetResult
        {
            /// <summary>
            /// 总数
            /// </summary>
            public int count { get; set; }

            /// <summary>
            /// The same count/list pairing as UserSyncWifiGetResult, with the same lack of any
            /// check between the two.
            /// </summary>
            public List<User.UserSyncTeamGetResultInfo> datas { get; set; }
        }

        /// <summary>
        /// A team change record; unlike the wifi record it carries a name instead of a detail
        /// object.
        /// </summary>
        public class UserSyncTeamGetResultInfo
        {
            public int teamId { get; set; }

            public string name { get; set; }

            /// <summary>
            /// An int code with no documentation on this class; UserSyncTeamProperty documents 1
            /// and 2 for its own field of the same name.
            /// </summary>
            public int actionType { get; set; }

            /// <summary>
            /// Text, like the wifi record's versionChangeTime.
            /// </summary>
            public string versionChangeTime { get; set; }
        }

        /// <summary>
        /// 得到用户和团队版本号
        /// </summary>
        public class VersionNumsResult
        {
            /// <summary>
            /// Kept as a string, matching the version fields on UserInfo and on the modify results.
            /// </summary>
            public string userVersion { get; set; }

            /// <summary>
            /// ApiPost returns the user/versionNums response without decrypting it, so a result
            /// read from that path is filled directly from the response JSON.
            /// </summary>
            public List<User.UserTeamVersionInfo> teamVersions { get; set; }
        }

        /// <summary>
        /// A per-team entry that pairs a team version string with a count of online users.
        /// </summary>
        public class UserTeamVersionInfo
        {
            public int teamId { get; set; }

            public string teamVersion { get; set; }

            /// <summary>
            /// A plain int that reads as 0 when the response omits it.
            /// </summary>
            public int userOnLineCount { get; set; }

        }

        /// <summary>
        /// 上传打开状态POST对象
        /// </summary>
        public class UserOnlineTimePost
        {
            /// <summary>
            /// 打开时间戳（开机自启，就当登录时间）
            /// </summary>
            public int openTime { get; set; }

            /// <summary>
            /// 关闭时间戳（登出，和正常关机当关闭时间）
            /// </summary>
            public int hideTime { get; set; }
        }

    }

}
