/*
 * Defines the data shapes for note categories, notes and their reminder settings, edit and
 * completion logs, and the upload packet for syncing. Everything is nested in Note. ClassInfo,
 * ContentInfo and ContentRemindInfo derive from ObservableObject, so a view bound to their
 * notifying properties refreshes on change. The log, result and sync classes are plain property
 * bags. The one piece of logic is in ContentInfo.FontColor: reading it fills in a global default
 * when the colour is empty, and setting it cuts long colour strings down to a short lower-case
 * form. A NoteSyncPost carries lists of class and content entries, each pairing an actionType code
 * with the object it applies to.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;

namespace ALMEVIA.PC.Models
{
    /// <summary>
    /// This is a container only; each model is referenced as Note.ClassInfo, Note.ContentInfo and
    /// so on.
    /// </summary>
    public class Note
    {
        #region 分类相关

        /// <summary>
        /// 分类对象
        /// </summary>
        public class ClassInfo : ObservableObject
        {
            /// <summary>
            /// 唯一ID
            /// </summary>
            public string ClassId { set; get; }

            /// <summary>
            /// 分类名称
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// In ClassInfo only BackColor notifies. ClassId, Name, Sort and IsError are auto
            /// properties, so bindings do not pick up changes to them.
            /// </summary>
            private string _backColor;
            /// <summary>
            /// 背景色
            /// </summary>
            public string BackColor
            {
                get { return _backColor; }
                set
                {
                    _backColor = value;
                    // The event fires on every assignment, including when the same colour is
                    // assigned again.
                    this.RaisePropertyChanged(() => this.BackColor);
                }
            }

            /// <summary>
            /// 排序
            /// </summary>
            public int Sort { set; get; }

            /// <summary>
            /// 是否发生错误（不存储到数据库）
            /// </summary>
            public bool IsError { set; get; }
        }

        #endregion

        #region 便签相关

        /// <summary>
        /// 便签对象
        /// </summary>
        public class ContentInfo : ObservableObject
        {
            /// <summary>
            /// In ContentInfo, CId, Content, IsCompleted, FontColor, IsSync, IsError and
            /// RemindSetting raise PropertyChanged when set. ClassId, IsRemind, LineFeed, NextId
            /// and Sort are auto properties and change without notice.
            /// </summary>
            private string _cId;
            /// <summary>
            /// 唯一ID
            /// </summary>
            public string CId
            {
                get { return _cId; }
                set
                {
                    _cId = value;
                    this.RaisePropertyChanged(() => this.CId);
                }
            }

            /// <summary>
            /// 分类ID
            /// </summary>
            public string ClassId { get; set; }

            private string _content;
            /// <summary>
            /// 内容 
            /// </summary>
            public string Content
            {
                get { return _content; }
                set
                {
                    _content = value;
                    this.RaisePropertyChanged(() => this.Content);
                }
            }

            /// <summary>
            /// 是否提醒 
            /// </summary>
            public bool IsRemind { set; get; }

            /// <summary>
            /// 换行高度 
            /// </summary>
            public int LineFeed { set; get; }

            /// <summary>
            /// 下一条ID
            /// </summary>
            public string NextId { get; set; }

            /// <summary>
            /// The completion state is kept as an int, not a bool. This class gives it no meaning
            /// beyond the stored number and notifies on every set.
            /// </summary>
            private int _isCompleted;
            /// <summary>
            /// 完成状态
            /// </summary>
            public int IsCompleted
            {
                get { return _isCompleted; }
                set
                {
                    _isCompleted = value;
                    this.RaisePropertyChanged(() => this.IsCompleted);
                }
            }

            private string _fontColor;
            /// <summary>
            /// 前景色
            /// </summary>
            public string FontColor
            {
                get
                {
                    // This is a lazy default. When ExtConvert.IsEmpty reports the backing field
                    // empty, the getter writes GlobalInfo.NoteFontColor into it, so a read changes
                    // state. That write raises no PropertyChanged.
                    if (ExtConvert.IsEmpty(this._fontColor))
                    {
                        this._fontColor = GlobalInfo.NoteFontColor;
                    }
                    return this._fontColor;
                }
                set
                {
                    // The raw value is stored first so the check below runs against the new
                    // colour.
                    this._fontColor = value;
                    //颜色值带有Alpha通道时去掉Alpha部分
                    if (!ExtConvert.IsEmpty(this._fontColor) && this._fontColor != GlobalInfo.NoteFontColor && this._fontColor.Length > 7)
                    {
                        // Substring(3) drops the leading '#' and the next two characters. For
                        // example, "#FF1A2B3C" (9 characters) becomes "#1a2b3c". Only strings
                        // longer than 7 characters are rewritten: "#1A2B3C" stays as given, case
                        // included. A value equal to GlobalInfo.NoteFontColor is never rewritten,
                        // whatever its length.
                        this._fontColor = "#" + this._fontColor.Substring(3).ToLower();
                    }
                    // The event is raised after the rewrite, so listeners read the shortened
                    // value, not the one that was assigned.
                    this.RaisePropertyChanged(() => this.FontColor);
                }
            }

            /// <summary>
            /// 排序 
            /// </summary>
            public int Sort { set; get; }


            private bool _isSync;
            /// <summary>
            /// 是否已同步
            /// </summary>
            public bool IsSync
            {
                get
                {
                    return _isSync;
                }
                set
                {
                    this._isSync = value;
                    // IsSync notifies on every assignment, so a view bound to it updates whenever
                    // the sync state is set.
                    this.RaisePropertyChanged(() => this.IsSync);
                }
            }

            private bool _isError;
            /// <summary>
            /// 是否发生错误（不存储到数据库）
            /// </summary>
            public bool IsError
            {
                get
                {
                    return _isError;
                }
                set
                {
                    this._isError = value;
                    this.RaisePropertyChanged(() => this.IsError);
                }
            }

            /// <summary>
            /// This holds a reference to a ContentRemindInfo. Replacing the whole object notifies
            /// here, but a change to one of the nested object's own properties raises its event
            /// only on that object.
            /// </summary>
            private ContentRemindInfo _remindSetting;
            /// <summary>
            /// 提醒时间（不存储到数据库）
            /// </summary>
            public ContentRemindInfo RemindSetting
            {
                get { return _remindSetting; }
                set
                {
                    this._remindSetting = value;
                    this.RaisePropertyChanged(() => this.RemindSetting);
                }
            }
        }

        /// <summary>
        /// 便签提醒设置
        /// </summary>
        public class ContentRemindInfo : ObservableObject
        {
            /// <summary>
            /// These are named values for the int fields RemindDateType, RemindCycleType and
            /// ConnectWifiType. The properties accept any int, and nothing in this class checks an
            /// assignment against these constants.
            /// </summary>
            public const int RemindDateTypeSolar = 0;
            public const int RemindDateTypeLunar = 1;
            public const int RemindCycleTypeDay = 1;
            public const int RemindCycleTypeWeek = 2;
            public const int RemindCycleTypeMonth = 3;
            public const int RemindCycleTypeSeason = 4;
            public const int RemindCycleTypeYear = 5;
            public const int ConnectWifiTypeConnect = 1;

            private string _cId;
            /// <summary>
            /// 便签ID
            /// </summary>
            public string CId
            {
                get { return _cId; }
                set
                {
                    _cId = value;
                    this.RaisePropertyChanged(() => this.CId);
                }
            }

            /// <summary>
            /// 分类ID
            /// </summary>
            public string ClassId { get; set; }

            /// <summary>
            /// The setter stores any int and notifies; it does not compare against
            /// RemindDateTypeSolar or RemindDateTypeLunar.
            /// </summary>
            private int _remindDateType;
            /// <summary>
            /// 提醒日期类型（上下3种、下拉4种、滚轮2种）
            /// </summary>
            public int RemindDateType
            {
                get { return _remindDateType; }
                set
                {
                    _remindDateType = value;
                    this.RaisePropertyChanged(() => this.RemindDateType);
                }
            }

            /// <summary>
            /// Null means no reminder date has been set. The nullable type keeps that case apart
            /// from DateTime.MinValue.
            /// </summary>
            private DateTime? _remindDateTime;
            /// <summary>
            /// 提醒日期时间
            /// </summary>
            public DateTime? RemindDateTime
            {
                get { return _remindDateTime; }
                set
                {
                    _remindDateTime = value;
                    this.RaisePropertyChanged(() => this.RemindDateTime);
                }
            }

            /// <summary>
            /// 提醒真实日期时间
            /// </summary>
            public DateTime? RemindRealDateTime { get; set; }

            /// <summary>
            /// 重复周期类型   （不重复(0)、每年(1)、每月(2)、每周(3)、每月某天(4)、每天(5)、每周特定天(6)、每小时(7)、间隔几秒(10)、间隔几分(11)、间隔几小时(12)）
            /// </summary>
            public int RemindCycleType { get; set; }

            /// <summary>
            /// Read this together with RemindCycleType. For example, with RemindCycleType 11 and a
            /// value of 15 the interval is 15 minutes. Zero or negative values are stored without a
            /// check.
            /// </summary>
            private int _remindCycleInterval;
            /// <summary>
            /// 间隔周期 RemindCycleType=10 间隔几秒   RemindCycleType=11   间隔几分   RemindCycleType=12    间隔几小时
            /// </summary>
            public int RemindCycleInterval
            {
                get { return _remindCycleInterval; }
                set
                {
                    _remindCycleInterval = value;
                    this.RaisePropertyChanged(() => this.RemindCycleInterval);
                }
            }

            /// <summary>
            /// 重复周期对应的值   比如 一周中的星期几(1|2|3|4|5|6|7)、每月中的几号(1|2|3......30|31)
            /// </summary>
            public string RemindCycleSpecific { get; set; }

            /// <summary>
            /// This end time notifies on change. The other nullable times in this class
            /// (RemindRealDateTime, RemindWifiDateTime, RemindDelayTime) are auto properties and do
            /// not.
            /// </summary>
            private DateTime? _remindEndTime;
            /// <summary>
            /// 重复周期结束时间
            /// </summary>
            public DateTime? RemindEndTime
            {
                get { return _remindEndTime; }
                set
                {
                    _remindEndTime = value;
                    this.RaisePropertyChanged(() => this.RemindEndTime);
                }
            }

            /// <summary>
            /// 提醒联网的Wifi ID集合（分隔符：#）
            /// </summary>
            public string ConnectWifiIds { get; set; }

            /// <summary>
            /// 多级连接类型（M10|M11|M12|M13|M14||S10|S11|S12|S13）
            /// </summary>
            public int ConnectWifiType { get; set; }

            /// <summary>
            /// 实际提醒类型（0提醒 1已提醒 2自动跳过 3已演示 5本次跳过 6周期跳过 7再次提醒）
            /// </summary>
            public int RemindRType { get; set; }

            /// <summary>
            /// 连接Wifi后是否已提醒（0未提醒 1已提醒）
            /// </summary>
            public int RemindWifiStatus { set; get; }

            /// <summary>
            /// 联网时间
            /// </summary>
            public DateTime? RemindWifiDateTime { set; get; }

            /// <summary>
            /// 最大延期时间
            /// </summary>
            public DateTime? RemindDelayTime { set; get; }
        }

        /// <summary>
        /// This is a plain log entry with no change notification. CreateTime is kept as a string,
        /// not a DateTime, so comparing two entries as strings does not compare them as dates.
        /// </summary>
        public class LogTimeAxisInfo
        {
            /// <summary>
            /// 轨迹ID
            /// </summary>
            public String TId { set; get; }

            /// <summary>
            /// 便签ID
            /// </summary>
            public String CId { set; get; }

            /// <summary>
            /// 终端ID
            /// </summary>
            public int TerminalId { set; get; }

            /// <summary>
            /// 终端：PC/MOBILE/WEB/FOREGROUND/BACKGROUND
            /// </summary>
            public String Terminal { set; get; }

            /// <summary>
            /// 分类ID
            /// </summary>
            public String ClassId { set; get; }

            /// <summary>
            /// 分类名称
            /// </summary>
            public String ClassName { set; get; }

            /// <summary>
            /// 操作类型（新增(0)、修改(1)、删除(9)、新增-底层(10)、新增-弹出(11)）
            /// </summary>
            public int ActionType { set; get; }

            /// <summary>
            /// 当前内容（删除时无内容）
            /// </summary>
            public String Content { set; get; }

            /// <summary>
            /// 差异记录（格式：[{差异开始位置} - {差异长度} - {差异类型}]）|No ActionType=0  [-1--1--0](新增后为空) [-1--1--1](新增后为空或清空后新增)
            /// </summary>
            public String Difference { set; get; }
            /// <summary>
            /// 差异对象
            /// </summary>
            public ContentDifferenceInfo DifferenceObj { set; get; }

            /// <summary>
            /// 操作时间
            /// </summary>
            public String CreateTime { set; get; }
        }

        /// <summary>
        /// Count is a separate field from Datas and is not computed from the list here, so it can
        /// differ from Datas.Count, for example when Datas holds only part of the total.
        /// </summary>
        public class LogTimeAxisResult
        {
            /// <summary>
            /// 轨迹信息总数量
            /// </summary>
            public int Count { set; get; }

            /// <summary>
            /// 轨迹信息
            /// </summary>
            public List<LogTimeAxisInfo> Datas { set; get; }
        }

        /// <summary>
        /// Describes one edit: the text before it, the length of the new text, and the changed
        /// ranges, each a ContentDifferenceItem.
        /// </summary>
        public class ContentDifferenceInfo
        {
            /// <summary>
            /// 之前内容
            /// </summary>
            public String OldContent { set; get; }

            /// <summary>
            /// 新内容的字符长度
            /// </summary>
            public int NewContentLength { set; get; }

            /// <summary>
            /// 差异记录
            /// </summary>
            public List<ContentDifferenceItem> DiffItems { set; get; }
        }

        /// <summary>
        /// One changed range: a start index and a length into the content, plus a type code. The
        /// member names are lower-case, unlike most of this file, and any mapping by name sees them
        /// as written.
        /// </summary>
        public class ContentDifferenceItem
        {
            /// <summary>
            /// 差异开始位置
            /// </summary>
            public int diffStartIndex { set; get; }

            /// <summary>
            /// 差异长度
            /// </summary>
            public int diffLength { set; get; }

            /// <summary>
            /// 差异类型    （0替换  1清空  2删除  3新增）
            /// </summary>
            public int diffType { set; get; }
        }

        /// <summary>
        /// A completed-note log entry. CompletedTime and FontColor are strings here, with no
        /// parsing or normalising like ContentInfo.FontColor does.
        /// </summary>
        public class LogCompletedInfo
        {
            /// <summary>
            /// 记录ID
            /// </summary>
            public String TId { set; get; }

            /// <summary>
            /// 便签ID
            /// </summary>
            public String CId { set; get; }

            /// <summary>
            /// 终端ID
            /// </summary>
            public int TerminalId { set; get; }

            /// <summary>
            /// 终端：PC/MOBILE/WEB
            /// </summary>
            public String Terminal { set; get; }

            /// <summary>
            /// 分类ID
            /// </summary>
            public String ClassId { set; get; }

            /// <summary>
            /// 分类名称
            /// </summary>
            public String ClassName { set; get; }

            /// <summary>
            /// 便签内容
            /// </summary>
            public String Content { set; get; }

            /// <summary>
            /// 完成时间
            /// </summary>
            public String CompletedTime { set; get; }

            /// <summary>
            /// 前景色
            /// </summary>
            public String FontColor { set; get; }
        }

        /// <summary>
        /// As with LogTimeAxisResult, Count is independent of Datas and is not derived from the
        /// list in this class.
        /// </summary>
        public class LogCompletedResult
        {
            /// <summary>
            /// 轨迹信息总数量
            /// </summary>
            public int Count { set; get; }

            /// <summary>
            /// 轨迹信息
            /// </summary>
            public List<LogCompletedInfo> Datas { set; get; }
        }


        /// <summary>
        /// 采集上传数据包
        /// </summary>
        public class NoteSyncPost
        {
            /// <summary>
            /// 分类信息
            /// </summary>
            public List<NoteSyncClassPost> Classes { get; set; }
            /// <summary>
            /// 便签信息
            /// </summary>
            public List<NoteSyncContentPost> Contents { get; set; }
        }

        /// <summary>
        /// An entry in NoteSyncPost.Classes that pairs an actionType code with the ClassInfo it
        /// applies to.
        /// </summary>
        public class NoteSyncClassPost
        {
            /// <summary>
            /// 操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 分类信息
            /// </summary>
            public ClassInfo ClassInfo { get; set; }
        }

        /// <summary>
        /// An entry in NoteSyncPost.Contents. It carries the note, its actionType, a separate
        /// remindActionType for reminder changes, and an optional list of completion records.
        /// </summary>
        public class NoteSyncContentPost
        {
            /// <summary>
            /// 操作类型
            /// </summary>
            public int actionType { get; set; }
            /// <summary>
            /// 提醒操作类型 remindActionType=8 关闭提醒 remindActionType=7 再此提醒 remindActionType子在添加/修改时
            /// </summary>
            public int remindActionType { get; set; }
            /// <summary>
            /// 便签信息
            /// </summary>
            public ContentInfo ContentInfo { get; set; }
            /// <summary>
            /// 已完成日志
            /// </summary>
            public List<NoteSyncContentCompletedPost> CompletedList { get; set; }
        }

        /// <summary>
        /// A completion record inside NoteSyncContentPost.CompletedList. All three values are
        /// strings, so their time format is whatever the sender writes.
        /// </summary>
        public class NoteSyncContentCompletedPost
        {
            public String Content { get; set; }
            public String CompletedTime { get; set; }
            public String RemindTime { get; set; }
        }
        #endregion

        /// <summary>
        /// 日志排序：1倒叙 0正序
        /// </summary>
        public enum NoteActionSortType
        {
            /// <summary>
            /// The numeric values are explicit, so a stored or sent int keeps Asc as 0 and Desc as
            /// 1 even if the members are reordered.
            /// </summary>
            Asc = 0,
            Desc = 1
        }
    }
}
