/*
 * Backs the lock screen. It holds the current user record and compares the typed password with
 * that user's lock-screen password. On a match it broadcasts an unlock message through the MVVM
 * Light messenger. The user record is loaded at construction and reloaded whenever a user-change
 * message arrives, so anything bound to UserInfo stays current.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class LockPageViewModel : ViewModelBase
    {
        private UserInfo _userInfo;
        private string _errorMsg;
        private string _passWord;
        private RelayCommand _unlockCommand;

        private RelayCommand _searchPwd;

        public LockPageViewModel()
        {
            UserInfo = UserService.UserInfoGet();

            //必要功能：消息时接受处理
            Messenger.Default.Register<string>(this, VMMessageToken.User_UserInfoChange, s =>
            {
                // Each user-change message re-reads the user record; the message text itself is
                // ignored.
                UserInfo = UserService.UserInfoGet();
            });
        }

        /// <summary>
        /// 用户信息
        /// </summary>
        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                RaisePropertyChanged(() => UserInfo);
            }
        }

        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                RaisePropertyChanged(() => ErrorMsg);
            }
        }

        /// <summary>
        /// 输入的密码
        /// </summary>
        public string PassWord
        {
            get { return _passWord; }
            set
            {
                _passWord = value;
                RaisePropertyChanged(() => PassWord);
            }
        }

        public RelayCommand UnlockCommand
        {
            get
            {
                return _unlockCommand ?? (_unlockCommand = new RelayCommand(() =>
                {
                    // The user record is read again just before the comparison, so a lock password
                    // changed since the last change message is still the one checked.
                    UserInfo = UserService.UserInfoGet();
                    // A mismatch only sets ErrorMsg and the screen stays locked; a later
                    // successful unlock does not clear ErrorMsg.
                    if (PassWord != UserInfo.LockScreenPassword)
                    {
                        ErrorMsg = "密码错误，请重新输入";
                    }
                    else
                    {
                        Messenger.Default.Send<string>("unLockScreen", VMMessageToken.Main_UnLockScreen);
                    }
                }));
            }
            set { _unlockCommand = value; }
        }

        public RelayCommand SearchPwd
        {
            // Opens a web page through the shell's default handler, appending the client version
            // to its query string.
            get { return _searchPwd ?? (_searchPwd = new RelayCommand(() => { System.Diagnostics.Process.Start("https://web.notes.example/searchPwd/step1?v=pc_" + GlobalInfo.ClientVersion); })); }
            set { _searchPwd = value; }
        }
    }
}
