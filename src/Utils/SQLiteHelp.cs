/*
 * Wraps Dapper calls against a password-protected SQLite file in the current user's roaming
 * application-data folder. With no user id it uses the system configuration file; otherwise it
 * uses a per-user file named from the user id and userDBVersion. InitDB creates the folder and a
 * missing file, sets the file's password, then runs the matching SQLiteDBScript schema through
 * Execute. Query, Execute and their wrappers open a fresh connection per call and close it
 * afterwards, unless a transaction is passed, in which case the transaction's connection stays
 * open. Execute calls are serialized by one static lock shared by every instance.
 */
using Dapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// SQLiteHelp Dapper的简单封装
    /// </summary>
    public class SQLiteHelp
    {
        /// <summary>
        /// A value of zero or less selects the system database, both in the constructor and in
        /// InitDB.
        /// </summary>
        private int userId;
        /// <summary>
        /// Defaults to the system database. tempDataDir and sysDBName are static, so they are set
        /// before this instance initializer runs. The "\\\\" literal puts two backslashes between
        /// the folder and the file name.
        /// </summary>
        private string connectionString = "Data Source=" + tempDataDir + "\\\\" + sysDBName + ";Pooling=true;FailIfMissing=false;Password=<db-password>";
        private string userDBPwd = "";

        /// <summary>
        /// Leaves userId at 0, so this instance works on the system database.
        /// </summary>
        public SQLiteHelp()
        {
        }

        public SQLiteHelp(int userId, string dbPwd)
        {
            this.userId = userId;
            userDBPwd = dbPwd;
            // A userId of 0 or less keeps the system connection string, and dbPwd is then only
            // held in userDBPwd.
            if (userId > 0)
            {
                // The file name joins the user id and the user database version, e.g. user 15
                // gives "15_2.2.2.almevia", so raising userDBVersion makes every user start on a
                // fresh file.
                connectionString = "Data Source=" + tempDataDir + "\\\\" + userId.ToString() + "_" + userDBVersion + ".almevia;Pooling=true;FailIfMissing=false;Password=" + userDBPwd;
            }
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <returns></returns>
        public bool InitDB()
        {
            // Creates the data folder, including any missing parent folders, before a file is made
            // in it.
            if (!Directory.Exists(tempDataDir))
            {
                Directory.CreateDirectory(tempDataDir);
            }
            string dbPath = tempDataDir + "\\\\" + sysDBName;
            if (userId <= 0)
            {
                if (!FileHelper.IsExistFile(dbPath))
                {
                    // Schema setup runs only when the file is missing, so an existing file never
                    // receives tables added to the script later. Changing sysDBVersion changes
                    // sysDBName and so starts a new file instead.
                    SQLiteConnection.CreateFile(dbPath);
                    SQLiteConnection conn = new SQLiteConnection(connectionString);
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Sets the same password the connection string carries, so connections opened
                    // later with that string can read the file.
                    conn.ChangePassword("<db-password>");
                    conn.Close();
                    // Execute opens its own connection from connectionString, after this one has
                    // been closed.
                    Execute(SQLiteDBScript.GetSysDBInitTableScript(), null, null);
                }
            }
            else
            {
                dbPath = tempDataDir + "\\\\" + userId.ToString() + "_" + userDBVersion + ".almevia";
                if (!FileHelper.IsExistFile(dbPath))
                {
                    SQLiteConnection.CreateFile(dbPath);
                    SQLiteConnection conn = new SQLiteConnection(connectionString);
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Uses the password given to the constructor, which is also in the user
                    // connection string.
                    conn.ChangePassword(userDBPwd);
                    conn.Close();
                    Execute(SQLiteDBScript.GetUserDBInitTableScript(), null, null);
                }
            }
            // Only true is returned; I/O and SQLite failures surface as exceptions.
            return true;
        }

        private IEnumerable<T> Query<T>(string sqlStr, object arg, SQLiteTransaction tran = null)
        {
            SQLiteConnection conn;

            if (tran != null)
            {
                conn = tran.Connection ?? new SQLiteConnection(connectionString);
            }
            else
            {
                conn = new SQLiteConnection(connectionString);
            }

            // The using block disposes only a connection of its own; a transaction's connection
            // stays open for the transaction's further commands and its commit.
            using (tran == null ? conn : null)
            {
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // Dapper buffers rows by default, so the full result is read here, before
                    // finally closes the connection.
                    var effectRows = conn.Query<T>(sqlStr, arg, tran);
                    return effectRows;
                }
                finally
                {
                    //如果使用了事务，要关闭连接的操作将由事务完成
                    //原因：如果关闭连接，事务将失效。
                    if (tran == null)
                    {
                        conn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Static, so Execute calls from every instance and for every database file take turns.
        /// Query does not take this lock.
        /// </summary>
        static readonly object objLock = new object();
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <param name="arg"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Execute(string sqlStr, object arg = null, SQLiteTransaction tran = null)
        {
            SQLiteConnection conn;

            if (tran != null)
            {
                conn = tran.Connection ?? new SQLiteConnection(connectionString);
            }
            else
            {
                conn = new SQLiteConnection(connectionString);
            }

            using (tran == null ? conn : null)
            {
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    int effectRows;
                    lock (objLock)
                    {
                        // The connection is opened before the lock, so only the command itself
                        // waits. The result is the affected-row count that Dapper returns.
                        effectRows = conn.Execute(sqlStr, arg, tran);
                    }

                    return effectRows;
                }
                finally
                {
                    //如果使用了事务，要关闭连接的操作将由事务完成
                    //原因：如果关闭连接，事务将失效。
                    if (tran == null)
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 查询一条记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="arg"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public T QueryOne<T>(string sqlStr, object arg = null, SQLiteTransaction tran = null)
        {
            // No rows gives default(T): null for reference types, and 0 or false for value types.
            return Query<T>(sqlStr, arg, tran).FirstOrDefault();
        }

        /// <summary>
        /// 查询出列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="arg"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public IList<T> QueryList<T>(string sqlStr, object arg = null, SQLiteTransaction tran = null)
        {
            // No rows gives an empty list, not null.
            return Query<T>(sqlStr, arg, tran).ToList();
        }
        /// <summary>
        /// 查询多个表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="arg"></param>
        /// <param name="dataBase"></param>
        /// <returns></returns>
        public DataItems<T> QueryMultiple<T>(string sqlStr, object arg, string dataBase = null)
        {
            // This method opens its own connection and takes no transaction. The command text must
            // return the rows first, then a single count.
            using (var conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                using (var gridReader = conn.QueryMultiple(sqlStr, arg))
                {
                    var models = gridReader.Read<T>();
                    var list = models.ToList();
                    // First throws InvalidOperationException when the second result set has no
                    // row.
                    var total = gridReader.Read<int>().First();
                    var page = new DataItems<T>
                    {
                        List = list,
                        Total = total
                    };
                    // An empty first result set becomes a null List, so callers get null rather
                    // than an empty list, while Total still holds the count.
                    page.List = page.List == null ? null : page.List.Count() == 0 ? null : page.List;
                    return page;
                }
            }
        }

        /// <summary>
        /// Static initializers run top to bottom, so sysDBVersion must stay above sysDBName, which
        /// reads it: "2.2.0" gives "sysConfig_2.2.0.almevia".
        /// </summary>
        private static string sysDBVersion = "2.2.0";
        private static string userDBVersion = "2.2.2";
        /// <summary>
        /// Resolves to a mineria\data folder under the current user's roaming application-data
        /// folder.
        /// </summary>
        private static string tempDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\mineria\\data";
        private static string sysDBName = "sysConfig_" + sysDBVersion + ".almevia";

        #region OpenNoteInfoDataBaseAPI
        /// <summary>
        /// Carries one page of rows and the total count returned by QueryMultiple.
        /// </summary>
        public class DataItems<T>
        {
            public int Total { get; set; }
            public List<T> List { get; set; }
        }
        #endregion
    }
}
