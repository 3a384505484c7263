/*
 * Gives each numeric API result code (200, 400, 401, 410 to 417, and 500) a named ApiResultCode
 * member.
 */
using Newtonsoft.Json;

namespace ALMEVIA.PC.APIServices.ApiModel
{
    public enum ApiResultCode
    {
        请求成功 = 200,
        请求失败 = 400,
        参数错误 = 401,
        非法请求 = 410,
        请登录 = 411,
        被冻结 = 412,
        系统维护 = 413,
        数据版本过低 = 414,
        数据冲突 = 415,
        加密错误 = 416,
        客户端版本过低 = 417,
        服务器错误 = 500
    }
}
