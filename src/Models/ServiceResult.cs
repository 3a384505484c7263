namespace ALMEVIA.PC.Models
{
    /// <summary>
    /// Standard service reply. Success always sets Code to 200, and Failed uses whichever code the
    /// caller passes.
    /// </summary>
    public class ServiceResult
    {
        /// <summary>
        /// 请求是否成功
        /// </summary>
        public bool IsSuccess { set; get; }
        /// <summary>
        /// 请求状态
        /// </summary>
        public int Code { set; get; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string Msg { set; get; }
        /// <summary>
        /// 返回数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The code is fixed at 200, which matches ServiceResultCode.请求成功.
        /// </summary>
        public static ServiceResult Success(string msg = "操作成功")
        {
            return new ServiceResult { IsSuccess = true, Code = 200, Msg = msg };
        }

        public static ServiceResult Success(object data, string msg = "操作成功")
        {
            return new ServiceResult { IsSuccess = true, Code = 200, Msg = msg, Data = data };
        }


        /// <summary>
        /// IsSuccess is false whatever the code, so Failed(200) still reports a failure.
        /// </summary>
        public static ServiceResult Failed(int code, string msg = "操作失败")
        {
            return new ServiceResult { IsSuccess = false, Code = code, Msg = msg };
        }

        /// <summary>
        /// This overload carries a payload alongside the failure, with data placed before code.
        /// </summary>
        public static ServiceResult Failed(object data, int code, string msg = "操作失败")
        {
            return new ServiceResult { IsSuccess = false, Code = code, Msg = msg, Data = data };
        }

        /// <summary>
        /// [接口请求结果状态]
        /// </summary>
        public enum ServiceResultCode
        {
            /// <summary>
            /// 请求成功
            /// </summary>
            请求成功 = 200,
            /// <summary>
            /// 请求失败
            /// </summary>
            请求失败 = 400,
            /// <summary>
            /// 身份验证无效
            /// </summary>
            请登录 = 411,
            /// <summary>
            /// 账号被冻结
            /// </summary>
            被冻结 = 412,
            /// <summary>
            /// 系统维护中
            /// </summary>
            系统维护 = 413,
            /// <summary>
            /// 采集数据版本过低
            /// </summary>
            数据版本过低 = 414,
            /// <summary>
            /// 客户端版本过低
            /// </summary>
            客户端版本过低 = 417,

            /// <summary>
            /// 服务器错误
            /// </summary>
            服务器错误 = 500

        }
    }
}
