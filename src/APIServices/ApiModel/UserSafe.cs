namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// 用户第三方账户相关对象类
    /// </summary>
    public class UserSafe
    {

        /// <summary>
        /// 授权绑定第三方账户
        /// </summary>
        public class OAuthBindPost
        {
            /// <summary>
            /// 认证状态返回的openId
            /// </summary>
            public string openId { get; set; }
            /// <summary>
            /// 绑定第三方类型1微信 2qq 3sina 
            /// </summary>
            public int bindType { get; set; }
        }

        /// <summary>
        /// 授权取消第三方账户绑定
        /// </summary>
        public class OAuthClearBindPost
        {
            /// <summary>
            /// 绑定第三方类型1微信 2qq 3sina
            /// </summary>
            public int clearBindType { get; set; }
        }
    }
}
