/*
 * Backs the panel that keeps the note time axis locked until the user's lock-screen password is
 * entered. The constructor loads UserInfo and reloads it on each User_UserInfoChange message.
 * UnlockCommand fetches UserInfo once more before comparing, so a password changed elsewhere
 * applies at once. On a match it clears GlobalInfo.IsLockTimeAxis and ErrorMsg and sends
 * "NoteTimeAxisPanel" on NoteTimeLogPage_PanelChange to switch panels; on a mismatch it only sets
 * ErrorMsg. SearchPwd opens a fixed web address with the client version appended.
 */
using GalaSoft.MvvmLight;
using static ALMEVIA.PC.Models.User;
using GalaSoft.MvvmLight.Command;
using ALMEVIA.PC.Services;
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.Utils;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteTimeAxisLockPanelViewModel : ViewModelBase
    {

        public NoteTimeAxisLockPanelViewModel()
        {
            UserInfo = UserService.UserInfoGet();
            Messenger.Default.Register<string>(this, VMMessageToken.User_UserInfoChange, (s) =>
              {
                  UserInfo = UserService.UserInfoGet();
              });
        }

        private UserInfo _userInfo;

        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                RaisePropertyChanged(() => UserInfo);
            }
        }



        private string _errorMsg;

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
        /// Compared with the stored lock-screen password using C# string inequality, which is
        /// ordinal and case-sensitive.
        /// </summary>
        private string _passWord;

        public string PassWord
        {
            get { return _passWord; }
            set
            {
                _passWord = value;
                RaisePropertyChanged(() => PassWord);
            }
        }


        private RelayCommand _unlockCommand;

        public RelayCommand UnlockCommand
        {
            get
            {
                if (_unlockCommand == null)
                {
                    _unlockCommand = new RelayCommand(() =>
                    {
                        // Reloaded here instead of trusting the cached copy, so the comparison
                        // uses the current stored password.
                        UserInfo = UserService.UserInfoGet();
                        if (PassWord != UserInfo.LockScreenPassword)
                        {
                            ErrorMsg = "密码错误，请重新输入";
                            return;
                        }

                        // The lock flag is cleared before the panel-change message is sent, so a
                        // receiver that checks IsLockTimeAxis while handling it already sees the
                        // time axis unlocked.
                        GlobalInfo.IsLockTimeAxis = false;
                        // Clears the message left by an earlier failed attempt.
                        ErrorMsg = "";
                        Messenger.Default.Send<string>("NoteTimeAxisPanel", VMMessageToken.NoteTimeLogPage_PanelChange);
                    });
                }
                return _unlockCommand;
            }
            set { _unlockCommand = value; }
        }


        private RelayCommand _searchPwd;
        public RelayCommand SearchPwd
        {
            get
            {
                if (_searchPwd == null)
                {
                    _searchPwd = new RelayCommand(() =>
                    {
                        // Process.Start hands the address to the system's default handler; the
                        // client version is appended to the end of the query string.
                        System.Diagnostics.Process.Start("https://web.notes-app.example/searchPwd/step1?v=pc_" + GlobalInfo.ClientVersion);
                    });
                }
                return _searchPwd;
            }
            set { _searchPwd = value; }
        }

    }
}
