/*
 * After TimerSet it checks every 300 ms. A normal window touching or above the top edge slides up
 * to leave a 4-unit strip, and slides back to Top 0 while the mouse is over it.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// 窗体贴在屏幕上边缘时，鼠标离开后缩进边缘，鼠标移回时再显示
    /// </summary>
    public class HideWindow
    {
        private const double VisibleEdge = 4;
        private readonly Window _window;
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };

        public HideWindow(Window window)
        {
            _window = window;
            _timer.Tick += (s, e) => Check();
        }

        public void TimerSet()
        {
            _timer.Start();
        }

        private void Check()
        {
            // A maximized or minimized window, or one dragged below the top edge, is left alone.
            if (_window.WindowState != WindowState.Normal || _window.Top > 0) return;
            var mouse = System.Windows.Forms.Control.MousePosition;
            bool isMouseOver = mouse.X >= _window.Left && mouse.X <= _window.Left + _window.Width
                && mouse.Y <= Math.Max(_window.Top + _window.Height, VisibleEdge);
            // With Height 600 the hidden Top is -596, and the mouse then counts as over only at Y
            // 4 or above, within the window's width.
            _window.Top = isMouseOver ? 0 : VisibleEdge - _window.Height;
        }
    }
}
