/*
 * Adds one Label extension that turns a label into a hover-highlighted switch arrow by setting its
 * colors and wiring two mouse handlers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Common
{
    /// <summary>
    /// Label 扩展方法
    /// </summary>
    public static class LabelExtension
    {
        /// <summary>
        /// 左右切换标签（"&lt;" 和 "&gt;"）的样式：白色文字、手形光标，鼠标进入时变为
        /// ColorCommon.CrSelectLeftRight，离开时恢复白色，与 DrwDate_Simple 的左右按钮一致。
        /// </summary>
        public static void SetLableSelectedLeftRightStyle(this Label label)
        {
            label.ForeColor = Color.White;
            label.Cursor = Cursors.Hand;
            // Handlers are added on every call and never removed.
            label.MouseEnter += (sender, e) => label.ForeColor = ColorCommon.CrSelectLeftRight;
            label.MouseLeave += (sender, e) => label.ForeColor = Color.White;
        }
    }
}
