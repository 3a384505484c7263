using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace ALMEVIA.PC.Models
{
    /// <summary>
    /// [团队模型]
    /// </summary>
    public class Team
    {
        /// <summary>
        /// [团队详情模型]
        /// </summary>
        public class TeamDetailInfo : ObservableObject
        {

            /// <summary>
            /// 团队ID
            /// </summary>
            public int TeamId { set; get; }
            /// <summary>
            /// 团队vip等级
            /// </summary>
            public int VipLevel { set; get; }

            /// <summary>
            /// ShortName is the only team property that notifies, so views bound to other fields
            /// need the object replaced to update.
            /// </summary>
            private string _shortName;
            /// <summary>
            /// 团队简称
            /// </summary>
            public string ShortName
            {
                set
                {
                    this._shortName = value;
                    this.RaisePropertyChanged(() => this.ShortName);
                }
                get
                {
                    return _shortName;
                }
            }

            /// <summary>
            /// 团队名称
            /// </summary>        
            public string Name { get; set; }

            /// <summary>
            /// 团队描述
            /// </summary>        
            public string Describe { get; set; }

            /// <summary>
            /// 团队Logo
            /// </summary>        
            public string Logo { get; set; }

            /// <summary>
            /// 团队用户人数限制单位人
            /// </summary>        
            public int UserCountLimit { get; set; }

            /// <summary>
            /// 团队用户免费赠送人数单位人
            /// </summary>        
            public int UserFreeCount { get; set; }

            /// <summary>
            /// 团队用户当前人数单位人
            /// </summary>        
            public int UserCount { get; set; }

            /// <summary>
            /// 团队用户当前在线人数单位人
            /// </summary>        
            public int UserOnLineCount { get; set; }

            /// <summary>
            /// 团队成员加入方式 1闭集（团队成员、管理员只能通过成员邀请、点对点二维码、识别码方式加入） 2开集（团队成员、管理员可允许通过随机二维码、搜索简称方式加入） 3开放集群（所有用户可通过简称查找方式加入团队,团队成员不做限制）
            /// </summary>        
            public int UserJoinType { get; set; }

            /// <summary>
            /// 团队状态 0封禁 1正常
            /// </summary>        
            public int Status { get; set; }

            /// <summary>
            /// 更新时间保存Ticks数(用于数据版本比对)
            /// </summary>        
            public string Version { get; set; }

            /// <summary>
            /// 创建时间
            /// </summary>        
            public DateTime CreateTime { get; set; }

            /// <summary>
            /// 创建人ID
            /// </summary>        
            public int CreateUserId { get; set; }

            /// <summary>
            /// 创建人姓名
            /// </summary>        
            public string CreateUserName { get; set; }

            /// <summary>
            /// 创建人手机号
            /// </summary>        
            public string CreateUserMobile { get; set; }

            /// <summary>
            /// 便签箱是否显示分类 0不显示 1显示
            /// </summary>        
            public int IsShowClass { get; set; }

            /// <summary>
            /// 我在团队的姓名
            /// </summary>        
            public string MyUserRealName { get; set; }

            /// <summary>
            /// 我在团队的职务
            /// </summary>        
            public string MyUserJob { get; set; }

            /// <summary>
            /// 我在团队的角色(职权)类型 1商务 2总监 3操盘手（交易者） 9创建人（团队所有者）
            /// </summary>        
            public int MyRoleType { get; set; }

            /// <summary>
            /// 我在团队的角色(职权)名称        
            /// </summary>        
            public string MyRoleName { get; set; }

            /// <summary>
            /// 我在团队的状态 1正常 2离职 3被移除 4被解散
            /// </summary>        
            public int MyUserState { get; set; }
            /// <summary>
            /// 我在团队的操作权限（数组对象）   permissionsType 0通用权限类型 1便签箱权限类型 2通讯录权限类型    permissions  对应权限类型 便签箱权限 1交易管理 2制度管理（制度分类、制度模板、应知应会、考试管核） 3向外管理（微招聘、小蜜蜂电话列表、xx问卷调查） 4向内调研（微考核、xx问卷调查）      对应权限类型 通讯录权限 1消息群发（群发短信、群发推送） 2成员错峰通知（写小纸条） 
            /// </summary>        
            public List<PermissionsDetail> MyPermissions { get; set; }

            /// <summary>
            /// 我在团队的操作权限
            /// </summary>
            public string MyPermissionsStr { get; set; }

            /////////////////////////////////////////////计费信息
            /// <summary>
            /// 便签箱状态 0关闭 1开启
            /// </summary>        
            public int NoteStatus { get; set; }

            /// <summary>
            /// 采集便签添加位置 0默认 1底部 2顶部
            /// </summary>        
            public int NoteAddPositionType { get; set; }

            /// <summary>
            /// 采集便签完成操作 0默认 1删除
            /// </summary>        
            public int NoteCompleteActionType { get; set; }

            /// <summary>
            /// 团队用户人数消费（数量统计接口返回负计费状态）        
            /// </summary>        
            public int UserConsumeCount { get; set; }

            /// <summary>
            /// 团队积分使用       
            /// </summary>        
            public int TeamPoint { get; set; }

            /// <summary>
            /// 短信积分使用            
            /// </summary>        
            public int SMSPoint { get; set; }

            /// <summary>
            /// 积分加油（充值积分的总金额）       
            /// </summary>        
            public decimal PointInvoiceMoney { get; set; }

            /// <summary>
            /// 短信加油（充值短信的总金额）
            /// </summary>        
            public decimal SMSInvoiceMoney { get; set; }

            /// <summary>
            /// 是否开启二维码加入 0关闭 1开启       
            /// </summary>        
            public int IsOpenQRJoin { get; set; }

            /// <summary>
            /// 团队二维码地址        
            /// </summary>        
            public string QRCodeUrl { get; set; }

            /// <summary>
            /// 团队批次        
            /// </summary>        
            public int TeamSort { get; set; }
        }

        /// <summary>
        /// The permissions value is an int, so a code written with a leading zero such as 010 is
        /// stored without that zero.
        /// </summary>
        public class PermissionsDetail
        {
            /// <summary>
            /// 通用权限类型 0默认 1便签箱权限类型 2通讯录权限类型 3基本信息权限类型
            /// </summary>        
            public int permissionsType { get; set; }

            /// <summary>
            /// 具体权限 ypermissionsType=0通用权限类型的具体权限：1便签管理员(默认已获得便签箱权限设置权限) 
            /// 010交易管理 011制度管理（制度分类、制度模板、应知应会、考试管核） 012向外管理（微招聘、小蜜蜂电话列表、xx问卷调查） 013向内调研（微考核、xx问卷调查） 020消息群发（群发短信、群发推送） 021成员错峰通知（写小纸条） 030团队设置  记录团队查看权限权限
            /// </summary>        
            public int permissions { get; set; }

        }
    }
}
