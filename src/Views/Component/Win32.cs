/*
 * Wraps two User32 calls for window placement. ClientToScreen takes a POINT by reference and
 * overwrites its client-area X and Y with screen coordinates in place. MoveWindow sets a window's
 * position and size by handle. POINT holds the two ints the native calls read and write.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace ALMEVIA.PC.Views.Component
{
    /// <summary>
    /// Win32函数调用
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// 把一个点的客户区坐标转换为屏幕坐标
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="lpPoint">一个包含待转换的客户坐标结构</param>
        [DllImport("User32.dll")]
        internal static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        /// <summary>
        /// 移动窗口
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        public struct POINT
        {
            /// <summary>
            /// X坐标
            /// </summary>
            public int X;
            /// <summary>
            /// Y坐标
            /// </summary>
            public int Y;

            /// <summary>
            /// 构造点
            /// </summary>
            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }

            /// <summary>
            /// Rounds WPF's double coordinates to the nearest int, with halves going to the even
            /// neighbour, so (10.5, 11.5) becomes (10, 12).
            /// </summary>
            public POINT(Point pt)
                : this(Convert.ToInt32(pt.X), Convert.ToInt32(pt.Y))
            {

            }
        }
    }
}
