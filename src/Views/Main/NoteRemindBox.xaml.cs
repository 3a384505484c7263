/*
 * Reminder pop-up for one note. Its view model is built from the note's id, and the box closes
 * when the view model's messenger signal arrives or when cancel is pressed. Two handlers keep the
 * window on the primary screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ALMEVIA.PC.ViewModel.Main;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteRemindBox.xaml 的交互逻辑
    /// </summary>
    public partial class NoteRemindBox : Window
    {
        public NoteRemindBox(string cId)
        {
            InitializeComponent();
            this.DataContext = new NoteRemindBoxViewModel(cId);

            Messenger.Default.Register<bool>(this, "Remind_NoteRemindBoxClosed", RemindBoxClosed);

            this.Unloaded += new RoutedEventHandler((s, e) =>
            {
                Messenger.Default.Unregister(this);
            });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ShowInTaskbar = false;

            //定过位
            var sysHeight = SystemParameters.FullPrimaryScreenHeight;

            // If the box would run past the screen bottom, it flips above its start point. With
            // screen height 1000, Top 800 and height 300, 200 < 300, so Top becomes 500.
            if ((sysHeight - this.Top) < this.ActualHeight)
            {
                this.Top = this.Top - this.ActualHeight;
            }
        }

        private void Btn_Cancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 提醒添加窗口通知关闭
        /// </summary>
        /// <param name="msg"></param>
        public void RemindBoxClosed(bool msg)
        {
            this.DialogResult = msg;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var sysHeight = SystemParameters.FullPrimaryScreenHeight;

            // When the box grows, its bottom is kept 20 pixels above the screen edge. For example,
            // Top 800 and height 300 on a 1000 screen gives Top 680.
            if ((Top + this.ActualHeight) > sysHeight)
            {
                Top = (sysHeight - ActualHeight) - 20;
            }
        }
    }
}
