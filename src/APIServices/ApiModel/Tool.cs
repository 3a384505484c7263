namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// 通用接口相关对象类
    /// </summary>
    public class Tool
    {
        /// <summary>
        /// 发送验证码
        /// </summary>
        public class SendVCodePost 
        {
            /// <summary>
            /// 接收方账号，手机号
            /// </summary>
            public string account { get; set; }
            /// <summary>
            /// 验证码类型 1注册 2找回密码 3绑定手机 4验证旧手机 5解绑原有绑定
            /// </summary>
            public int type { get; set; }
            /// <summary>
            /// 接口类型 1：安卓 2：IOS3：通用
            /// </summary>
            public int whichinterface { get; set; }
        }



        /// <summary>
        /// 上传图片结果
        /// </summary>
        public class UploadImgResult
        {
            /// <summary>
            /// 图片地址
            /// </summary>
            public string filePath { get; set; }
        }

        /// <summary>
        /// 获取OAuth授权服务所需的临时ID
        /// </summary>
        public class OAuthTempIdPost
        {
            /// <summary>
            /// OAuth授权类型 1微信 2qq 3sina
            /// </summary>
            public string oauthType { get; set; }
            /// <summary>
            /// 验证码类型1新用户登录2绑定现有用户
            /// </summary>
            public string type { get; set; }
            /// <summary>
            /// 客户端版本号（即当前用于显示在App详细设定中的版本号，长度20）
            /// </summary>
            public string clientVersion { get; set; }

        }


        /// <summary>
        /// 授权登录请求
        /// </summary>
        public class CheckOAuthStatePost
        {
            /// <summary>
            /// OAuth授权类型 1微信登陆 2qq登陆 3sina登陆 4微信绑定 5qq绑定 6sina绑定
            /// </summary>
            public string oauthType { get; set; }
            /// <summary>
            /// 授权操作类型1新用户登录2绑定现有用户
            /// </summary>
            public string type { get; set; }
            /// <summary>
            /// 当前客户端的临时Id
            /// </summary>
            public string clientId { get; set; }
        }

        /// <summary>
        /// 授权结果
        /// </summary>
        public class CheckOAuthStateResult
        {
            /// <summary>
            /// 第三方账户的Id
            /// </summary>
            public string openId { get; set; }
            /// <summary>
            /// 授权状态success   未成功为error
            /// </summary>
            public string status { get; set; }
        }


    }
}
