/*
 * Win32 interop for keeping windows on the desktop. SetWindowLong with GWL_HWNDPARENT changes a
 * window's owner. SetWindowPos takes z-order constants such as HWND_BOTTOM and HWND_NOTOPMOST.
 * GetDesktopPtr finds the desktop window by its class name.
 */
using System;
using System.Runtime.InteropServices;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 窗口置于桌面所用的Win32函数
    /// </summary>
    public static class CWin32
    {
        public static class GWLParameter
        {
            public const int GWL_HWNDPARENT = -8;
        }

        public static class CStatus
        {
            public static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
            public static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        }

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 桌面（Program Manager）窗口句柄
        /// </summary>
        public static IntPtr GetDesktopPtr()
        {
            // FindWindow returns IntPtr.Zero when no window of class Progman exists.
            return FindWindow("Progman", null);
        }
    }
}
