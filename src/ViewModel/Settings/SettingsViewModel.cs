/*
 * Backs the settings screen. It loads the user profile, the system settings and the local config
 * through UserService and exposes them for binding, along with fixed option dictionaries for the
 * drop-downs. Most controls are bound to a RelayCommand that sends the value the view has already
 * written into one of these objects to a service, usually on a background Task. Results that touch
 * bound state are marshalled back with DispatcherHelper. User_UserInfoChange and
 * User_SysSetInfoChange are broadcast through the default Messenger. This instance also listens
 * for both, so each one reruns InitDataInfo and reloads everything. Some commands keep pairs of
 * settings consistent: window-top against desktop-keep, and note add position against note
 * complete action.
 */
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Sys;
using static ALMEVIA.PC.APIServices.ApiModel.Tool;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Models.Common;
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using UserService = ALMEVIA.PC.Services.UserService;
using UserDataService = ALMEVIA.PC.Services.UserDataService;
using NoteService = ALMEVIA.PC.Services.NoteService;
using UserSafeService = ALMEVIA.PC.Services.UserSafeService;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Component;
using ALMEVIA.PC.Views.Settings;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ImageSource = System.Windows.Media.ImageSource;
using Task = System.Threading.Tasks.Task;

namespace ALMEVIA.PC.ViewModel.Settings
{
    /// <summary>
    /// 设置模块视图模型
    /// </summary>
    public class SettingsViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region 公共属性
        /// <summary>
        /// Holds the profile returned by UserService.UserInfoGet. InitDataInfo replaces it on each
        /// reload. Commands read and write its members directly, such as Nick, Avatar,
        /// LockScreenPassword and the OAuth flags.
        /// </summary>
        private UserInfo _userInfo;
        /// <summary>
        /// 用户信息
        /// </summary>
        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                // The setter has no equality check, so assigning a freshly loaded instance in
                // InitDataInfo always raises PropertyChanged and rebinds the view.
                _userInfo = value;
                RaisePropertyChanged(() => UserInfo);
            }
        }

        /// <summary>
        /// Shared by nearly every personalization command. The view writes the chosen value into
        /// this object first, then the command reads it back and persists it through a matching
        /// SysSetInfo...Modify call.
        /// </summary>
        private SysSetInfo _sysSetInfo;
        /// <summary>
        /// 系统设置信息
        /// </summary>
        public SysSetInfo SysSetInfo
        {
            get { return _sysSetInfo; }
            set
            {
                _sysSetInfo = value;
                RaisePropertyChanged(() => SysSetInfo);
            }
        }

        /// <summary>
        /// Local configuration that is saved with UserService.UserLocalConfigInfoSave instead of a
        /// server Modify call. The desktop-keep and taskbar logic reads and writes it.
        /// </summary>
        private UserLocalConfigInfo _userLocalConfigInfo;
        /// <summary>
        /// 用户本地配置信息
        /// </summary>
        public UserLocalConfigInfo UserLocalConfigInfo
        {
            get { return _userLocalConfigInfo; }
            set
            {
                _userLocalConfigInfo = value;
                RaisePropertyChanged(() => UserLocalConfigInfo);
            }
        }
        #endregion

        #region 用户基础设置

        #region 用户昵称
        /// <summary>
        /// Switches the nickname area between display and edit mode. CanEditNick sets it to true.
        /// CancelEditNick and a successful SubmitEditNick set it back to false.
        /// </summary>
        private bool _isEditNick = false;
        /// <summary>
        /// 是否编辑昵称
        /// </summary>
        public bool IsEditNick
        {
            get { return _isEditNick; }
            set
            {
                _isEditNick = value;
                RaisePropertyChanged(() => IsEditNick);
            }
        }

        /// <summary>
        /// Working copy of the nickname that the text box edits. It is kept apart from
        /// _userInfo.Nick so that cancelling can restore the last saved value.
        /// </summary>
        private string _userNick;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string UserNick
        {
            get { return _userNick; }
            set
            {
                _userNick = value;
                RaisePropertyChanged(() => UserNick);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _canEditNick = null;
        /// <summary>
        /// 可编辑
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CanEditNick
        {
            get
            {
                // Created lazily on first read and then reused; the public setter can swap in
                // another command. Its CanExecute predicate always returns true.
                return _canEditNick ??
                    (_canEditNick = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        IsEditNick = true;
                    }, () => { return true; }));
            }
            set { _canEditNick = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _cancelEditNick = null;
        /// <summary>
        /// 取消编辑昵称
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CancelEditNick
        {
            get
            {
                return _cancelEditNick ??
                    (_cancelEditNick = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Throws away the unsaved text by copying the stored profile nickname back
                        // into the edit field, then leaves edit mode.
                        UserNick = _userInfo.Nick;
                        IsEditNick = false;
                    }, () => { return true; }));
            }
            set { _cancelEditNick = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _submitEditNick = null;
        /// <summary>
        /// 提交编辑昵称
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SubmitEditNick
        {
            get
            {
                // Can execute only while UserNick is non-empty by ExtConvert.IsEmpty. Once that
                // holds, the request is sent from a background Task, so the UI thread is not
                // blocked.
                return _submitEditNick ??
                    (_submitEditNick = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // UserNick is read when the task runs, not when the button was
                            // pressed. Whatever text is in the field at that moment is what gets
                            // sent.
                            ServiceResult serviceResult = UserService.UserInfoNickModify(UserNick, true);
                            if (serviceResult.IsSuccess)
                            {
                                // Only after the server accepts the change does the code leave
                                // edit mode and write the name into the profile. A later cancel
                                // then restores the new saved name instead of the old one.
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    IsEditNick = false;
                                    _userInfo.Nick = UserNick;

                                    // This view model is itself registered for this token, so the
                                    // broadcast also reruns InitDataInfo here and reloads UserInfo
                                    // and UserNick from the service.
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", ALMEVIA.PC.Utils.VMMessageToken.User_UserInfoChange);
                                });
                            }
                            else
                            {
                                // On failure the server message is shown and edit mode stays on,
                                // so the user can correct the name and submit again.
                                MessageBoxInfo.ShowDialog(serviceResult.Msg, "提示");
                            }
                        });
                        task.Start();

                    }, () => { return !ExtConvert.IsEmpty(UserNick); }));
            }
            set { _submitEditNick = value; }
        }
        #endregion

        #region 我的头像
        /// <summary>
        /// Busy flag for the avatar upload. It is set at the start of the background task and
        /// cleared at its end on the UI thread, for both success and failure.
        /// </summary>
        private bool _isUploadAvatar = false;
        /// <summary>
        /// 用户头像
        /// </summary>
        public bool IsUploadAvatar
        {
            get { return _isUploadAvatar; }
            set
            {
                _isUploadAvatar = value;
                RaisePropertyChanged(() => IsUploadAvatar);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _uploadAvatarCommand = null;
        /// <summary>
        /// 上传头像
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand UploadAvatarCommand
        {
            get
            {
                return _uploadAvatarCommand ??
                    (_uploadAvatarCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Uses the WPF dialog from Microsoft.Win32. The filter lets the user pick
                        // only jpg, png, jpeg or bmp files.
                        Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                        openFileDialog.Filter = "(*.jpg,*.png,*.jpeg,*.bmp)|*.jpg;*.png;*.jpeg;*.bmp;";
                        // ShowDialog returns a nullable bool. Only an explicit true continues;
                        // cancelling or closing the dialog does nothing.
                        if (openFileDialog.ShowDialog() == true)
                        {
                            var fileName = openFileDialog.FileName;
                            // Guards against an empty path even after a confirmed dialog, and
                            // reports it instead of starting an upload.
                            if (ExtConvert.IsEmpty(fileName))
                            {
                                MessageBoxInfo.ShowDialog("请选择一张图片！", "提示");
                                return;
                            }
                            Task task = new Task(() =>
                            {
                                IsUploadAvatar = true;
                                // Upload happens in two steps. The file goes to
                                // ToolService.UploadImg first, and code 200 means success. The
                                // returned data.filePath is then sent to UserInfoAvatarModify as
                                // the new avatar. Any other code shows the API message and skips
                                // the second step.
                                ApiResult<UploadImgResult> apiResult = ToolService.UploadImg(fileName);
                                if (apiResult.code != 200)
                                {
                                    MessageBoxInfo.ShowDialog(apiResult.msg, "提示");
                                }
                                else
                                {
                                    var result = UserService.UserInfoAvatarModify(apiResult.data.filePath, true);
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        if (result.IsSuccess)
                                        {
                                            // The profile's Avatar is set to the server path only
                                            // when both calls succeeded. The User_UserInfoChange
                                            // broadcast that follows makes listeners, including
                                            // this instance, reload.
                                            UserInfo.Avatar = apiResult.data.filePath;

                                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", ALMEVIA.PC.Utils.VMMessageToken.User_UserInfoChange);
                                        }
                                        else
                                        {
                                            MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                        }
                                    });
                                }
                                // Placed after both branches so the busy flag is reset whichever
                                // way the upload went.
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    IsUploadAvatar = false;
                                });
                            });
                            task.Start();
                        };
                    }));
            }
            set { _uploadAvatarCommand = value; }
        }
        #endregion

        #region 锁屏设置
        /// <summary>
        /// Prevents repeated submissions of the lock screen password. It is false from the moment
        /// the command starts until the result has been shown on the UI thread.
        /// </summary>
        private bool _lockScreenPasswordIsEnabled = true;
        /// <summary>
        /// 密码修改是否可用
        /// </summary>
        public bool LockScreenPasswordIsEnabled
        {
            get { return _lockScreenPasswordIsEnabled; }
            set
            {
                _lockScreenPasswordIsEnabled = value;
                RaisePropertyChanged(() => LockScreenPasswordIsEnabled);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _lockScreenPasswordModifyCommand = null;
        /// <summary>
        /// 修改锁屏密码
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand LockScreenPasswordModifyCommand
        {
            get
            {
                // Can execute only while LockScreenPasswordIsEnabled is true and
                // GlobalInfo.IsLockTimeAxis is false.
                return _lockScreenPasswordModifyCommand ??
                    (_lockScreenPasswordModifyCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // The flag is cleared on the UI thread before the task is created, so the
                        // CanExecute predicate already reports false while the request is
                        // outstanding.
                        LockScreenPasswordIsEnabled = false;
                        Task task = new Task(() =>
                        {
                            // Sends UserInfo.LockScreenPassword, the profile member the view edits
                            // directly. No separate working copy exists, unlike the nickname.
                            var result = UserService.UserInfoLockScreenPasswordModify(UserInfo.LockScreenPassword, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (!result.IsSuccess)
                                {
                                    MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                }
                                else
                                {
                                    MessageBoxInfo.ShowDialog("锁屏密码修改成功！", "提示");
                                }
                                // Re-enabled after either outcome, once the result message has
                                // been shown.
                                LockScreenPasswordIsEnabled = true;
                            });
                        });
                        task.Start();
                    }, () => { return LockScreenPasswordIsEnabled && !GlobalInfo.IsLockTimeAxis; }));
            }
            set { _lockScreenPasswordModifyCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _isDefaultLockScreenChangeCommand = null;
        /// <summary>
        /// 是否使用默认配置
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand IsDefaultLockScreenChangeCommand
        {
            get
            {
                // The view has already written the new IsDefaultLockScreen value into UserInfo.
                // The command only persists it in the background, and the service result is not
                // inspected.
                return _isDefaultLockScreenChangeCommand ??
                    (_isDefaultLockScreenChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            UserService.UserInfoIsDefaultLockScreenModify(UserInfo.IsDefaultLockScreen, true);
                        });
                        task.Start();
                    }));
            }
            set { _isDefaultLockScreenChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _lockScreenTypeChangeCommand = null;
        /// <summary>
        /// 锁屏显示方式变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand LockScreenTypeChangeCommand
        {
            get
            {
                // Same pattern as the default lock screen toggle: UserInfo.LockScreenType is sent
                // as bound, and the result is not checked.
                return _lockScreenTypeChangeCommand ??
                    (_lockScreenTypeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            UserService.UserInfoLockScreenTypeModify(UserInfo.LockScreenType, true);
                        });
                        task.Start();
                    }));
            }
            set { _lockScreenTypeChangeCommand = value; }
        }
        #endregion

        #region 账号安全
        /// <summary>
        /// Enabled state of the first provider's unbind button. OAuthClearBindCommand clears it
        /// while a confirmation or request for provider 1 is pending.
        /// </summary>
        private bool _oAuthClearBindQQIsEnabled = true;
        /// <summary>
        /// 清除QQ绑定是否可用
        /// </summary>
        public bool OAuthClearBindQQIsEnabled
        {
            get { return _oAuthClearBindQQIsEnabled; }
            set
            {
                _oAuthClearBindQQIsEnabled = value;
                RaisePropertyChanged(() => OAuthClearBindQQIsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the second provider's unbind button. OAuthClearBindCommand clears it
        /// for provider 2.
        /// </summary>
        private bool _oAuthClearBindWXIsEnabled = true;
        /// <summary>
        /// 清除微信绑定是否可用
        /// </summary>
        public bool OAuthClearBindWXIsEnabled
        {
            get { return _oAuthClearBindWXIsEnabled; }
            set
            {
                _oAuthClearBindWXIsEnabled = value;
                RaisePropertyChanged(() => OAuthClearBindWXIsEnabled);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand<int> _oAuthClearBindCommand = null;
        /// <summary>
        /// 清除登录绑定
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<int> OAuthClearBindCommand
        {
            get
            {
                return _oAuthClearBindCommand ??
                    (_oAuthClearBindCommand = new GalaSoft.MvvmLight.Command.RelayCommand<int>((i) =>
                    {
                        // The integer parameter selects the provider: 1 disables only the first
                        // button and 2 only the second. Any other value keeps the fallback label,
                        // disables neither button, and is still passed to the service if
                        // confirmed.
                        var action = "未知";
                        if (i == 1)
                        {
                            action = "QQ";
                            OAuthClearBindQQIsEnabled = false;
                        }
                        else if (i == 2)
                        {
                            action = "微信";
                            OAuthClearBindWXIsEnabled = false;
                        }
                        // A confirmation dialog names the provider. Any result other than true
                        // re-enables both buttons and stops before any request is made.
                        var isOk = MessageBoxInfo.ShowDialog($"确定要解绑{action}登录吗？", "提示");
                        if (isOk != true)
                        {
                            OAuthClearBindQQIsEnabled = true;
                            OAuthClearBindWXIsEnabled = true;
                            return;
                        }
                        Task task = new Task(() =>
                        {
                            // The same integer chosen by the view is sent to
                            // UserSafeService.OAuthClearBind. The call runs off the UI thread.
                            var result = UserSafeService.OAuthClearBind(i);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (!result.IsSuccess)
                                {
                                    MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                }
                                else
                                {
                                    // The local bound flag for the provider is cleared only after
                                    // the server reports success. For values other than 1 or 2 no
                                    // flag changes, but the success message is still shown.
                                    if (i == 1)
                                    {
                                        UserInfo.IsOAuthQQ = false;
                                    }
                                    else if (i == 2)
                                    {
                                        UserInfo.IsOAuthWeChat = false;
                                    }
                                    MessageBoxInfo.ShowDialog("解绑成功！", "提示");
                                }
                                // Both buttons are re-enabled, not just the one that was disabled,
                                // which also covers the unknown-provider case.
                                OAuthClearBindQQIsEnabled = true;
                                OAuthClearBindWXIsEnabled = true;
                            });
                        });
                        task.Start();
                    }));
            }
            set { _oAuthClearBindCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand<int> _oAuthBindCommand = null;
        /// <summary>
        /// 绑定登录
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<int> OAuthBindCommand
        {
            get
            {
                return _oAuthBindCommand ??
                    (_oAuthBindCommand = new GalaSoft.MvvmLight.Command.RelayCommand<int>((i) =>
                    {
                        // Opens the authorization window in "bind" mode for provider i. The finish
                        // handler is attached before ShowDialog, so the result reaches it while
                        // the modal window is running.
                        OAuthWebBrowser webBrowser = new OAuthWebBrowser(i, "bind");
                        webBrowser.DoFinishEvent += new System.Action<CheckOAuthStateResult>((r) =>
                        {
                            // The window's result must have status "ok" and a non-empty openId.
                            // Any other result, such as a closed window, leaves the binding
                            // untouched and shows nothing.
                            if (r.status == "ok" && !ExtConvert.IsEmpty(r.openId))
                            {
                                // Unlike unbinding, this service call runs directly in the event
                                // handler with no background Task or dispatcher hop.
                                var result = UserSafeService.OAuthBind(i, r.openId);
                                if (!result.IsSuccess)
                                {
                                    MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                }
                                else
                                {
                                    // Provider 1 sets IsOAuthQQ and provider 2 sets IsOAuthWeChat.
                                    // For other values no flag changes, but the success message is
                                    // shown.
                                    if (i == 1)
                                    {
                                        UserInfo.IsOAuthQQ = true;
                                    }
                                    else if (i == 2)
                                    {
                                        UserInfo.IsOAuthWeChat = true;
                                    }
                                    MessageBoxInfo.ShowDialog("绑定成功！", "提示");
                                }
                            }
                        });
                        // Blocks the calling command until the authorization window is closed.
                        webBrowser.ShowDialog();
                    }));
            }
            set { _oAuthBindCommand = value; }
        }

        #endregion

        #region 微信提醒推送
        private GalaSoft.MvvmLight.Command.RelayCommand _isOpenWeChatReminderChangeCommand = null;
        /// <summary>
        /// 是否开启微信提醒推送变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand IsOpenWeChatReminderChangeCommand
        {
            get
            {
                return _isOpenWeChatReminderChangeCommand ??
                    (_isOpenWeChatReminderChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // UserInfo.IsOpenWeChatReminder already holds the toggled value from
                            // the binding. It is persisted in the background and the result is
                            // ignored.
                            UserService.UserInfoIsOpenWeChatReminderModify(UserInfo.IsOpenWeChatReminder, true);
                        });
                        task.Start();
                    }));
            }
            set { _isOpenWeChatReminderChangeCommand = value; }
        }
        #endregion

        #region 应用云端同步
        /// <summary>
        /// The three sync flags mirror the codes in UserInfo.SyncSettings, which InitDataInfo
        /// parses. SyncSettingsChangeCommand rebuilds the code string from them.
        /// </summary>
        private bool _isSyncSkin;
        /// <summary>
        /// 是否同步皮肤
        /// </summary>
        public bool IsSyncSkin
        {
            get { return _isSyncSkin; }
            set
            {
                _isSyncSkin = value;
                RaisePropertyChanged(() => IsSyncSkin);
            }
        }
        private bool _isSyncRemind;
        /// <summary>
        /// 是否同步提醒
        /// </summary>
        public bool IsSyncRemind
        {
            get { return _isSyncRemind; }
            set
            {
                _isSyncRemind = value;
                RaisePropertyChanged(() => IsSyncRemind);
            }
        }
        private bool _isSyncHyperlinkDistinguish;
        /// <summary>
        /// 是否同步超链接识别
        /// </summary>
        public bool IsSyncHyperlinkDistinguish
        {
            get { return _isSyncHyperlinkDistinguish; }
            set
            {
                _isSyncHyperlinkDistinguish = value;
                RaisePropertyChanged(() => IsSyncHyperlinkDistinguish);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _syncSettingsChangeCommand = null;
        /// <summary>
        /// 应用云端同步变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SyncSettingsChangeCommand
        {
            get
            {
                return _syncSettingsChangeCommand ??
                    (_syncSettingsChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Builds the code list in fixed order: 1 for skin, 2 for remind, 3 for
                        // hyperlink detection. For example, skin and hyperlink checked gives
                        // "1,3", and nothing checked gives an empty string.
                        List<string> syncSettings = new List<string>();
                        if (IsSyncSkin)
                        {
                            syncSettings.Add("1");
                        }
                        if (IsSyncRemind)
                        {
                            syncSettings.Add("2");
                        }
                        if (IsSyncHyperlinkDistinguish)
                        {
                            syncSettings.Add("3");
                        }
                        Task task = new Task(() =>
                        {
                            // The list is fully built on the UI thread before the task starts, so
                            // the task only joins and sends it. The profile's SyncSettings is not
                            // updated locally.
                            UserService.UserInfoSyncSettingsModify(String.Join(",", syncSettings), true);
                        });
                        task.Start();
                    }));
            }
            set { _syncSettingsChangeCommand = value; }
        }
        #endregion

        #region 快照恢复
        /// <summary>
        /// The snapshot date chosen for restore. The constructor's background load preselects the
        /// first entry, or null when there are no snapshots.
        /// </summary>
        private string _snapshotRestoreDate;
        /// <summary>
        /// 快照恢复日期
        /// </summary>
        public string SnapshotRestoreDate
        {
            get { return _snapshotRestoreDate; }
            set
            {
                _snapshotRestoreDate = value;
                RaisePropertyChanged(() => SnapshotRestoreDate);
            }
        }

        /// <summary>
        /// Filled once by the constructor's background task on the UI thread. InitDataInfo does not
        /// reload it.
        /// </summary>
        private ObservableCollection<string> _snapshotList;
        /// <summary>
        /// 快照列表
        /// </summary>
        public ObservableCollection<string> SnapshotList
        {
            get { return _snapshotList; }
            set
            {
                _snapshotList = value;
                RaisePropertyChanged(() => SnapshotList);
            }
        }

        /// <summary>
        /// Cleared while a restore runs and part of the restore command's CanExecute predicate, so
        /// a second restore cannot be started during the first.
        /// </summary>
        private bool _snapshotRestoreIsEnabled = true;
        /// <summary>
        /// 快照恢复按钮是否可用
        /// </summary>
        public bool SnapshotRestoreIsEnabled
        {
            get { return _snapshotRestoreIsEnabled; }
            set
            {
                _snapshotRestoreIsEnabled = value;
                RaisePropertyChanged(() => SnapshotRestoreIsEnabled);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _snapshotRestoreCommand = null;
        /// <summary>
        /// 快照还原
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SnapshotRestoreCommand
        {
            get
            {
                // Can execute only while no restore is running and a snapshot date is selected; a
                // null or empty SnapshotRestoreDate keeps it disabled.
                return _snapshotRestoreCommand ??
                    (_snapshotRestoreCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // The warning says that everything from the chosen date until now will be
                        // deleted for good. Only an explicit true proceeds.
                        var isOk = MessageBoxInfo.ShowDialog("还原将会删除所选还原日至现在的所有内容，并且无法恢复，请慎重选择！", "提示");
                        if (isOk == true)
                        {
                            SnapshotRestoreIsEnabled = false;
                            // Sent on the UI thread before the task starts, so the main window
                            // enters its loading state for the duration of the restore.
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(string.Empty, ALMEVIA.PC.Utils.VMMessageToken.Main_LoadingBegin);
                            Task task = new Task(() =>
                            {
                                // SnapshotRestoreDate is read inside the task, so the value sent
                                // is the selection at the moment the task runs.
                                var result = UserDataService.SnapshotRestore(SnapshotRestoreDate);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (result.IsSuccess)
                                    {
                                        MessageBoxInfo.Show("快照还原成功", "提示");
                                        // On success no Main_LoadingEnd is sent from here. Instead
                                        // Main_SyncGetBegin is sent with the string "LoadingEnd"
                                        // as its payload.
                                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("LoadingEnd", ALMEVIA.PC.Utils.VMMessageToken.Main_SyncGetBegin);
                                    }
                                    else
                                    {
                                        MessageBoxInfo.Show(result.Msg, "提示");
                                        // On failure the loading state is ended directly with
                                        // Main_LoadingEnd after the server message is shown.
                                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(string.Empty, ALMEVIA.PC.Utils.VMMessageToken.Main_LoadingEnd);
                                    }
                                    SnapshotRestoreIsEnabled = true;
                                });
                            });
                            task.Start();
                        }
                    }, () => { return SnapshotRestoreIsEnabled && !ExtConvert.IsEmpty(SnapshotRestoreDate); }));
            }
            set { _snapshotRestoreCommand = value; }
        }
        #endregion

        #region 其他设置项
        private bool _isCloseMin;
        /// <summary>
        /// 是否关闭最小化
        /// </summary>
        public bool IsCloseMin
        {
            get { return _isCloseMin; }
            set
            {
                _isCloseMin = value;
                RaisePropertyChanged(() => IsCloseMin);
            }
        }
        #endregion

        #endregion

        #region 系统个性化
        #region 下拉列表初始化
        /// <summary>
        /// 快捷操作方式
        /// </summary>
        public Dictionary<int, string> ShortcutOperationItems { get; set; }
        /// <summary>
        /// 便签内容字号
        /// </summary>
        public Dictionary<int, string> ContentFontSizeItems { get; set; }
        /// <summary>
        /// 画面显示比例
        /// </summary>
        public Dictionary<double, string> ScreenScaleItems { get; set; }
        /// <summary>
        /// 便签添加位置
        /// </summary>
        public Dictionary<int, string> NoteAddPositionTypeItems { get; set; }
        /// <summary>
        /// 便签完成动作
        /// </summary>
        public Dictionary<int, string> NoteCompleteActionTypeItems { get; set; }
        /// <summary>
        /// 便签分类宽度
        /// </summary>
        public Dictionary<int, string> NoteClassWidthTypeItems { get; set; }
        #endregion

        #region 窗体置顶
        private GalaSoft.MvvmLight.Command.RelayCommand _setWindowTopChangeCommand = null;
        /// <summary>
        /// 窗体置顶变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetWindowTopChangeCommand
        {
            get
            {
                return _setWindowTopChangeCommand ??
                    (_setWindowTopChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // Persists the new WindowTop value first. The dependent desktop-keep
                            // change below happens only if that call succeeds.
                            var result = UserService.SysSetInfoWindowTopModify(SysSetInfo.WindowTop, true);
                            if (result.IsSuccess)
                            {
                                // Window-top and desktop-keep are kept mutually exclusive. Turning
                                // window-top on while desktop-keep is on clears desktop-keep and
                                // persists that too. Turning window-top off leaves desktop-keep as
                                // it is.
                                if (SysSetInfo.WindowTop && SysSetInfo.DesktopKeep)
                                {
                                    SysSetInfo.DesktopKeep = false;
                                    UserService.SysSetInfoDesktopKeepModify(SysSetInfo.DesktopKeep, true);
                                }
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // Broadcast only on success. Listeners, including this
                                    // instance through InitDataInfo, reload the system settings,
                                    // so the cleared desktop-keep flag reappears in the view.
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", ALMEVIA.PC.Utils.VMMessageToken.User_SysSetInfoChange);
                                });
                            }
                        });
                        task.Start();
                    }));
            }
            set { _setWindowTopChangeCommand = value; }
        }
        #endregion

        #region 桌面常驻
        private GalaSoft.MvvmLight.Command.RelayCommand _setDesktopKeepChangeCommand = null;
        /// <summary>
        /// 桌面常驻变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetDesktopKeepChangeCommand
        {
            get
            {
                return _setDesktopKeepChangeCommand ??
                    (_setDesktopKeepChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // Persists DesktopKeep. On success, turning it on also clears
                            // WindowTop on the server, and clears ShowInTaskbar in the local
                            // config if either was set. Turning it off changes nothing else.
                            var result = UserService.SysSetInfoDesktopKeepModify(SysSetInfo.DesktopKeep, true);
                            if (result.IsSuccess)
                            {
                                if (SysSetInfo.DesktopKeep)
                                {
                                    if (SysSetInfo.WindowTop)
                                    {
                                        SysSetInfo.WindowTop = false;
                                        UserService.SysSetInfoWindowTopModify(SysSetInfo.WindowTop, true);
                                    }
                                    // ShowInTaskbar lives in the local config, so it is saved with
                                    // UserLocalConfigInfoSave instead of a server Modify call.
                                    // This mirrors the reverse rule in
                                    // UserLocalConfigInfoSaveCommand.
                                    if (UserLocalConfigInfo.ShowInTaskbar)
                                    {
                                        UserLocalConfigInfo.ShowInTaskbar = false;
                                        UserService.UserLocalConfigInfoSave(UserLocalConfigInfo);
                                    }
                                }
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", ALMEVIA.PC.Utils.VMMessageToken.User_SysSetInfoChange);
                                });
                            }
                        });
                        task.Start();
                    }));
            }
            set { _setDesktopKeepChangeCommand = value; }
        }
        #endregion

        #region 提醒窗体置顶
        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindTopChangeCommand = null;
        /// <summary>
        /// 提醒窗体置顶变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindTopChangeCommand
        {
            get
            {
                return _setRemindTopChangeCommand ??
                    (_setRemindTopChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // RemindTop is persisted in the background without checking the result
                            // or sending a change message.
                            UserService.SysSetInfoRemindTopModify(SysSetInfo.RemindTop, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindTopChangeCommand = value; }
        }
        #endregion

        #region 开机自动启动
        private GalaSoft.MvvmLight.Command.RelayCommand _setAutoStartChangeCommand = null;
        /// <summary>
        /// 开机自动启动变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetAutoStartChangeCommand
        {
            get
            {
                return _setAutoStartChangeCommand ??
                    (_setAutoStartChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // The stored AutoStart flag is persisted first, with its result not
                            // checked. The registry change itself is left to a separate helper
                            // executable launched below.
                            UserService.SysSetInfoAutoStartModify(SysSetInfo.AutoStart, true);


                            ProcessStartInfo startInfo = new ProcessStartInfo();
                            startInfo.CreateNoWindow = true;
                            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            startInfo.UseShellExecute = true;
                            var wPath = System.Environment.CurrentDirectory;
                            // The helper is looked up in the application's startup folder, which
                            // also becomes the working directory of the new process.
                            wPath = System.Windows.Forms.Application.StartupPath;
                            startInfo.WorkingDirectory = wPath;
                            startInfo.FileName = wPath + "\\ALMEVIA.PC.Operation.exe";
                            // Arguments carry the verb and bool.ToString of the flag. For example,
                            // AutoStart true gives "autoStart True", and false gives "autoStart
                            // False".
                            startInfo.Arguments = "autoStart " + SysSetInfo.AutoStart;

                            //检测操作系统版本是否为vista或更高。如果是，则以管理员权限运行
                            Version systemVersion = System.Environment.OSVersion.Version;
                            if (systemVersion.Major > 5)
                            {
                                // The runas verb only takes effect with shell execution, which
                                // UseShellExecute = true above enables.
                                startInfo.Verb = "runas";
                            }

                            try
                            {
                                // WaitForExit holds the background task until the helper finishes.
                                // A start failure, including a declined elevation prompt, lands in
                                // the catch and is shown as a message.
                                Process proc = Process.Start(startInfo);
                                proc.WaitForExit();
                            }
                            catch (Exception Exception)
                            {
                                MessageBoxInfo.ShowDialog(Exception.Message, "提示");
                            }

                        });
                        task.Start();
                    }));
            }
            set { _setAutoStartChangeCommand = value; }
        }
        /// <summary>
        /// 系统是否为自启动
        /// </summary>
        private bool IsSysAutoStart()
        {
            // Returns true only when the current user's Run key contains the value named below.
            // Any exception, including the key being absent, yields false.
            bool isAutoStart = false;
            try
            {
                RegistryKey key = Registry.CurrentUser;//HKEY_CURRENT_USER
                // OpenSubKey with one argument opens the key read-only. If the key does not exist
                // it returns null, GetValue then throws, and the empty catch turns that into
                // false.
                RegistryKey runKey = key.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
                object objResult = runKey.GetValue("MineRia");
                runKey.Close();
                if (objResult != null)
                {
                    isAutoStart = true;
                }
            }
            catch { }
            return isAutoStart;
        }
        #endregion

        #region 提醒超链接识别
        private GalaSoft.MvvmLight.Command.RelayCommand _setHyperlinkDistinguishChangeCommand = null;
        /// <summary>
        /// 提醒超链接识别变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetHyperlinkDistinguishChangeCommand
        {
            get
            {
                return _setHyperlinkDistinguishChangeCommand ??
                    (_setHyperlinkDistinguishChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // HyperlinkDistinguish is persisted in the background as bound; the
                            // result is not used.
                            UserService.SysSetInfoHyperlinkDistinguishModify(SysSetInfo.HyperlinkDistinguish, true);
                        });
                        task.Start();
                    }));
            }
            set { _setHyperlinkDistinguishChangeCommand = value; }
        }
        #endregion

        #region 便签内容字号
        private GalaSoft.MvvmLight.Command.RelayCommand _setContentFontSizeChangeCommand = null;
        /// <summary>
        /// 便签内容字号变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetContentFontSizeChangeCommand
        {
            get
            {
                return _setContentFontSizeChangeCommand ??
                    (_setContentFontSizeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // Persists the font size, then broadcasts it as an int payload on
                            // Settings_NoteFontSizeChange so note views can resize. The broadcast
                            // is sent whatever the service returned.
                            UserService.SysSetInfoContentFontSizeModify(SysSetInfo.ContentFontSize, true);
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SysSetInfo.ContentFontSize, ALMEVIA.PC.Utils.VMMessageToken.Settings_NoteFontSizeChange);
                        });
                        task.Start();
                    }));
            }
            set { _setContentFontSizeChangeCommand = value; }
        }
        #endregion

        #region 便签添加位置
        private GalaSoft.MvvmLight.Command.RelayCommand _setNoteAddPositionTypeChangeCommand = null;
        /// <summary>
        /// 便签添加位置变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetNoteAddPositionTypeChangeCommand
        {
            get
            {
                return _setNoteAddPositionTypeChangeCommand ??
                    (_setNoteAddPositionTypeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            var result = UserService.SysSetInfoNoteAddPositionTypeModify(SysSetInfo.NoteAddPositionType, true);
                            if (result.IsSuccess)
                            {
                                // Position and complete action are kept compatible. Position 0
                                // (labelled bottom) with action 2 (labelled to bottom) switches
                                // the action to 1. Position 1 (labelled top) with action 1
                                // switches the action to 2. For example, choosing position 0 while
                                // the action is 2 saves action 1. Actions 0 and 3 are never
                                // touched.
                                if (SysSetInfo.NoteAddPositionType == 0 && SysSetInfo.NoteCompleteActionType == 2)
                                {
                                    SysSetInfo.NoteCompleteActionType = 1;
                                    UserService.SysSetInfoNoteCompleteActionTypeModify(SysSetInfo.NoteCompleteActionType, true);
                                }
                                else if (SysSetInfo.NoteAddPositionType == 1 && SysSetInfo.NoteCompleteActionType == 1)
                                {
                                    SysSetInfo.NoteCompleteActionType = 2;
                                    UserService.SysSetInfoNoteCompleteActionTypeModify(SysSetInfo.NoteCompleteActionType, true);
                                }
                            }
                        });
                        task.Start();
                    }));
            }
            set { _setNoteAddPositionTypeChangeCommand = value; }
        }
        #endregion

        #region 便签完成动作
        private GalaSoft.MvvmLight.Command.RelayCommand _setNoteCompleteActionTypeChangeCommand = null;
        /// <summary>
        /// 便签完成动作变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetNoteCompleteActionTypeChangeCommand
        {
            get
            {
                return _setNoteCompleteActionTypeChangeCommand ??
                    (_setNoteCompleteActionTypeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            var result = UserService.SysSetInfoNoteCompleteActionTypeModify(SysSetInfo.NoteCompleteActionType, true);
                            if (result.IsSuccess)
                            {
                                // The reverse rule, for when the action changes. Action 2 with
                                // position 0 moves the position to 1, and action 1 with position 1
                                // moves it to 0. For example, choosing action 1 while the position
                                // is 1 saves position 0. Actions 0 and 3 leave the position alone.
                                if (SysSetInfo.NoteCompleteActionType == 2 && SysSetInfo.NoteAddPositionType == 0)
                                {
                                    SysSetInfo.NoteAddPositionType = 1;
                                    UserService.SysSetInfoNoteAddPositionTypeModify(SysSetInfo.NoteAddPositionType, true);
                                }
                                else if (SysSetInfo.NoteCompleteActionType == 1 && SysSetInfo.NoteAddPositionType == 1)
                                {
                                    SysSetInfo.NoteAddPositionType = 0;
                                    UserService.SysSetInfoNoteAddPositionTypeModify(SysSetInfo.NoteAddPositionType, true);
                                }
                            }
                        });
                        task.Start();
                    }));
            }
            set { _setNoteCompleteActionTypeChangeCommand = value; }
        }
        #endregion

        #region 便签分类栏宽度
        private GalaSoft.MvvmLight.Command.RelayCommand _userLocalConfigInfoSaveCommand = null;
        /// <summary>
        /// 本地配置保存
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand UserLocalConfigInfoSaveCommand
        {
            get
            {
                return _userLocalConfigInfoSaveCommand ??
                    (_userLocalConfigInfoSaveCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Saves synchronously on the UI thread. A return value above zero counts
                        // as saved, and only then do the desktop-keep rule and the change
                        // broadcast run.
                        if (UserService.UserLocalConfigInfoSave(UserLocalConfigInfo) > 0)
                        {
                            // Showing in the taskbar and desktop-keep exclude each other. Enabling
                            // ShowInTaskbar while DesktopKeep is on clears DesktopKeep locally and
                            // persists it in the background.
                            if (UserLocalConfigInfo.ShowInTaskbar && SysSetInfo.DesktopKeep)
                            {
                                SysSetInfo.DesktopKeep = false;
                                Task task = new Task(() =>
                                {
                                    UserService.SysSetInfoDesktopKeepModify(SysSetInfo.DesktopKeep, true);
                                });
                                task.Start();
                            }
                            // Only User_UserLocalConfigInfoChange is sent. No
                            // User_SysSetInfoChange follows the DesktopKeep change here, so this
                            // instance does not rerun InitDataInfo for it.
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", ALMEVIA.PC.Utils.VMMessageToken.User_UserLocalConfigInfoChange);
                        }
                    }));
            }
            set { _userLocalConfigInfoSaveCommand = value; }
        }
        #endregion

        /// <summary>
        /// Assigned in the constructor. Its action only shows the current RemindKeepSecond value in
        /// a message box.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand ShowSelectedCompanyCommand { get; set; }
        #endregion

        #region 提醒个性化
        /// <summary>
        /// 提醒保持时长（秒）
        /// </summary>
        public Dictionary<int, string> RemindKeepSecondItems { get; set; }
        /// <summary>
        /// 提醒文字颜色
        /// </summary>
        public Dictionary<string, string> RemindTextColorItems { get; set; }


        /// <summary>
        /// Mirrors code 1 in SysSetInfo.RemindTypes. InitDataInfo sets it from that string, and
        /// SetRemindTypesChangeCommand rebuilds the string from it.
        /// </summary>
        private bool _isRemindTypeCha = false;
        /// <summary>
        /// 是否弹窗提醒
        /// </summary>
        public bool IsRemindTypeCha
        {
            get { return _isRemindTypeCha; }
            set
            {
                _isRemindTypeCha = value;
                RaisePropertyChanged(() => IsRemindTypeCha);
            }
        }

        /// <summary>
        /// Mirrors code 2 in SysSetInfo.RemindTypes, the same way as IsRemindTypeCha.
        /// </summary>
        private bool _isRemindSound = false;
        /// <summary>
        /// 是否声音提醒
        /// </summary>
        public bool IsRemindSound
        {
            get { return _isRemindSound; }
            set
            {
                _isRemindSound = value;
                RaisePropertyChanged(() => IsRemindSound);
            }
        }


        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindTypesChangeCommand = null;
        /// <summary>
        /// 便签提醒类型变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindTypesChangeCommand
        {
            get
            {
                return _setRemindTypesChangeCommand ??
                    (_setRemindTypesChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Builds the remind type codes in fixed order. Both checked gives "1,2",
                        // only sound gives "2", and neither gives an empty string.
                        List<string> list = new List<string>();
                        if (IsRemindTypeCha)
                        {
                            list.Add("1");
                        }
                        if (IsRemindSound)
                        {
                            list.Add("2");
                        }
                        // The joined string is written into SysSetInfo on the UI thread before the
                        // task starts. The local object already holds the new value even if the
                        // server call later fails.
                        SysSetInfo.RemindTypes = String.Join(",", list); ;
                        Task task = new Task(() =>
                        {
                            UserService.SysSetInfoRemindTypesModify(SysSetInfo.RemindTypes, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindTypesChangeCommand = value; }
        }

        /// <summary>
        /// 提醒声保持时长（秒）
        /// </summary>
        public Dictionary<int, string> RemindSoundKeepSecondItems { get; set; }
        /// <summary>
        /// 提醒声名称
        /// </summary>
        public List<string> RemindSoundNameItems { get; set; }
        /// <summary>
        /// 重要便签渐强重复提醒间隔
        /// </summary>
        public Dictionary<int, string> ImportantRemindIntervalItems { get; set; }
        /// <summary>
        /// Wifi静音触发间隔
        /// </summary>
        public Dictionary<int, string> WifiSilenceRemindIntervalItems { get; set; }
        #region 提醒命令

        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindKeepSecondChangeCommand = null;
        /// <summary>
        /// 便签提醒保持时长变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindKeepSecondChangeCommand
        {
            get
            {
                return _setRemindKeepSecondChangeCommand ??
                    (_setRemindKeepSecondChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // RemindKeepSecond holds one of the second values from
                            // RemindKeepSecondItems, where 0 is labelled permanent. It is
                            // persisted in the background without a result check.
                            UserService.SysSetInfoRemindKeepSecondModify(SysSetInfo.RemindKeepSecond, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindKeepSecondChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindSoundKeepSecondChangeCommand = null;
        /// <summary>
        /// 便签提醒声保持时长变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindSoundKeepSecondChangeCommand
        {
            get
            {
                return _setRemindSoundKeepSecondChangeCommand ??
                    (_setRemindSoundKeepSecondChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // RemindSoundKeepSecond holds one of the values from
                            // RemindSoundKeepSecondItems, 5 to 60 seconds. The result is ignored.
                            UserService.SysSetInfoRemindSoundKeepSecondModify(SysSetInfo.RemindSoundKeepSecond, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindSoundKeepSecondChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindSoundVolumeChangeCommand = null;
        /// <summary>
        /// 便签提醒声音量变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindSoundVolumeChangeCommand
        {
            get
            {
                return _setRemindSoundVolumeChangeCommand ??
                    (_setRemindSoundVolumeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // The volume is stored as a number out of 100 and the player takes a
                        // fraction, so 75 becomes 0.75. It is applied to the shared player before
                        // the server call, so it takes effect even if saving fails.
                        GlobalInfo.GMediaPlayer.Volume = (double)SysSetInfo.RemindSoundVolume / 100D;//立马生效

                        Task task = new Task(() =>
                        {
                            UserService.SysSetInfoRemindSoundVolumeModify(SysSetInfo.RemindSoundVolume, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindSoundVolumeChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setRemindSoundNameChangeCommand = null;
        /// <summary>
        /// 便签提醒声名称变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRemindSoundNameChangeCommand
        {
            get
            {
                return _setRemindSoundNameChangeCommand ??
                    (_setRemindSoundNameChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // The chosen sound name is one of RemindSoundNameItems. The same name
                            // is resolved to a local file by RemindHelp.RemindSoundLocalPath in
                            // AuditionCommand.
                            UserService.SysSetInfoRemindSoundNameModify(SysSetInfo.RemindSoundName, true);
                        });
                        task.Start();
                    }));
            }
            set { _setRemindSoundNameChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _auditionCommand = null;
        /// <summary>
        /// 试听提醒声
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AuditionCommand
        {
            get
            {
                return _auditionCommand ??
                    (_auditionCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Plays the chosen sound at the current volume, using the same scaling by
                        // 100 as the volume command. Nothing is persisted.
                        CMediaPlayer.play(RemindHelp.RemindSoundLocalPath(SysSetInfo.RemindSoundName), ((double)SysSetInfo.RemindSoundVolume / 100D), -1);
                    }));
            }
            set { _auditionCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setImportantRemindIntervalChangeCommand = null;
        /// <summary>
        /// 便签重要便签重复提醒间隔变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetImportantRemindIntervalChangeCommand
        {
            get
            {
                return _setImportantRemindIntervalChangeCommand ??
                    (_setImportantRemindIntervalChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // ImportantRemindInterval holds a minute value from
                            // ImportantRemindIntervalItems (5, 10 or 30). It is persisted without
                            // a result check.
                            UserService.SysSetInfoImportantRemindIntervalModify(SysSetInfo.ImportantRemindInterval, true);
                        });
                        task.Start();
                    }));
            }
            set { _setImportantRemindIntervalChangeCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setWifiSilenceRemindIntervalChangeCommand = null;
        /// <summary>
        /// Wifi静音触发间隔变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetWifiSilenceRemindIntervalChangeCommand
        {
            get
            {
                return _setWifiSilenceRemindIntervalChangeCommand ??
                    (_setWifiSilenceRemindIntervalChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        Task task = new Task(() =>
                        {
                            // WifiSilenceRemindInterval holds an hour value from
                            // WifiSilenceRemindIntervalItems, where 0 means no interval. It is
                            // persisted without a result check.
                            UserService.SysSetInfoWifiSilenceRemindIntervalModify(SysSetInfo.WifiSilenceRemindInterval, true);
                        });
                        task.Start();
                    }));
            }
            set { _setWifiSilenceRemindIntervalChangeCommand = value; }
        }

        #endregion
        #endregion

        #region 定期推送
        /// <summary>
        /// 定期推送方式
        /// </summary>
        public Dictionary<string, string> TimerPushCTypeItems { get; set; }

        /// <summary>
        /// 定期推送周期
        /// </summary>
        public Dictionary<int, string> TimerPushCycleItems { get; set; }

        /// <summary>
        /// Bound selection for the push time. It mirrors SysSetInfo.TimerPushCycleTime, and its
        /// keys come from TimerPushCycleTimeItems.
        /// </summary>
        private string _timerPushCycleTime;
        /// <summary>
        /// 定期推送周期时间
        /// </summary>
        public string TimerPushCycleTime
        {
            get { return _timerPushCycleTime; }
            set
            {
                _timerPushCycleTime = value;
                RaisePropertyChanged(() => TimerPushCycleTime);
            }
        }

        /// <summary>
        /// Rebuilt by SetTimerPushCycleTimeItems whenever the cycle changes or data reloads. The
        /// old list is replaced, not cleared.
        /// </summary>
        private ObservableCollection<ComboBoxStringItems> _timerPushCycleTimeItems;
        /// <summary>
        /// 定期推送周期时间
        /// </summary>
        public ObservableCollection<ComboBoxStringItems> TimerPushCycleTimeItems
        {
            get { return _timerPushCycleTimeItems; }
            set
            {
                _timerPushCycleTimeItems = value;
                RaisePropertyChanged(() => TimerPushCycleTimeItems);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _timerPushCycleChange = null;
        /// <summary>
        /// 定期推送周期变更
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand TimerPushCycleChange
        {
            get
            {
                return _timerPushCycleChange ??
                    (_timerPushCycleChange = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // The time list must be rebuilt for the new cycle before a default is
                        // picked from it. Switching to weekly, for example, makes the first key
                        // "1", which becomes the stored time.
                        SetTimerPushCycleTimeItems();

                        // _sysSetInfo and SysSetInfo are the same instance. The first key is
                        // written into the settings object here, and only the bound mirror
                        // property is set on the next line.
                        SysSetInfo.TimerPushCycleTime = TimerPushCycleTimeItems.FirstOrDefault().Key;
                        TimerPushCycleTime = _sysSetInfo.TimerPushCycleTime;//需二次赋值，否则不会及时更新
                    }, true));
            }
            set { _timerPushCycleChange = value; }
        }

        /// <summary>
        /// 根据发送周期设置时间列表
        /// </summary>
        private void SetTimerPushCycleTimeItems()
        {
            // A new collection is assigned each time, so the setter notifies the view. If no
            // settings are loaded yet, the list is left empty.
            TimerPushCycleTimeItems = new ObservableCollection<ComboBoxStringItems>();
            if (_sysSetInfo == null)
            {
                return;
            }
            if (_sysSetInfo.TimerPushCycle == 1)
            {
                // Daily cycle: 24 entries from "0:30" to "23:30", each with the same text as key
                // and label.
                for (int i = 0; i < 24; i++)
                {
                    TimerPushCycleTimeItems.Add(new ComboBoxStringItems() { Key = string.Format("{0}:30", i), Value = string.Format("{0}:30", i) });
                }
            }
            else if (_sysSetInfo.TimerPushCycle == 2)
            {
                // Weekly cycle: keys "1" to "7". The label uses the character at index i of the
                // weekday string, so i = 0 gives key "1" with the first character.
                for (int i = 0; i < 7; i++)
                {
                    TimerPushCycleTimeItems.Add(new ComboBoxStringItems() { Key = (i + 1).ToString(), Value = string.Format("周{0}", "一二三四五六日"[i]) });
                }
            }
            else if (_sysSetInfo.TimerPushCycle == 3)
            {
                // Monthly cycle: keys "1" to "30", each labelled with its day number. For example,
                // i = 29 gives key "30".
                for (int i = 0; i < 30; i++)
                {
                    TimerPushCycleTimeItems.Add(new ComboBoxStringItems() { Key = (i + 1).ToString(), Value = string.Format("每月{0}号", i + 1) });
                }
            }
            else
            {
                // Any other cycle value, including 0 (labelled as no push), gets a single entry
                // with key "0".
                TimerPushCycleTimeItems.Add(new ComboBoxStringItems() { Key = "0", Value = "无" });
            }
        }

        #region 手动推送

        /// <summary>
        /// 便签分类列表
        /// </summary>
        public ObservableCollection<ClassInfo> NoteClassItems { get; set; }

        /// <summary>
        /// Defaults to "-1", the id of the all-classes placeholder that the constructor places
        /// first in NoteClassItems.
        /// </summary>
        private string _pushNoteClassId = "-1";
        /// <summary>
        /// 推送便签分类
        /// </summary>
        public string PushNoteClassId
        {
            get { return _pushNoteClassId; }
            set
            {
                _pushNoteClassId = value;
                RaisePropertyChanged(() => PushNoteClassId);
            }
        }

        /// <summary>
        /// Manual push address. InitDataInfo pre-fills it from SysSetInfo.TimerPushEmail, and it is
        /// edited independently afterwards.
        /// </summary>
        private string _pushNoteEmail;
        /// <summary>
        /// 手动推送邮箱
        /// </summary>
        public string PushNoteEmail
        {
            get { return _pushNoteEmail; }
            set
            {
                _pushNoteEmail = value;
                RaisePropertyChanged(() => PushNoteEmail);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _timerPushNoteCommand = null;
        /// <summary>
        /// 定期便签推送
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand TimerPushNoteCommand
        {
            get
            {
                return _timerPushNoteCommand ??
                    (_timerPushNoteCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // A timer push address is required. An empty one stops the command before
                        // any verification dialog opens.
                        if (ExtConvert.IsEmpty(SysSetInfo.TimerPushEmail))
                        {
                            MessageBoxInfo.ShowDialog("定期推送邮箱不能为空！", "提示");
                            return;
                        }
                        // Bundles the four timer push settings into an anonymous object. The
                        // verification window receives it with mode 2, and the success message is
                        // shown only when that window returns true.
                        var parameter = new { timerPushCTypes = SysSetInfo.TimerPushCTypes, timerPushEmail = SysSetInfo.TimerPushEmail, timerPushCycle = SysSetInfo.TimerPushCycle, timerPushCycleTime = SysSetInfo.TimerPushCycleTime };
                        // Verification depends on the account. MobileBindStatus 1 opens the mobile
                        // verification window. Otherwise an account with an empty password only
                        // sees an information dialog and nothing is submitted, and any other
                        // account gets password verification.
                        if (UserInfo.MobileBindStatus == 1)
                        {
                            PushNoteValidateMobile validateMobile = new PushNoteValidateMobile(2, parameter);
                            var isOk = validateMobile.ShowDialog();
                            if (isOk == true)
                            {
                                MessageBoxInfo.ShowDialog("设置定期推送成功！", "提示");
                            }
                        }
                        else
                        {
                            if (UserInfo.IsEmptyPassword)
                            {
                                var pushNoteValidateMsg = new PushNoteValidateMsg();
                                pushNoteValidateMsg.ShowDialog();
                            }
                            else
                            {
                                var passwordValidate = new PushNoteValidatePwd(2, parameter);
                                var isOk = passwordValidate.ShowDialog();
                                if (isOk == true)
                                {
                                    MessageBoxInfo.ShowDialog("设置定期推送成功！", "提示");
                                }
                            }
                        }
                    }));
            }
            set { _timerPushNoteCommand = value; }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _pushNoteCommand = null;
        /// <summary>
        /// 手动推送便签
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand PushNoteCommand
        {
            get
            {
                return _pushNoteCommand ??
                    (_pushNoteCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                    {
                        // Manual push requires a destination address before any dialog opens.
                        if (ExtConvert.IsEmpty(PushNoteEmail))
                        {
                            MessageBoxInfo.ShowDialog("推送邮箱不能为空！", "提示");
                            return;
                        }
                        // Sends the address and the chosen class id, where "-1" is the all-classes
                        // placeholder. The verification windows receive it with mode 1, following
                        // the same account-dependent branching as the timer push.
                        var parameter = new { address = PushNoteEmail, classIds = PushNoteClassId };
                        if (UserInfo.MobileBindStatus == 1)
                        {
                            PushNoteValidateMobile validateMobile = new PushNoteValidateMobile(1, parameter);
                            var isOk = validateMobile.ShowDialog();
                            if (isOk == true)
                            {
                                MessageBoxInfo.ShowDialog("推送成功！", "提示");
                            }
                        }
                        else
                        {
                            if (UserInfo.IsEmptyPassword)
                            {
                                var pushNoteValidateMsg = new PushNoteValidateMsg();
                                pushNoteValidateMsg.ShowDialog();
                            }
                            else
                            {
                                var passwordValidate = new PushNoteValidatePwd(1, parameter);
                                var isOk = passwordValidate.ShowDialog();
                                if (isOk == true)
                                {
                                    MessageBoxInfo.ShowDialog("推送成功！", "提示");
                                }
                            }
                        }
                    }));
            }
            set { _pushNoteCommand = value; }
        }
        #endregion

        #endregion

        #region 关于
        /// <summary>
        /// 客户端版本
        /// </summary>
        private string _clientVersion;
        /// <summary>
        /// 客户端版本
        /// </summary>
        public string ClientVersion
        {
            get { return _clientVersion; }
            set
            {
                _clientVersion = value;
                RaisePropertyChanged(() => ClientVersion);
            }
        }

        /// <summary>
        /// 服务端版本
        /// </summary>
        private string _serverVersion;
        /// <summary>
        /// 服务端版本
        /// </summary>
        public string ServerVersion
        {
            get { return _serverVersion; }
            set
            {
                _serverVersion = value;
                RaisePropertyChanged(() => ServerVersion);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand<string> _jumpUrlCommand = null;
        /// <summary>
        /// 跳转链接
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<string> JumpUrlCommand
        {
            get
            {
                return _jumpUrlCommand ??
                    (_jumpUrlCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>((r) =>
                    {
                        // An empty link parameter is ignored.
                        if (ExtConvert.IsEmpty(r))
                        {
                            return;
                        }
                        // Appends a fixed query parameter carrying the client version. For
                        // example, a link ending in "/help" with version 2.1 opens
                        // "/help?v=pc_2.1".
                        Process.Start(r + "?v=pc_" + GlobalInfo.ClientVersion);
                    }));
            }
            set { _jumpUrlCommand = value; }
        }
        #endregion


        /// <summary>
        /// Fills all option lists, registers message listeners, loads local data synchronously
        /// through InitDataInfo, then fetches snapshots, note classes and the server version on a
        /// background task.
        /// </summary>
        public SettingsViewModel()
        {
            #region 下拉列表初始化
            // Shortcut operation choices keyed 1 and 2, matching the two Ctrl+Enter behaviours in
            // their labels.
            ShortcutOperationItems = new Dictionary<int, string>()
            {
                { 1,"CTR+回车键保存" },
                { 2,"CTR+回车键换行" },
            };
            ContentFontSizeItems = new Dictionary<int, string>();
            // Font sizes 12 to 18 inclusive, seven entries, each labelled in px. For example, key
            // 14 maps to "14px".
            for (int i = 12; i <= 18; i++)
            {
                ContentFontSizeItems.Add(i, i + "px");
            }
            // Keyed by scale factor. 0 stands for the default entry, and the others are factors
            // such as 1.2 for 120%.
            ScreenScaleItems = new Dictionary<double, string>()
            {
                { 0,"默认" },
                { 0.8,"80%" },
                { 1,"100%" },
                { 1.2,"120%" },
                { 1.5,"150%" },
                { 2,"200%" },
            };
            // Add position codes used by the coupling rules: 0 labelled bottom, 1 labelled top.
            NoteAddPositionTypeItems = new Dictionary<int, string>()
            {
                { 0,"底部" },
                { 1,"顶部" },
            };
            // Complete action codes: 0 default, 1 to top, 2 to bottom, 3 delete. Only 1 and 2 take
            // part in the position coupling rules.
            NoteCompleteActionTypeItems = new Dictionary<int, string>()
            {
                { 0,"默认" },
                { 1,"置顶" },
                { 2,"置底" },
                { 3,"删除" },
            };
            // Class column width codes. 1 and 2 are fixed widths whose pixel sizes appear in their
            // labels, and 0 is the widest option.
            NoteClassWidthTypeItems = new Dictionary<int, string>()
            {
                { 1,"小（27px）" },
                { 2,"中（37px）" },
                { 0,"最大宽度" },
            };

            // Reminder display durations in seconds. 0 means permanent, and larger values are
            // labelled in minutes, such as 180 for 3 minutes.
            RemindKeepSecondItems = new Dictionary<int, string>()
            {
                { 0,"永久" },
                { 10,"10秒" },
                { 20,"20秒" },
                { 30,"30秒" },
                { 60,"60秒" },
                { 180,"3分钟" },
                { 300,"5分钟" },
                { 600,"10分钟" },
                { 1800,"30分钟" },
                { 3600,"60分钟" },
            };
            // Text colours keyed by hex code, so the stored setting is the colour code itself.
            RemindTextColorItems = new Dictionary<string, string>()
            {
                { "#000000","黑色" },
                { "#ffffff","白色" },
                { "#ff0000","红色" },
            };
            RemindSoundKeepSecondItems = new Dictionary<int, string>()
            {
                { 5,"5秒" },
                { 10,"10秒" },
                { 15,"15秒" },
                { 20,"20秒" },
                { 30,"30秒" },
                { 60,"60秒" },
            };
            // Sound names act both as labels and as the input for resolving the local sound file
            // when auditioning.
            RemindSoundNameItems = new List<string>() { "标准铃声1", "标准铃声2", "音乐铃声1", "音乐铃声2", "音乐铃声3", "门铃声音1", "门铃声音2", "门铃声音3", "人声提示1", "人声提示2", "机场提示音" };
            // Repeat intervals for important notes, in minutes.
            ImportantRemindIntervalItems = new Dictionary<int, string>()
            {
                { 5,"每5分钟触发提醒" },
                { 10,"每10分钟触发提醒" },
                { 30,"每30分钟触发提醒" },
            };

            // Silence intervals in hours; 0 is labelled as no interval.
            WifiSilenceRemindIntervalItems = new Dictionary<int, string>()
            {
                { 0,"无间隔" },
                { 3,"3小时" },
                { 8,"8小时" },
                {12,"12小时"},
                {20,"20小时"}
            };

            TimerPushCTypeItems = new Dictionary<string, string>()
            {
                { "1","便签内容" },
            };
            // Cycle codes 0 to 3 match the branches of SetTimerPushCycleTimeItems: none, daily,
            // weekly, monthly.
            TimerPushCycleItems = new Dictionary<int, string>()
            {
                { 0,"不推送" },
                { 1,"每天" },
                { 2,"每周" },
                { 3,"每月" },
            };
            TimerPushCycleTimeItems = new ObservableCollection<ComboBoxStringItems>();
            SnapshotList = new ObservableCollection<string>();
            NoteClassItems = new ObservableCollection<ClassInfo>();
            // The placeholder with id "-1" goes first, so server classes appended later follow it
            // and the default PushNoteClassId matches it.
            NoteClassItems.Add(new ClassInfo() { ClassId = "-1", Name = "全部分类" });
            ClientVersion = GlobalInfo.ClientVersion;
            #endregion

            #region 监听消息
            // Both settings tokens rerun InitDataInfo and ignore the string payload. Broadcasts
            // sent by this class's own commands therefore also reload this view model.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, ALMEVIA.PC.Utils.VMMessageToken.User_UserInfoChange, s => InitDataInfo());//用户信息变更
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, ALMEVIA.PC.Utils.VMMessageToken.User_SysSetInfoChange, s => InitDataInfo());//系统设置变更
            // Uses a plain string token. The payload is passed to Execute, but the command reads
            // the volume from SysSetInfo, not from the parameter.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, "Settings_RemindSoundVolumeChange", s => SetRemindSoundVolumeChangeCommand.Execute(s));//预览音量变化
            #endregion

            // Runs synchronously before the background load, so UserInfo and SysSetInfo are set
            // before any command can use them.
            InitDataInfo();

            Task task = new Task(() =>
            {
                // The three service calls run one after another on this task. Only the collection
                // updates are moved to the UI thread.
                var snapshotList = UserDataService.SnapshotList();
                var classList = NoteService.ClassInfoListFromServer();

                var terminalList = SysService.TerminalList();
                if (terminalList.code == 200)
                {
                    // Takes the version of the terminal entry whose id is 2, set only when the
                    // list call returned code 200. The setter raises PropertyChanged from this
                    // background thread.
                    ServerVersion = terminalList.data.Where(c => c.id == 2).FirstOrDefault().version;
                }

                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    // Bound ObservableCollections are filled inside the dispatcher callback, not
                    // on the task.
                    snapshotList.ForEach(c =>
                    {
                        SnapshotList.Add(c);
                    });
                    // Preselects the first snapshot. With no snapshots this is null, which keeps
                    // the restore command disabled.
                    SnapshotRestoreDate = snapshotList.FirstOrDefault();
                    classList.ForEach(c =>
                    {
                        NoteClassItems.Add(c);
                    });
                    // After appending, the first item is still the "-1" placeholder, so the push
                    // class resets to all classes.
                    PushNoteClassId = NoteClassItems.FirstOrDefault().ClassId;
                }));
            });
            task.Start();

            ShowSelectedCompanyCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
            {
                MessageBoxInfo.Show(SysSetInfo.RemindKeepSecond.ToString(), "提示");
            }, false);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataInfo()
        {
            #region 用户信息
            //获取
            UserInfo = ALMEVIA.PC.Services.UserService.UserInfoGet();
            //变量赋值
            UserNick = UserInfo.Nick;

            //同步设置
            if (!ExtConvert.IsEmpty(UserInfo.SyncSettings))
            {
                // Contains checks substrings of the whole code string, so "1,3" enables skin and
                // hyperlink sync and disables remind. If SyncSettings is empty, the three flags
                // keep their previous values.
                IsSyncSkin = UserInfo.SyncSettings.Contains("1");
                IsSyncRemind = UserInfo.SyncSettings.Contains("2");
                IsSyncHyperlinkDistinguish = UserInfo.SyncSettings.Contains("3");
            }
            #endregion

            #region 系统设置
            //系统设置
            SysSetInfo = ALMEVIA.PC.Services.UserService.SysSetInfoGet();
            if (!ExtConvert.IsEmpty(SysSetInfo.RemindTypes))
            {
                // Same parsing for remind types: "1,2" sets both flags, "2" sets only sound. An
                // empty string leaves both flags unchanged.
                IsRemindTypeCha = SysSetInfo.RemindTypes.Contains("1");
                IsRemindSound = SysSetInfo.RemindTypes.Contains("2");
            }

            //根据系统注册表确认开机自启状态
            if (_sysSetInfo.AutoStart != IsSysAutoStart())
            {
                // The registry is treated as authoritative. When the stored flag disagrees with
                // the presence of the Run value, it is overwritten with the registry result and
                // persisted in the background. The Modify call here omits the second argument the
                // commands pass.
                _sysSetInfo.AutoStart = IsSysAutoStart();
                Task task = new Task(() =>
                {
                    UserService.SysSetInfoAutoStartModify(SysSetInfo.AutoStart);
                });
                task.Start();
            }

            //定时推送配置
            PushNoteEmail = SysSetInfo.TimerPushEmail;
            #endregion

            #region 本地配置
            // Reloads the local configuration, so the taskbar and width settings reflect the
            // latest saved state after any change broadcast.
            UserLocalConfigInfo = ALMEVIA.PC.Services.UserService.UserLocalConfigInfoGet();
            #endregion

            // The time list for the current cycle must exist before the stored time is mirrored
            // into TimerPushCycleTime, so the bound selection finds a matching key.
            SetTimerPushCycleTimeItems();
            TimerPushCycleTime = SysSetInfo.TimerPushCycleTime;
        }
    }
}
