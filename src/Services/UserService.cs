/*
 * Keeps the signed-in user's profile, system settings and local window configuration in a local
 * database reached through GlobalInfo.UserDB, and turns API response models into local models. The
 * full-save methods count a table's rows and insert only when it is empty, otherwise they update.
 * None of the UPDATE statements has a WHERE clause, so each one writes every row that exists. Most
 * single-field modify methods write locally first and, when isSaveServer is true, then post the
 * same field through one of two private helpers. Those helpers attach the stored version number
 * and store the server's new version only when it is exactly one higher. The timer-push method
 * reverses this order: it calls the server first and writes locally only after the server accepts.
 */
using System;
using System.Linq;
using System.Text;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.User;
using ALMEVIA.PC.Utils;
using UserInfo = ALMEVIA.PC.Models.User.UserInfo;
using SysSetInfo = ALMEVIA.PC.Models.User.SysSetInfo;

namespace ALMEVIA.PC.Services
{
    /// <summary>
    /// Every member is static and works through the shared GlobalInfo.UserDB connection, so the
    /// class holds no state of its own and its methods can be called in any order. The exception is
    /// that modify methods need the target row to exist first, which the Save methods create.
    /// </summary>
    public class UserService
    {
        #region API Model 映射
        /// <summary>
        /// Builds a new local UserInfo from the API model, copying each listed value as is from its
        /// camelCase API property to the matching PascalCase property. Values are not converted or
        /// checked here.
        /// </summary>
        public static UserInfo ApiModelToUserInfo(ALMEVIA.PC.APIServices.ApiModel.User.UserInfo apiModel)
        {
            // A null API model gives null rather than an empty UserInfo, so callers must check the
            // result before saving it.
            if (apiModel == null)
            {
                return null;
            }
            return new UserInfo() {
                UserId=apiModel.userId,
                Account=apiModel.account,
                Nick=apiModel.nick,
                Avatar=apiModel.avatar,
                Mobile=apiModel.mobile,
                MobileBindStatus=apiModel.mobileBindStatus,
                Email=apiModel.email,
                EmailBindStatus=apiModel.emailBindStatus,
                WeChat=apiModel.weChat,
                WeChatBindStatus=apiModel.weChatBindStatus,
                IsOpenWeChatReminder=apiModel.isOpenWeChatReminder,
                LockScreenPassword=apiModel.lockScreenPassword,
                IsDefaultLockScreen=apiModel.isDefaultLockScreen,
                IsOAuthQQ=apiModel.isOAuthQQ,
                IsOAuthWeChat=apiModel.isOAuthWeChat,
                SyncSettings=apiModel.syncSettings,
                Version=apiModel.version,
                CloseWarningBoxTime=apiModel.closeWarningBoxTime,
                IsEmptyPassword=apiModel.isEmptyPassword,
                LockScreenType=apiModel.lockScreenType
            };
        }

       
        #endregion

