/*
 * Switches the note log page between three panels: today's log, the timeline and the completed
 * log. The timeline uses a lock variant when GlobalInfo.IsLockTimeAxis is set. Panels live in
 * static fields, so each is created once and shared by every instance of this view model. When an
 * existing panel is shown again, a messenger token asks it to reload. The panel change command can
 * be run from the view or through the NoteTimeLogPage_PanelChange message registered in the
 * constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Main;
using System.Windows.Controls;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 备忘日志页面视图模型
    /// </summary>
    public class NoteTimeLogPageViewModel : ViewModelBase
    {
        #region 属性、字段
        /// <summary>
        /// These fields are static, so a panel and its bound state outlive any single page view
        /// model.
        /// </summary>
        private static NoteTimeAxisPanel NoteTimeAxisPanel;
        private static NoteTimeAxisLockPanel NoteTimeAxisLockPanel;
        private static NoteTimePanel NoteTimePanel;
        private static NoteCompletedPanel NoteCompletedPanel;
        private Page _curPanel;/*当前要显示的Panel*/
        private string _curPanelName;/*当前显示的Panel*/        
        private RelayCommand<string> _panelChangeCommand;/*PanelChange事件命令*/

        public Page CurPanel
        {
            get { return _curPanel; }
            set { _curPanel = value; RaisePropertyChanged(() => CurPanel); }
        }
        public string CurPanelName
        {
            get { return _curPanelName; }
            set { _curPanelName = value; RaisePropertyChanged(() => CurPanelName); }
        }
        /// <summary>
        /// PanelChange事件命令
        /// </summary>
        public RelayCommand<string> PanelChangeCommand
        {
            get
            {
                if (_panelChangeCommand == null)
                {
                    _panelChangeCommand = new RelayCommand<string>((s) => 
                    {
                        CurPanelName = s;
                        // The string passed to the command is a panel name. Any name other than
                        // the timeline or completed panel selects today's log.
                        if (s == "NoteTimeAxisPanel")// 时间轴
                        {
                            if (GlobalInfo.IsLockTimeAxis)
                            {
                                if (NoteTimeAxisLockPanel == null)
                                {
                                    NoteTimeAxisLockPanel = new NoteTimeAxisLockPanel();
                                }
                                CurPanel = NoteTimeAxisLockPanel;
                            }
                            else
                            {
                                if (NoteTimeAxisPanel == null)
                                {
                                    NoteTimeAxisPanel = new NoteTimeAxisPanel();
                                }
                                else
                                {
                                    // An existing timeline panel is asked to sync. Its handler
                                    // receives "NoteTimeAxisPanel", which is not "Reload", so it
                                    // rebuilds its local list only when the server has new records
                                    // or the global search key has changed.
                                    Messenger.Default.Send<string>("NoteTimeAxisPanel", "NoteTimeLogPage_NoteTimeAxis_LoadDataFromServer");
                                }
                                CurPanel = NoteTimeAxisPanel;
                            }
                        }
                        else if (s == "NoteCompletedPanel")//已完成的日志
                        {
                            if (NoteCompletedPanel == null)
                            {
                                NoteCompletedPanel = new NoteCompletedPanel();
                            }
                            else
                            {
                                Messenger.Default.Send<string>("NoteCompletedPanel", "NoteTimeLogPage_NoteCompleted_LoadDataFromServer");
                            }
                            CurPanel = NoteCompletedPanel;
                        }
                        else // 当日日志
                        {
                            // On its first selection here, today's panel is created and stored.
                            // The instance the constructor shows is a separate object that is not
                            // kept in this field.
                            if (NoteTimePanel == null)
                            {
                                NoteTimePanel = new NoteTimePanel();
                            }
                            else
                            {
                                Messenger.Default.Send<string>("NoteTimePanel", "NoteTimeLogPage_NoteTime_LoadData");
                            }
                            CurPanel = NoteTimePanel;
                            // The name is overwritten so that unknown names still report the panel
                            // that is actually shown.
                            CurPanelName = "NoteTimePanel";
                        }
                    });
                }
                return _panelChangeCommand;
            }
            set
            {
                _panelChangeCommand = value;
            }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public NoteTimeLogPageViewModel()
        {
            // The initial panel is created directly and not stored in the static field. No reload
            // message is sent for it until the command selects today's log again.
            CurPanel = new NoteTimePanel();
            CurPanelName = "NoteTimePanel";
            // Other view models can change the panel by sending a name under this token; the
            // handler runs the same logic as the command.
            Messenger.Default.Register<string>(this, VMMessageToken.NoteTimeLogPage_PanelChange, s => 
            {
                PanelChangeCommand.Execute(s);
            });
        }
    }
}
