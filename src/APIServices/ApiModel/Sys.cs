namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// 系统相关
    /// </summary>
    public class Sys
    {
        /// <summary>
        /// 系统公告跑马灯对象
        /// </summary>
        public class NoticeInfo
        {
            /// <summary>
            /// 公告标题
            /// </summary>
            public string notice { get; set; }
            /// <summary>
            /// 公告链接
            /// </summary>
            public string noticeUrl { get; set; }
        }

        #region 终端列表
        /// <summary>
        /// 终端列表参数对象
        /// </summary>
        public class TerminalListPost
        {
        }
        /// <summary>
        /// 终端信息对象
        /// </summary>
        public class TerminalInfo
        {
            /// <summary>
            /// 终端id
            /// </summary>
            public int id { get; set; }
            /// <summary>
            /// 终端名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 版本
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 链接地址
            /// </summary>
            public string linkUrl { get; set; }
            /// <summary>
            /// 版本更新日志
            /// </summary>
            public string versionChangeRemarks { get; set; }
        }
        #endregion
    }
}
