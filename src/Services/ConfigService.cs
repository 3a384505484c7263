/*
 * Reads and writes the proxy setting kept in the ProxyInfo table of GlobalInfo.SysDB, mapping
 * between a ProxyInfo object and the table's columns. Saving first counts the rows. With no rows
 * it inserts; otherwise it issues an UPDATE with no WHERE clause, so every existing row is
 * overwritten with the same values.
 */
using System.Text;
using ALMEVIA.PC.Models.Common;

namespace ALMEVIA.PC.Services
{
    public class ConfigService
    {

        #region 获取代理配置
        /// <summary>
        /// 获取代理配置对象
        /// </summary>
        /// <returns></returns>
        public static ProxyInfo ProxyInfoGet()
        {
            // This returns whatever QueryOne yields for the first row of the table.
            var result = GlobalInfo.SysDB.QueryOne<ProxyInfo>("SELECT * FROM ProxyInfo");
            return result;
        }
        #endregion

        #region 保存代理配置
        /// <summary>
        /// 保存代理配置信息
        /// </summary>
        /// <param name="proxyInfo"></param>
        /// <returns></returns>
        public static int ProxyInfoSave(ProxyInfo proxyInfo)
        {
            var result = 0;
            var strSQL = new StringBuilder();
            // A count of 0 (nothing saved yet) selects the INSERT branch; a count of 1 or more
            // selects the UPDATE.
            if (GlobalInfo.SysDB.QueryOne<int>("SELECT Count (*) FROM ProxyInfo") <= 0)
            {
                strSQL.Append("INSERT INTO ProxyInfo ");
                strSQL.Append("(ProxyType,Host, Port, UserName,Password)");
                strSQL.Append("VALUES ");
                strSQL.Append("(@ProxyType,@Host, @Port, @UserName,@Password)");
            }
            else
            {
                strSQL.Append("UPDATE ProxyInfo SET ");
                strSQL.Append("       ProxyType = @ProxyType,");
                strSQL.Append("       Host = @Host,");
                strSQL.Append("       Port = @Port,");
                strSQL.Append("       UserName = @UserName,");
                strSQL.Append("       Password = @Password ");
            }
            // proxyInfo is passed as the parameter object for the @ProxyType through @Password
            // placeholders, and the method returns Execute's result unchanged.
            result = GlobalInfo.SysDB.Execute(strSQL.ToString(), proxyInfo);
            return result;
        }
        #endregion
    }
}
