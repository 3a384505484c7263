/*
 * SyncStatus drives IsEnabled through its change callback, and any value other than 2 enables the
 * button again.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 同步按钮：SyncStatus为同步状态（VMMessageToken.Main_ButtonSyncStatus），同步中（2）不可点击
    /// </summary>
    public class SyncButton : Button
    {
        /// <summary>
        /// Defaults to 0 with no callback run, so the button starts enabled and IsEnabled is
        /// touched only when SyncStatus changes.
        /// </summary>
        public static readonly DependencyProperty SyncStatusProperty = DependencyProperty.Register("SyncStatus", typeof(int), typeof(SyncButton),
            new PropertyMetadata(0, (d, e) => ((SyncButton)d).IsEnabled = (int)e.NewValue != 2));

        public int SyncStatus
        {
            get { return (int)GetValue(SyncStatusProperty); }
            set { SetValue(SyncStatusProperty, value); }
        }
    }
}
