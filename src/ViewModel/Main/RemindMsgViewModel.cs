/*
 * Holds one reminder message for binding: note id, reminder type and type id, title and content
 * text with their foreground colours, and the real and next reminder times. Every field-backed
 * property raises PropertyChanged on each set, even when the value is unchanged. RemindRType,
 * RemindWifiStatus and ImportantRemindInterval are auto-properties that raise nothing, so a bound
 * view sees only the values they held when it last read them. No logic runs here; the creator
 * fills every value.
 */
using System;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 提示信息ViewModel
    /// </summary>
    public class RemindMsgViewModel : ViewModelBase
    {


        /// <summary>
        /// 类型
        /// </summary>
        private int _rType;

        /// <summary>
        /// 类型Id
        /// </summary>
        private string _rTypeId;

        /// <summary>
        /// 便签Id
        /// </summary>
        private string _cId;

        /// <summary>
        /// 标题
        /// </summary>
        private string _title;
        /// <summary>
        /// 标题前景色
        /// </summary>
        private string _titleColor;
        /// <summary>
        /// 内容
        /// </summary>
        private string _content;
        /// <summary>
        /// 内容前景色
        /// </summary>
        private string _contentColor;

        /// <summary>
        /// 提醒时间
        /// </summary>
        private DateTime? _remindRealDateTime;

        /// <summary>
        /// 下次提醒时间
        /// </summary>
        private DateTime? _remindNextDateTime;

        /// <summary>
        /// 类型
        /// </summary>
        public int RType
        {
            get { return _rType; }
            set
            {
                _rType = value;
                // The lambda form lets MvvmLight take the property name from the expression, so a
                // rename keeps the notified name in step.
                RaisePropertyChanged(() => RType);
            }
        }
        /// <summary>
        /// 类型Id
        /// </summary>
        public string RTypeId
        {
            get { return _rTypeId; }
            set
            {
                _rTypeId = value;
                RaisePropertyChanged(() => RTypeId);
            }
        }
        /// <summary>
        /// 便签Id
        /// </summary>
        public string CId
        {
            get { return _cId; }
            set
            {
                _cId = value;
                RaisePropertyChanged(() => CId);
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }
        /// <summary>
        /// 标题前景色
        /// </summary>
        public string TitleColor
        {
            get { return _titleColor; }
            set
            {
                // Colours are held as strings and passed to the view unchanged; nothing here
                // parses or checks them.
                _titleColor = value;
                RaisePropertyChanged(() => TitleColor);
            }
        }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                RaisePropertyChanged(() => Content);
            }
        }
        /// <summary>
        /// 内容前景色
        /// </summary>
        public string ContentColor
        {
            get { return _contentColor; }
            set
            {
                _contentColor = value;
                RaisePropertyChanged(() => ContentColor);
            }
        }
        /// <summary>
        /// 提醒时间
        /// </summary>
        public DateTime? RemindRealDateTime
        {
            get { return _remindRealDateTime; }
            set
            {
                // Nullable, so null can be stored and is notified like any other value.
                _remindRealDateTime = value;
                RaisePropertyChanged(() => RemindRealDateTime);
            }
        }
        /// <summary>
        /// 下次提醒时间
        /// </summary>
        public DateTime? RemindNextDateTime
        {
            get { return _remindNextDateTime; }
            set
            {
                // Independent of RemindRealDateTime; nothing here derives one from the other.
                _remindNextDateTime = value;
                RaisePropertyChanged(() => RemindNextDateTime);
            }
        }

        /// <summary>
        /// 重要性
        /// </summary>
        public int RemindRType { get; set; }
        /// <summary>
        /// wifi
        /// </summary>
        public int RemindWifiStatus { get; set; }
        /// <summary>
        /// 下次提醒时间间隔（分钟）
        /// </summary>
        public int ImportantRemindInterval { get; set; }
    }
}
