using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Forms
{
    /// <summary>
    /// 窗体样式与圆角区域。user32 只在 Windows 上调用，其他平台（Mono）读样式得 0，写样式不做任何事。
    /// </summary>
    public static class Win32
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern uint GetWindowLongApi(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern uint SetWindowLongApi(IntPtr hWnd, int nIndex, uint dwNewLong);

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// 读取窗体样式，nIndex -16 为 GWL_STYLE
        /// </summary>
        public static uint GetWindowLong(IntPtr hWnd, int nIndex)
        {
            return IsWindows ? GetWindowLongApi(hWnd, nIndex) : 0;
        }

        /// <summary>
        /// 写入窗体样式，返回原来的值
        /// </summary>
        public static uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong)
        {
            return IsWindows ? SetWindowLongApi(hWnd, nIndex, dwNewLong) : 0;
        }

        /// <summary>
        /// 按当前大小把窗体区域设为圆角矩形
        /// </summary>
        /// <param name="form"></param>
        /// <param name="radius">圆角半径</param>
        public static void SetFormRoundRectRgn(Form form, int radius)
        {
            // DrawRoundRect returns null when the form is smaller than two radii; the region is
            // then left as it is.
            var path = DrawUtil.DrawRoundRect(0, 0, form.Width, form.Height, radius);
            if (path != null)
            {
                form.Region = new Region(path);
            }
        }
    }
}
