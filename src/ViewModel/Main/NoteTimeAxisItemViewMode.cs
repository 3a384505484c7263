/*
 * Holds what the note log timeline shows for one entry: an action label with its background and
 * text colours, a terminal icon path, a formatted creation time and the log record behind them.
 * Every setter raises a property change so bound views refresh. Three context-menu commands act on
 * the stored record: one copies its content to the clipboard, and two broadcast one of its ids on
 * the default messenger. The panel view model fills these properties in ConvertToVM and also
 * handles the delete message.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System.Windows;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteTimeAxisItemViewMode : ViewModelBase
    {
        #region 属性、字段
        private string _actionTypeName;/*操作方式名称 1新增、2修改 3删除*/
        private string _actionTypeColor;/*操作方式背景色*/
        private string _actionTypeForeground;/*操作方式文字颜色*/        
        private string _terminalIcon;/*终端类型图标*/
        private string _createTime;/*日志创建时间*/
        private LogTimeAxisInfo _logTimeAxisInfo;/*时间轴对应的日志实体*/        

        /// <summary>
        /// 操作方式名称 1新增、2修改 3删除
        /// </summary>
        public string ActionTypeName
        {
            get { return _actionTypeName; }
            set { _actionTypeName = value; RaisePropertyChanged(() => ActionTypeName); }
        }
        /// <summary>
        /// 操作方式背景色
        /// </summary>
        public string ActionTypeColor
        {
            get { return _actionTypeColor; }
            set { _actionTypeColor = value; RaisePropertyChanged(() => ActionTypeColor); }
        }
        /// <summary>
        /// 操作方式文字颜色
        /// </summary>
        public string ActionTypeForeground
        {
            get { return _actionTypeForeground; }
            set { _actionTypeForeground = value; RaisePropertyChanged(() => ActionTypeForeground); }
        }
        /// <summary>
        /// 终端类型图标
        /// </summary>
        public string TerminalIcon
        {
            get { return _terminalIcon; }
            set { _terminalIcon = value; RaisePropertyChanged(() => TerminalIcon); }
        }
        /// <summary>
        /// 日志创建时间
        /// </summary>
        public string CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; RaisePropertyChanged(() => CreateTime); }
        }
        /// <summary>
        /// 时间轴对应的日志实体
        /// </summary>
        public LogTimeAxisInfo LogTimeAxisInfo
        {
            get { return _logTimeAxisInfo; }
            set { _logTimeAxisInfo = value; RaisePropertyChanged(() => LogTimeAxisInfo); }
        }
        
        /// <summary>
        /// Built on first read and reused after that. It reads LogTimeAxisInfo only when executed,
        /// so the record must be assigned before the menu item is used.
        /// </summary>
        private RelayCommand _copyCommand;
        /// <summary>
        /// 复制（菜单）命令
        /// </summary>
        public RelayCommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new RelayCommand(() => { Clipboard.SetText(LogTimeAxisInfo.Content); });
                }
                return _copyCommand;
            }
            set
            {
                _copyCommand = value;
            }
        }
        /// <summary>
        /// 前往（菜单）命令
        /// </summary>
        private RelayCommand _goItemCommand;
        /// <summary>
        /// 前往（菜单）命令
        /// </summary>
        public RelayCommand GoItemCommand
        {
            get
            {
                if (_goItemCommand == null)
                {
                    // The content id is broadcast under the Main_NotePanelGoItem token. This class
                    // does not handle it; whichever view model registered for that token does the
                    // navigation.
                    _goItemCommand = new RelayCommand(() =>
                    {
                        Messenger.Default.Send<string>(LogTimeAxisInfo.CId, VMMessageToken.Main_NotePanelGoItem);
                    });
                }
                return _goItemCommand;
            }
            set
            {
                _goItemCommand = value;
            }
        }
        private RelayCommand _deleteCommand;
        /// <summary>
        /// 删除（菜单）命令
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    // The timeline id is broadcast under the plain string token
                    // "NoteTimeAxis_DeleteData". NoteTimeAxisPanelViewMode registers that token to
                    // LogDataDelete, which removes the matching item from its list and deletes the
                    // stored record on a background task.
                    _deleteCommand = new RelayCommand(() =>
                    {
                        Messenger.Default.Send<string>(LogTimeAxisInfo.TId,"NoteTimeAxis_DeleteData");
                    });
                }
                return _deleteCommand;
            }
            set
            {
                _deleteCommand = value;
            }
        }

        #endregion
        
    }
}
