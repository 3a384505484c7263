/*
 * Shows a tray icon for a WPF window while the element itself takes no part in layout. The Icon
 * dependency property loads the tray image from an application resource stream. Tray clicks are
 * re-raised with this element as sender. The icon enters the tray once the element is loaded and
 * is disposed when the dispatcher starts shutting down.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 托盘图标：包装WinForms的NotifyIcon，点击和双击以WPF的鼠标事件转给窗口
    /// </summary>
    public class NotificationAreaIcon : FrameworkElement
    {
        private readonly System.Windows.Forms.NotifyIcon notifyIcon = new System.Windows.Forms.NotifyIcon();

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(NotificationAreaIcon),
            new PropertyMetadata(null, (d, e) => ((NotificationAreaIcon)d).IconChanged(e.NewValue as ImageSource)));

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Text
        {
            get { return notifyIcon.Text; }
            set { notifyIcon.Text = value; }
        }

        public event MouseButtonEventHandler MouseClick;
        public event MouseButtonEventHandler MouseDoubleClick;

        public NotificationAreaIcon()
        {
            // Collapsed so the host element takes no room in the window's layout; only the tray
            // icon is visible.
            Visibility = Visibility.Collapsed;
            notifyIcon.MouseClick += (s, e) => MouseClick?.Invoke(this, ToMouseButtonEventArgs(e));
            notifyIcon.MouseDoubleClick += (s, e) => MouseDoubleClick?.Invoke(this, ToMouseButtonEventArgs(e));
            Loaded += (s, e) => notifyIcon.Visible = true;
            // Disposing at shutdown takes the icon out of the tray together with the application.
            Dispatcher.ShutdownStarted += (s, e) => notifyIcon.Dispose();
        }

        private void IconChanged(ImageSource source)
        {
            // A null source keeps the current tray image, and without a running Application no
            // resource stream is looked up.
            if (source == null || Application.Current == null)
            {
                return;
            }
            // The source's string form is treated as a resource URI; the tray image changes only
            // when a stream comes back.
            var info = Application.GetResourceStream(new Uri(source.ToString(), UriKind.RelativeOrAbsolute));
            if (info != null)
            {
                notifyIcon.Icon = new System.Drawing.Icon(info.Stream);
            }
        }

        private static MouseButtonEventArgs ToMouseButtonEventArgs(System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button is kept; left, middle and any other button are all reported as
            // Left.
            var button = e.Button == System.Windows.Forms.MouseButtons.Right ? MouseButton.Right : MouseButton.Left;
            return new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, button);
        }
    }
}
