namespace ALMEVIA.PC.APIServices.ApiModel
{
    /// <summary>
    /// Request and result shapes for the snapshot and push endpoints. Property names are lowercase,
    /// presumably to match the JSON fields of the service.
    /// </summary>
    public class UserData
    {
        public UserData()
        {
        }

        /// <summary>
        /// 快照列表-查询条件
        /// </summary> 
        public class SnapshotInfo
        {
            /// <summary>
            /// 快照时间yyyy-MM-dd
            /// </summary>
            public string snapshotDate { get; set; }
        }

        /// <summary>
        /// 还原快照-请求参数
        /// </summary> 
        public class SnapshotRestorePost
        {
           
            /// <summary>
            /// 快照protocol
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// 快照时间点yyyy-MM-dd
            /// </summary>
            public string snapshotDate { get; set; }
        }

        /// <summary>
        /// 还原快照-返回结果
        /// </summary> 
        public class SnapshotRestoreResult
        {
            /// <summary>
            /// 还原结果（true成功 false失败）
            /// </summary>
            public bool result { get; set; }
            /// <summary>
            /// 快照protocol
            /// </summary>
            public string version { get; set; }
        }

        /// <summary>
        /// 消息推送-请求参数
        /// </summary> 
        public class PushContentPost
        {
            /// <summary>
            /// 1- dwz短网址（新接口不用）
            ///2- 题库练习
            ///3- 考试
            ///4- 作业
            ///5- 直播
            ///6- 打卡
            ///7- 问卷
            /// </summary>
            public int pushType { get; set; }
            /// <summary>
            /// 打开url
            /// </summary>
            public string address { get; set; }

            /// <summary>
            /// 班级ids，逗号分割字符串 指定接收推送班级
            /// </summary>
            public string classIds { get; set; }

            /// <summary>
            /// 活动起始日期yyyy-MM-dd
            /// </summary>
            public string beginDate { get; set; }

            /// <summary>
            /// 活动结束日期yyyy-MM-dd
            /// </summary>
            public string endDate { get; set; }
            /// <summary>
            /// 活动启用验证 0- 不验证 1- 手机验证码验证 2- 校验码验证
            /// </summary>
            public int? validateType { get; set; }
            /// <summary>
            /// 验证码（随机6位字符串）
            /// </summary>
            public string vCode { get; set; }
        }

   
    }
}