        #region 用户信息相关
        /// <summary>
        /// 保存用户资料
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        public static int UserInfoSave(UserInfo userInfo)
        {
            // Holds the affected row count from whichever statement runs; 0 means nothing was
            // written.
            int result = 0;
            // An avatar equal to the packaged default image path is stored as empty, so only an
            // avatar the user chose is persisted. This changes the caller's userInfo object too,
            // not just the value written. UserInfoGet fills in GlobalInfo.DefaultAvatar again when
            // it reads an empty value.
            if (userInfo.Avatar== "/ALMEVIA.PC;component/Themes/image/login/login_heads.png")
            {
                userInfo.Avatar = "";
            }
            // The row count picks the branch: 0 rows leads to the INSERT that creates the single
            // row, and 1 or more rows leads to the UPDATE that rewrites them.
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM UserInfo",null) > 0;
            if (!isExists)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("INSERT INTO UserInfo ");
                // UserId and Version are written by neither branch. The version column changes
                // only through UserVersionNumSet, so a full profile save never overwrites the sync
                // version the server helpers depend on.
                sb.Append("(Account, Nick,Avatar,Mobile,MobileBindStatus, Email,EmailBindStatus,WeChat,WeChatBindStatus,IsOpenWeChatReminder,LockScreenPassword,IsDefaultLockScreen,IsOAuthQQ,IsOAuthWeChat,SyncSettings,CloseWarningBoxTime,IsEmptyPassword,LockScreenType)");
                sb.Append("VALUES ");
                sb.Append("(@Account, @Nick,@Avatar,@Mobile,@MobileBindStatus, @Email,@EmailBindStatus,@WeChat,@WeChatBindStatus,@IsOpenWeChatReminder,@LockScreenPassword,@IsDefaultLockScreen,@IsOAuthQQ,@IsOAuthWeChat,@SyncSettings,@CloseWarningBoxTime,@IsEmptyPassword,@LockScreenType) ");
                // Each @ placeholder has a UserInfo property of the same name to supply its value,
                // so adding a column needs a matching property.
                result = GlobalInfo.UserDB.Execute(sb.ToString(), userInfo);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // With no WHERE clause this writes every UserInfo row. The insert-only-when-empty
                // rule above keeps that to the one row.
                sb.Append("UPDATE UserInfo SET ");
                sb.Append("       Account = @Account,");
                sb.Append("       Nick = @Nick,");
                sb.Append("       Avatar = @Avatar,");
                sb.Append("       Mobile = @Mobile,");
                sb.Append("       MobileBindStatus = @MobileBindStatus,");
                sb.Append("       Email = @Email,");
                sb.Append("       EmailBindStatus = @EmailBindStatus,");
                sb.Append("       WeChat = @WeChat,");
                sb.Append("       WeChatBindStatus = @WeChatBindStatus,");
                sb.Append("       IsOpenWeChatReminder = @IsOpenWeChatReminder,");
                sb.Append("       LockScreenPassword = @LockScreenPassword,");
                sb.Append("       IsDefaultLockScreen = @IsDefaultLockScreen,");
                sb.Append("       IsOAuthQQ = @IsOAuthQQ,");
                sb.Append("       IsOAuthWeChat = @IsOAuthWeChat,");
                sb.Append("       SyncSettings = @SyncSettings,");
                sb.Append("       CloseWarningBoxTime = @CloseWarningBoxTime,");
                sb.Append("       IsEmptyPassword = @IsEmptyPassword,");
                // The last assignment has no trailing comma, so a column added after it needs a
                // comma put here first or the statement breaks.
                sb.Append("       LockScreenType =@LockScreenType ");
                result = GlobalInfo.UserDB.Execute(sb.ToString(), userInfo);
            }
            // Returns the raw row count instead of a ServiceResult, so callers decide for
            // themselves what 0 means.
            return result;
        }
        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <returns></returns>
        public static UserInfo UserInfoGet()
        {
            // The table is read without a filter, so the row returned is the one the save methods
            // maintain.
            UserInfo userInfo = GlobalInfo.UserDB.QueryOne<UserInfo>("SELECT * FROM UserInfo");
            // An empty stored avatar, which UserInfoSave produces for the default image, is
            // replaced with GlobalInfo.DefaultAvatar only on the returned object. The table keeps
            // the empty value.
            if (ExtConvert.IsEmpty(userInfo.Avatar))
            {
                userInfo.Avatar = GlobalInfo.DefaultAvatar;
            }
            return userInfo;
        }

