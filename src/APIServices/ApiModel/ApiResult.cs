/*
 * Response envelopes: ApiResult carries code and msg, ApiResult<T> adds a typed data payload, and
 * the bool and version results serve as payloads.
 */
namespace ALMEVIA.PC.APIServices.ApiModel
{
    public class ApiResult
    {
        public int code { get; set; }
        public string msg { get; set; }
    }

    public class ApiResult<T> : ApiResult
    {
        public T data { get; set; }
    }

    public class ApiBoolResult
    {
        public bool result { get; set; }
    }

    public class ApiVersionResult : ApiBoolResult
    {
        /// <summary>
        /// 当前数据版本
        /// </summary>
        public string version { get; set; }
    }
}
