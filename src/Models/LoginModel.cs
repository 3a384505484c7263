/*
 * Holds one login record for the signed-in account: numeric ids, account and password, display
 * name and avatar, the access token, two checkbox-style flags and a timestamp. LoginInfo derives
 * from MvvmLight's ObservableObject, but only IsAutoLogin and IsRememberPwd raise PropertyChanged.
 * Every other property is a plain field-backed or auto property, so a bound view sees changes to
 * them only when it reads them again.
 */
using GalaSoft.MvvmLight;
using System;

namespace ALMEVIA.PC.Models
{
    /// <summary>
    /// The outer class has no members of its own and only groups LoginInfo, so callers write
    /// Login.LoginInfo.
    /// </summary>
    public class Login
    {

        public class LoginInfo : ObservableObject
        {
            private int _id;
            /// <summary>
            /// ID
            /// </summary>
            public int Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private int _userId;
            /// <summary>
            /// 用户ID
            /// </summary>
            public int UserId
            {
                get { return _userId; }
                set { _userId = value; }
            }

            private string _userAccount;
            /// <summary>
            /// 登录账号
            /// </summary>
            public string UserAccount
            {
                get { return _userAccount; }
                set { _userAccount = value; }
            }

            private string _userPassword;
            /// <summary>
            /// 登录密码
            /// </summary>
            public string UserPassword
            {
                // The value is stored and returned exactly as assigned; this setter does not hash
                // or transform it.
                get { return _userPassword; }
                set { _userPassword = value; }
            }

            private string _userName;
            /// <summary>
            /// 用户名
            /// </summary>
            public string UserName
            {
                get { return _userName; }
                set { _userName = value; }
            }

            /// <summary>
            /// 用户头像
            /// </summary>
            public string UserAvatar { get; set; }

            private string _accessToken;
            /// <summary>
            /// 令牌信息
            /// </summary>
            public string AccessToken
            {
                get { return _accessToken; }
                set { _accessToken = value; }
            }

            private bool _isAutoLogin;
            /// <summary>
            /// 自动登录
            /// </summary>
            public bool IsAutoLogin
            {
                get { return this._isAutoLogin; }
                set
                {
                    this._isAutoLogin = value;
                    // The lambda form lets MvvmLight read the property name from the expression,
                    // so renaming the property keeps the notification in step. The event is raised
                    // on every assignment, even when the value does not change.
                    this.RaisePropertyChanged(() => this.IsAutoLogin);
                }
            }

            private bool _isRememberPwd;
            /// <summary>
            /// 记住密码
            /// </summary>
            public bool IsRememberPwd
            {
                get { return this._isRememberPwd; }
                set
                {
                    this._isRememberPwd = value;
                    // This follows the same pattern as IsAutoLogin: first store the value, then
                    // raise the event, so listeners always read the new value.
                    this.RaisePropertyChanged(() => this.IsRememberPwd);
                }
            }

            private DateTime _createTime;
            /// <summary>
            /// 登录时间
            /// </summary>
            public DateTime CreateTime
            {
                // This stays default(DateTime), which is DateTime.MinValue, until something
                // assigns it.
                get { return _createTime; }
                set { _createTime = value; }
            }
        }
    }
}
