/*
 * When the Class_ClassEditShow string message arrives through the MVVM Light messenger, it gives
 * Win32 keyboard focus to the native window hosting Popup_ClassSave's content, so input-method
 * text reaches the popup. The registration is removed when the control unloads.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.Utils;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    ///ClassControl.xaml 的交互逻辑
    /// </summary>
    public partial class ClassControl
    {
        [System.Runtime.InteropServices.DllImport("User32.dll")]

        public static extern IntPtr SetFocus(IntPtr hWnd);
        public ClassControl()
        {
            InitializeComponent();
            // The message payload is ignored; only the token triggers the focus call.
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassEditShow, s => ShowPopup_ClassSave());

            this.Unloaded += (s, e) =>
            {
                Messenger.Default.Unregister(this);
            };
        }
        /// <summary>
        /// 获取弹出窗口句柄
        /// </summary>
        private IntPtr GetHwnd(System.Windows.Controls.Primitives.Popup popup)
        {
            var presentationSource = PresentationSource.FromVisual(popup.Child);

            // The popup must be open so its child has a presentation source; otherwise the cast
            // yields null and reading Handle fails.
            System.Windows.Interop.HwndSource hs = (System.Windows.Interop.HwndSource)presentationSource;

            return hs.Handle;
        }
        /// <summary>
        /// 输入法需要输入时显示
        /// </summary>
        private void ShowPopup_ClassSave()
        {
            IntPtr hwnd = this.GetHwnd(Popup_ClassSave);
            SetFocus(hwnd);
        }

    }
}