        /// <summary>
        /// 修改用户信息(昵称)
        /// </summary>
        /// <param name="nick"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoNickModify(string nick, bool isSaveServer = false)
        {
            int result = 0;
            // The local write always comes first. If no row is affected, for example when UserInfo
            // has no row yet, the method returns the local-save failure and the server is never
            // contacted.
            result=GlobalInfo.UserDB.Execute("UPDATE UserInfo SET Nick = @Nick", new { Nick = nick });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            // isSaveServer defaults to false, so a plain call changes only the local copy. With
            // true, only nick is set on the post, and the helper adds the version.
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { nick = nick });
                // A non-200 code returns the server's msg as the failure. The nick written locally
                // above is not rolled back, so the local and server values can then differ.
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改用户信息(头像)
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoAvatarModify(string avatar, bool isSaveServer = false)
        {
            int result = 0;
            // Unlike UserInfoSave, this path stores the avatar exactly as given, including the
            // default image path, without blanking it.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET Avatar = @Avatar", new { Avatar = avatar });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                // Only avatar is set on the post. Every other UserInfoModifyPost property keeps
                // its C# default value.
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { avatar = avatar });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改用户信息(锁屏密码)
        /// </summary>
        /// <param name="lockScreenPassword"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoLockScreenPasswordModify(string lockScreenPassword, bool isSaveServer = false)
        {
            int result = 0;
            // The lock screen password is written to the local row and sent to the server in the
            // same form it is received; nothing here transforms or checks it.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET LockScreenPassword = @LockScreenPassword", new { LockScreenPassword = lockScreenPassword });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { lockScreenPassword = lockScreenPassword });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改用户信息(锁屏密码默认)
        /// </summary>
        /// <param name="isDefaultLockScreen"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoIsDefaultLockScreenModify(bool isDefaultLockScreen, bool isSaveServer = false)
        {
            int result = 0;
            // Same local-then-server sequence as the other profile modifiers, here storing the
            // default-lock-screen flag.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET IsDefaultLockScreen = @IsDefaultLockScreen", new { IsDefaultLockScreen = isDefaultLockScreen });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { isDefaultLockScreen = isDefaultLockScreen });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改用户信息(锁屏方式LockScreenType)
        /// </summary>
        /// <param name="lockScreenType"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoLockScreenTypeModify(int lockScreenType, bool isSaveServer = false)
        {
            int result = 0;
            // The lock screen type is an int with no range check here, so any value the caller
            // passes is both stored and sent.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET LockScreenType = @LockScreenType", new { LockScreenType = lockScreenType });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { lockScreenType = lockScreenType });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改用户信息(微信提醒)
        /// </summary>
        /// <param name="isOpenWeChatReminder"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoIsOpenWeChatReminderModify(bool isOpenWeChatReminder, bool isSaveServer = false)
        {
            int result = 0;
            // The WeChat reminder flag is stored locally first. A failure to reach the server
            // leaves the new flag in place locally.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET IsOpenWeChatReminder = @IsOpenWeChatReminder", new { IsOpenWeChatReminder = isOpenWeChatReminder });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { isOpenWeChatReminder = isOpenWeChatReminder });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改用户信息(同步录入)
        /// </summary>
        /// <param name="syncSettings"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult UserInfoSyncSettingsModify(string syncSettings, bool isSaveServer = false)
        {
            int result = 0;
            // syncSettings is handled as an opaque string. This method neither parses nor checks
            // its format before storing or sending it.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo SET SyncSettings = @SyncSettings", new { SyncSettings = syncSettings });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<UserInfoModifyResult> callApi = UserInfoModifyToServer(new UserInfoModifyPost() { syncSettings = syncSettings });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改用户信息(服务器保存方法)
        /// </summary>
        /// <param name="apiPost"></param>
        /// <returns></returns>
        private static ApiResult<UserInfoModifyResult> UserInfoModifyToServer(UserInfoModifyPost apiPost)
        {
            // Reads the version currently stored in UserInfo and stamps it on the post, so every
            // profile change sent to the server carries the local version.
            string versionNum = UserVersionNumGet();
            apiPost.version = versionNum;
            ApiResult<UserInfoModifyResult> callApi = ALMEVIA.PC.APIServices.UserService.UserInfoModify(apiPost);
            // callApi.data is read only inside this 200 check, so a failed call never touches the
            // stored version.
            if (callApi.code == 200)
            {
                int newVersion = ExtConvert.ToInt(callApi.data.version);
                int curVersion = ExtConvert.ToInt(versionNum);
                // The returned version is stored only when it is exactly one above the one sent.
                // Sent "5" and returned "6" gives 6 - 5 = 1, so "6" is saved. A return of "8"
                // gives 2, and the stored version stays "5".
                if (newVersion - curVersion == 1)
                {
                    UserVersionNumSet(callApi.data.version);
                }
            }
            // The whole ApiResult goes back so the public modifiers can test code and show msg.
            return callApi;
        }
        #endregion

        #region 系统设置
        /// <summary>
        /// 系统设置信息转为Model
        /// </summary>
        /// <param name="apiModel"></param>
        /// <returns></returns>
        public static SysSetInfo ApiModelToSysSetInfo(ALMEVIA.PC.APIServices.ApiModel.User.SysSetInfo apiModel)
        {
            // A null settings model maps to null. A non-null one is copied property by property
            // with no conversion, in the same way as ApiModelToUserInfo.
            if (apiModel == null)
            {
                return null;
            }
            return new SysSetInfo()
            {
                WindowTop = apiModel.windowTop,
                AutoStart = apiModel.autoStart,
                RemindTop = apiModel.remindTop,
                DesktopKeep = apiModel.desktopKeep,
                HyperlinkDistinguish = apiModel.hyperlinkDistinguish,
                ShortcutOperation = apiModel.shortcutOperation,
                RemindTypes = apiModel.remindTypes,
                RemindKeepSecond = apiModel.remindKeepSecond,
                RemindTextColor = apiModel.remindTextColor,
                RemindSoundKeepSecond = apiModel.remindSoundKeepSecond,
                RemindSoundVolume = apiModel.remindSoundVolume,
                RemindSoundName = apiModel.remindSoundName,
                RemindSoundPath = apiModel.remindSoundPath,
                ContentFontSize = apiModel.contentFontSize,
                TimerPushCTypes = apiModel.timerPushCTypes,
                TimerPushEmail = apiModel.timerPushEmail,
                TimerPushCycle = apiModel.timerPushCycle,
                TimerPushCycleTime = apiModel.timerPushCycleTime,
                ImportantRemindInterval = apiModel.importantRemindInterval,
                WifiSilenceRemindInterval = apiModel.wifiSilenceRemindInterval,
                NoteAddPositionType = apiModel.noteAddPositionType,
                NoteCompleteActionType = apiModel.noteCompleteActionType,
                NewSkinColor = apiModel.newSkinColor
            };
        }


        /// <summary>
        /// 修改系统设置信息(服务器保存方法)
        /// </summary>
        /// <param name="apiPost"></param>
        /// <returns></returns>
        private static ApiResult<SysSetModifyResult> SetInfoModifyToServer(SysSetModifyPost apiPost)
        {
            // Uses the same version handshake as UserInfoModifyToServer, and it reads and writes
            // the same UserInfo Version column. Profile and settings changes therefore advance one
            // shared counter.
            string versionNum = UserVersionNumGet();
            apiPost.version = versionNum;
            ApiResult<SysSetModifyResult> callApi = ALMEVIA.PC.APIServices.UserService.SysSetModify(apiPost);
            if (callApi.code == 200)
            {
                int newVersion = ExtConvert.ToInt(callApi.data.version);
                int curVersion = ExtConvert.ToInt(versionNum);
                // Any jump other than +1, including a lower or equal number, leaves the stored
                // version unchanged.
                if (newVersion - curVersion == 1)
                {
                    UserVersionNumSet(callApi.data.version);
                }
            }
            return callApi;
        }
        /// <summary>
        /// 保存系统设置信息
        /// </summary>
        /// <param name="setInfo"></param>
        /// <returns></returns>
        public static int SysSetInfoSave(SysSetInfo setInfo)
        {
            int result = 0;
            // The same count-then-insert-or-update rule as UserInfoSave keeps UserSetInfo to a
            // single row.
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM UserSetInfo",null) > 0;
            if (!isExists)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("INSERT INTO UserSetInfo ");
                // RemindSoundPath is saved next to RemindSoundName from setInfo as given. The
                // name-only modifier keeps the two columns paired by deriving the path itself.
                sb.Append("(WindowTop,AutoStart, RemindTop, DesktopKeep,HyperlinkDistinguish,ShortcutOperation,RemindTypes,RemindKeepSecond,RemindTextColor,RemindSoundKeepSecond,RemindSoundVolume,RemindSoundName,RemindSoundPath,NewSkinColor,ContentFontSize,TimerPushCTypes,TimerPushEmail,TimerPushCycle,TimerPushCycleTime,ImportantRemindInterval,WifiSilenceRemindInterval,NoteAddPositionType,NoteCompleteActionType)");
                sb.Append("VALUES ");
                sb.Append("(@WindowTop,@AutoStart, @RemindTop, @DesktopKeep,@HyperlinkDistinguish,@ShortcutOperation,@RemindTypes,@RemindKeepSecond,@RemindTextColor,@RemindSoundKeepSecond,@RemindSoundVolume,@RemindSoundName,@RemindSoundPath,@NewSkinColor,@ContentFontSize,@TimerPushCTypes,@TimerPushEmail,@TimerPushCycle,@TimerPushCycleTime,@ImportantRemindInterval,@WifiSilenceRemindInterval,@NoteAddPositionType,@NoteCompleteActionType)");
                result = GlobalInfo.UserDB.Execute(sb.ToString(), setInfo);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // This also has no WHERE clause, so it rewrites every UserSetInfo row with the
                // values from setInfo.
                sb.Append("UPDATE UserSetInfo SET ");
                sb.Append("       WindowTop = @WindowTop,");
                sb.Append("       AutoStart = @AutoStart,");
                sb.Append("       RemindTop = @RemindTop,");
                sb.Append("       DesktopKeep = @DesktopKeep,");
                sb.Append("       HyperlinkDistinguish = @HyperlinkDistinguish,");
                sb.Append("       ShortcutOperation = @ShortcutOperation,");
                sb.Append("       RemindTypes = @RemindTypes,");
                sb.Append("       RemindKeepSecond = @RemindKeepSecond,");
                sb.Append("       RemindTextColor = @RemindTextColor,");
                sb.Append("       RemindSoundKeepSecond = @RemindSoundKeepSecond,");
                sb.Append("       RemindSoundVolume = @RemindSoundVolume,");
                sb.Append("       RemindSoundName = @RemindSoundName,");
                sb.Append("       RemindSoundPath = @RemindSoundPath,");
                sb.Append("       NewSkinColor = @NewSkinColor,");
                sb.Append("       ContentFontSize = @ContentFontSize,");
                sb.Append("       TimerPushCTypes = @TimerPushCTypes,");
                sb.Append("       TimerPushEmail = @TimerPushEmail,");
                sb.Append("       TimerPushCycle = @TimerPushCycle,");
                sb.Append("       TimerPushCycleTime = @TimerPushCycleTime,");
                sb.Append("       ImportantRemindInterval =@ImportantRemindInterval,");
                sb.Append("       WifiSilenceRemindInterval =@WifiSilenceRemindInterval,");
                sb.Append("       NoteAddPositionType =@NoteAddPositionType,");
                // NoteCompleteActionType is the last assignment and has no trailing comma; a
                // column added after it needs one added here.
                sb.Append("       NoteCompleteActionType =@NoteCompleteActionType");
                result = GlobalInfo.UserDB.Execute(sb.ToString(), setInfo);
            }
            // Returns the affected row count. This lets a caller tell a write that changed nothing
            // (0) from a success.
            return result;
        }
        /// <summary>
        /// 读取系统设置信息
        /// </summary>
        /// <returns></returns>
        public static SysSetInfo SysSetInfoGet()
        {
            // Unlike UserInfoGet, no fallback values are applied. Whatever QueryOne returns for
            // the table goes straight to the caller.
            SysSetInfo setInfo = GlobalInfo.UserDB.QueryOne<SysSetInfo>("SELECT * FROM UserSetInfo");
            return setInfo;
        }

        /// <summary>
        /// 修改系全局置顶
        /// </summary>
        /// <param name="windowTop"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoWindowTopModify(bool windowTop, bool isSaveServer = false)
        {
            int result = 0;
            // Same local-first pattern as the profile modifiers, but it goes to the server through
            // SetInfoModifyToServer.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET WindowTop = @WindowTop", new { WindowTop=windowTop });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                // Only windowTop is set on the post. The other SysSetModifyPost properties keep
                // their C# default values.
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { windowTop = windowTop });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改桌面保留
        /// </summary>
        /// <param name="desktopKeep"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoDesktopKeepModify(bool desktopKeep, bool isSaveServer = false)
        {
            int result = 0;
            // The desktop-keep flag is written to every UserSetInfo row. No row at all yields the
            // local-save failure before any server call.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET DesktopKeep = @DesktopKeep", new { DesktopKeep = desktopKeep });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { desktopKeep = desktopKeep });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改提醒置顶
        /// </summary>
        /// <param name="remindTop"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindTopModify(bool remindTop, bool isSaveServer = false)
        {
            int result = 0;
            // Stores the remind-on-top flag. A server error after this point leaves the local
            // value changed.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindTop = @RemindTop", new { RemindTop = remindTop });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindTop = remindTop });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改开机自启
        /// </summary>
        /// <param name="autoStart"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoAutoStartModify(bool autoStart, bool isSaveServer = false)
        {
            int result = 0;
            // Only the stored setting changes here. This method does nothing else with the
            // auto-start value.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET AutoStart = @AutoStart", new { AutoStart = autoStart });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { autoStart = autoStart });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改超级链接识别
        /// </summary>
        /// <param name="hyperlinkDistinguish"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoHyperlinkDistinguishModify(bool hyperlinkDistinguish, bool isSaveServer = false)
        {
            int result = 0;
            // Stores the hyperlink recognition flag locally, and on the server only when
            // isSaveServer is true.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET HyperlinkDistinguish = @HyperlinkDistinguish", new { HyperlinkDistinguish = hyperlinkDistinguish });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { hyperlinkDistinguish = hyperlinkDistinguish });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改修改安全便签内容区域的文字大小
        /// </summary>
        /// <param name="contentFontSize"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoContentFontSizeModify(int contentFontSize, bool isSaveServer = false)
        {
            int result = 0;
            // The font size is an int stored and sent without bounds, so validation has to happen
            // in the caller.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET ContentFontSize = @ContentFontSize", new { ContentFontSize = contentFontSize });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { contentFontSize = contentFontSize });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }


        /// <summary>
        /// 修改修改提醒类型
        /// </summary>
        /// <param name="remindTypes"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindTypesModify(string remindTypes, bool isSaveServer = false)
        {
            int result = 0;
            // remindTypes is kept as a single string. Its format is set by callers and not checked
            // here.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindTypes = @RemindTypes", new { RemindTypes=remindTypes });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindTypes = remindTypes });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒界面停留
        /// </summary>
        /// <param name="remindKeepSecond"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindKeepSecondModify(int remindKeepSecond, bool isSaveServer = false)
        {
            int result = 0;
            // The remind display time is written as given. Zero or negative values are not
            // rejected here.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindKeepSecond = @RemindKeepSecond", new { RemindKeepSecond=remindKeepSecond});
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindKeepSecond = remindKeepSecond });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒音效提醒
        /// </summary>
        /// <param name="remindSoundKeepSecond"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindSoundKeepSecondModify(int remindSoundKeepSecond, bool isSaveServer = false)
        {
            int result = 0;
              // The sound duration is an int saved without limits, in the same way as the display
              // time above.
              result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindSoundKeepSecond = @RemindSoundKeepSecond", new {RemindSoundKeepSecond=remindSoundKeepSecond });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindSoundKeepSecond = remindSoundKeepSecond });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒音效音量
        /// </summary>
        /// <param name="remindSoundVolume"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindSoundVolumeModify(int remindSoundVolume, bool isSaveServer = false)
        {
            int result = 0;
            // The volume is stored and sent unclamped, so a caller-supplied value outside the
            // player's range reaches both the database and the server.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindSoundVolume = @RemindSoundVolume", new { RemindSoundVolume=remindSoundVolume });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindSoundVolume = remindSoundVolume });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 修改提醒音效铃声
        /// </summary>
        /// <param name="remindSoundName"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoRemindSoundNameModify(string remindSoundName, bool isSaveServer = false)
        {
            int result = 0; 
            // The stored path is derived from the name by RemindHelp.RemindSoundNameFull, so
            // callers pass only the name. Both columns are written in one statement, and both
            // values are sent, keeping name and path paired.
            string fullPath = RemindHelp.RemindSoundNameFull(remindSoundName);
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET RemindSoundName = @RemindSoundName,RemindSoundPath=@RemindSoundPath", new
            {
                RemindSoundName = remindSoundName, RemindSoundPath = fullPath
            });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { remindSoundName = remindSoundName, remindSoundPath = fullPath });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒音效重要提醒间隔
        /// </summary>
        /// <param name="importantRemindInterval"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoImportantRemindIntervalModify(int importantRemindInterval, bool isSaveServer = false)
        {
            int result = 0;
            // The important-reminder interval is an int stored without a range check.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET ImportantRemindInterval = @ImportantRemindInterval", new { ImportantRemindInterval = importantRemindInterval });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { importantRemindInterval = importantRemindInterval });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒音效wifi静音提示间隔
        /// </summary>
        /// <param name="wifiSilenceRemindInterval"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoWifiSilenceRemindIntervalModify(int wifiSilenceRemindInterval, bool isSaveServer = false)
        {
            int result = 0;
            // The WiFi silence interval is stored the same way as the important-reminder interval
            // above.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET WifiSilenceRemindInterval = @WifiSilenceRemindInterval", new { WifiSilenceRemindInterval = wifiSilenceRemindInterval });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { wifiSilenceRemindInterval = wifiSilenceRemindInterval });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }


        /// <summary>
        /// 修改提醒便签新增位置类型
        /// </summary>
        /// <param name="noteAddPositionType"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoNoteAddPositionTypeModify(int noteAddPositionType, bool isSaveServer = false)
        {
            int result = 0;
            // The note add-position type is an int code stored as given. This method does not
            // check which codes are valid.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET NoteAddPositionType = @NoteAddPositionType", new { NoteAddPositionType = noteAddPositionType });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { noteAddPositionType = noteAddPositionType });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        /// <summary>
        /// 修改提醒便签执行完成后是否归档
        /// </summary>
        /// <param name="noteCompleteActionType"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoNoteCompleteActionTypeModify(int noteCompleteActionType, bool isSaveServer = false)
        {
            int result = 0;
            // The note completion action is an int code saved locally first and then, with
            // isSaveServer true, sent to the server.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET NoteCompleteActionType = @NoteCompleteActionType", new { NoteCompleteActionType = noteCompleteActionType });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { noteCompleteActionType = noteCompleteActionType });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }
        /// <summary>
        /// 栏目推送设置
        /// </summary>
        /// <param name="apiPost"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoTimerPushModify(SysSetModifyPost apiPost)
        {
            // Unlike the other modifiers, this always calls the server and writes the local row
            // only after a 200 response, so a server failure leaves the local data unchanged.
            // There is no isSaveServer switch.
            int result = 0;
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE UserSetInfo SET ");
            sb.Append(" TimerPushCTypes = @TimerPushCTypes , ");
            sb.Append(" TimerPushEmail = @TimerPushEmail , ");
            sb.Append(" TimerPushCycle = @TimerPushCycle , ");
            sb.Append(" TimerPushCycleTime = @TimerPushCycleTime  ");
            // The version is stamped inline here, since this call goes to SysSetTimePushModify
            // rather than through SetInfoModifyToServer.
            string versionNum = UserVersionNumGet();
            apiPost.version = versionNum;
            ApiResult<SysSetModifyResult> callApi = ALMEVIA.PC.APIServices.UserService.SysSetTimePushModify(apiPost);
            if (callApi.code != 200)
            {
                return ServiceResult.Failed(-1, callApi.msg);
            }
            else
            {
                // The local values are taken from apiPost, the same object sent to the server, so
                // the stored values match what the server accepted.
                result = GlobalInfo.UserDB.Execute(sb.ToString(), new {
                    TimerPushCTypes = apiPost.timerPushCTypes,
                    TimerPushEmail = apiPost.timerPushEmail,
                    TimerPushCycle = apiPost.timerPushCycle,
                    TimerPushCycleTime = apiPost.timerPushCycleTime
                });
                // The version check runs after the local write and is stored even if that write
                // affected no rows. Sent "3" and returned "4" stores "4".
                int newVersion = ExtConvert.ToInt(callApi.data.version);
                int curVersion = ExtConvert.ToInt(versionNum);
                if (newVersion - curVersion == 1)
                {
                    UserVersionNumSet(callApi.data.version);
                }
                // A zero row count, for example with an empty UserSetInfo table, reports failure
                // even though the server has already accepted the change and the version may have
                // advanced.
                if (result > 0)
                {
                    return ServiceResult.Success("修改成功");
                }
                return ServiceResult.Failed(-1, "数据处理出错，请重新尝试");
            }
        }

        /// <summary>
        /// 修改新的皮肤颜色
        /// </summary>
        /// <param name="skinColor"></param>
        /// <param name="isSaveServer"></param>
        /// <returns></returns>
        public static ServiceResult SysSetInfoNewSkinColorModify(string skinColor, bool isSaveServer = false)
        {
            int result = 0;
            // Stores the skin color string as given. It is sent to the server only when
            // isSaveServer is true.
            result = GlobalInfo.UserDB.Execute("UPDATE UserSetInfo SET NewSkinColor = @NewSkinColor", new { NewSkinColor = skinColor });
            if (result == 0)
            {
                return ServiceResult.Failed(-1, "本地保存失败");
            }
            if (isSaveServer)
            {
                ApiResult<SysSetModifyResult> callApi = SetInfoModifyToServer(new SysSetModifyPost() { newSkinColor = skinColor });
                if (callApi.code != 200)
                {
                    return ServiceResult.Failed(-1, callApi.msg);
                }
            }
            return ServiceResult.Success("操作成功");
        }

        #endregion

        #region 本地配置
        /// <summary>
        /// 读取本地配置信息
        /// </summary>
        /// <returns></returns>
        public static UserLocalConfigInfo UserLocalConfigInfoGet()
        {
            // Reads the local-only configuration. No method in this class sends this table to the
            // server.
            UserLocalConfigInfo configInfo = GlobalInfo.UserDB.QueryOne<UserLocalConfigInfo>("SELECT * FROM UserLocalConfigInfo");
            return configInfo;
        }
        /// <summary>
        /// 保存本地配置信息
        /// </summary>
        /// <param name="configInfo"></param>
        /// <returns></returns>
        public static int UserLocalConfigInfoSave(UserLocalConfigInfo configInfo)
        {
            int result = 0;
            // One StringBuilder serves both branches, and the single Execute below runs whichever
            // statement was built.
            StringBuilder sb = new StringBuilder();
            bool isExists = GlobalInfo.UserDB.QueryOne<int>("SELECT Count (*) FROM UserLocalConfigInfo", null) > 0;
            if (!isExists)
            {
                sb.Append("INSERT INTO UserLocalConfigInfo ");
                // The insert writes LastSelectClassId and LastSyncDate too, taking their first
                // values from configInfo.
                sb.Append("(LastSelectClassId,IsShortcutOpen, IsShowTwoHalf,IsOpenClassAnimation,ClassWidthType,CloseWinBtnActionType,ScreenScale,SkinOpacity,LastSyncDate,ShowInTaskbar,MainWindowLeft,MainWindowTop,MainWindowHeight,MainWindowWidth)");
                sb.Append("VALUES ");
                sb.Append("(@LastSelectClassId,@IsShortcutOpen, @IsShowTwoHalf,@IsOpenClassAnimation,@ClassWidthType,@CloseWinBtnActionType,@ScreenScale,@SkinOpacity,@LastSyncDate,@ShowInTaskbar,@MainWindowLeft,@MainWindowTop,@MainWindowHeight,@MainWindowWidth)");
            }
            else
            {
                // The update leaves out LastSelectClassId and LastSyncDate, so values written by
                // LastSelectClassIdSet and LastSyncDateUpdate survive a full config save.
                sb.Append("UPDATE UserLocalConfigInfo SET ");
                sb.Append("       IsShortcutOpen = @IsShortcutOpen,");
                sb.Append("       IsShowTwoHalf = @IsShowTwoHalf,");
                sb.Append("       IsOpenClassAnimation = @IsOpenClassAnimation,");
                sb.Append("       ClassWidthType = @ClassWidthType,");
                sb.Append("       CloseWinBtnActionType = @CloseWinBtnActionType,");
                sb.Append("       ScreenScale = @ScreenScale,");
                sb.Append("       SkinOpacity = @SkinOpacity,");
                sb.Append("       ShowInTaskbar = @ShowInTaskbar,");
                sb.Append("       MainWindowLeft = @MainWindowLeft,");
                sb.Append("       MainWindowTop = @MainWindowTop,");
                sb.Append("       MainWindowHeight = @MainWindowHeight,");
                sb.Append("       MainWindowWidth = @MainWindowWidth");
            }
            // Runs either statement with configInfo as the parameter source, so configInfo needs a
            // property for every @ name used by either branch.
            result = GlobalInfo.UserDB.Execute(sb.ToString(), configInfo);
            return result;
        }
        #endregion

        #region 帐户版本
        /// <summary>
        /// 获取帐户资料版本号
        /// </summary>
        /// <returns></returns>
        public static string UserVersionNumGet()
        {
            // The initial "0" is always replaced by the query result, so it never reaches the
            // caller. The version stays as text and is turned into a number only where it is
            // compared.
            string versionNum = "0";
            versionNum = GlobalInfo.UserDB.QueryOne<string>("SELECT Version FROM UserInfo");
            return versionNum;
        }
        /// <summary>
        /// 设置帐户资料版本号
        /// </summary>
        /// <param name="versionNum"></param>
        /// <returns></returns>
        public static int UserVersionNumSet(string versionNum)
        {
            int result = 0;
            // Writes the version to every UserInfo row. The server helpers call this after an
            // accepted +1 step.
            result = GlobalInfo.UserDB.Execute("UPDATE UserInfo  SET Version = @Version", new { Version = versionNum });
            return result;
        }
        #endregion


        #region 记录帐户最后操作班级ID
        /// <summary>
        /// 获取帐户资料最后操作班级ID
        /// </summary>
        /// <returns></returns>
        public static string LastSelectClassIdGet()
        {
            // Returns the stored class id as text, read from the local config row.
            string classId = GlobalInfo.UserDB.QueryOne<string>("SELECT LastSelectClassId FROM UserLocalConfigInfo");
            return classId;
        }
        /// <summary>
        /// 设置帐户资料最后操作班级ID
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static int LastSelectClassIdSet(string classId)
        {
            // The parameter @classId is matched by the anonymous property of the same name. Full
            // config updates leave this column alone, so this is the method that changes it.
            int result = GlobalInfo.UserDB.Execute("UPDATE UserLocalConfigInfo  SET LastSelectClassId = @classId", new { classId=classId });
            return result;
        }
        #endregion

        #region 记录帐户最后同步时间
        /// <summary>
        /// 获取帐户资料最后同步时间
        /// </summary>
        /// <returns></returns>
        public static DateTime LastSyncDateGet()
        {
            // Reads the last sync time as a DateTime from the local config row.
            DateTime lastSyncDate = GlobalInfo.UserDB.QueryOne<DateTime>("SELECT LastSyncDate FROM UserLocalConfigInfo");
            return lastSyncDate;
        }
        /// <summary>
        /// 更新帐户资料最后同步时间为当前系统时间
        /// </summary>
        /// <returns></returns>
        public static int LastSyncDateUpdate()
        {
            // Stamps DateTime.Now, which is local machine time rather than UTC, so the stored
            // value follows the machine's time zone.
            int result = GlobalInfo.UserDB.Execute("UPDATE UserLocalConfigInfo  SET LastSyncDate = @LastSyncDate",new { LastSyncDate= DateTime.Now});
            return result;
        }
        #endregion
    }
}
