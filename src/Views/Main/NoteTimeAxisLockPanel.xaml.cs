/*
 * Password lock page for the timeline. It creates its view model as the data context, and when the
 * page unloads it unregisters that view model from the default messenger so that its listeners
 * stop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ALMEVIA.PC.ViewModel.Main;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteTimeAxisLockPanel.xaml 的交互逻辑
    /// </summary>
    public partial class NoteTimeAxisLockPanel : Page
    {
        public NoteTimeAxisLockPanel()
        {
            InitializeComponent();

            var vM = new NoteTimeAxisLockPanelViewModel();

            this.DataContext = vM;
            passWoerd.PasswordChanged += (s, e) => vM.PassWord = passWoerd.Password;

            this.Unloaded += new RoutedEventHandler((s, e) =>
            {
                Messenger.Default.Unregister(vM);
            });
        }
    }
}
