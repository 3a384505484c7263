/*
 * Plain data classes with no behaviour: proxy settings kept in the system database, and the
 * key/value pairs that combo boxes display.
 */
namespace ALMEVIA.PC.Models.Common
{
    /// <summary>
    /// 代理配置（对应系统库ProxyInfo表）
    /// </summary>
    public class ProxyInfo
    {
        /// <summary>
        /// 代理类型：0：不使用代理 3：使用系统代理 其它：自定义代理
        /// </summary>
        public int ProxyType { get; set; }
        public string Host { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// 下拉框的键值项
    /// </summary>
    public class ComboBoxStringItems
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
