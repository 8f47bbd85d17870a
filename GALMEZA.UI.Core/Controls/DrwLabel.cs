/*
 * Draws a text label on a host control and turns the host's mouse events into a hover color and a
 * Click event. The constructor's handlers test each event point against the rectangle stored by
 * the last Draw, so hit testing follows the latest layout. SetMouseEntered repaints only when the
 * hover state flips, and Draw then picks EnterColor or ForeColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 绘制标签：可点击的文本，画在宿主控件上。只画文字不画背景，鼠标进入时文字用 EnterColor。
    /// ClientRectangle 是最近一次 Draw 的区域，点击落在其中时触发 Click。
    /// </summary>
    public class DrwLabel : AModule
    {
        private bool _mouseEntered;

        public string Text { get; set; }
        public Font Font { get; set; } = FontCommon.TextFont;
        public Color ForeColor { get; set; } = FontCommon.TextColor;
        /// <summary>
        /// 鼠标进入时的文字颜色
        /// </summary>
        public Color EnterColor { get; set; } = FontCommon.TextColor;
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleLeft;

        public event EventHandler<EventArgs> Click;

        public DrwLabel(System.Windows.Forms.Control control) : base(control)
        {
            control.MouseMove += (sender, e) => SetMouseEntered(ClientRectangle.Contains(e.Location));
            control.MouseLeave += (sender, e) => SetMouseEntered(false);
            control.MouseClick += (sender, e) =>
            {
                if (ClientRectangle.Contains(e.Location))
                {
                    // The sender is the label, and the host's MouseEventArgs is passed on as the
                    // event data.
                    Click?.Invoke(this, e);
                }
            };
        }

        private void SetMouseEntered(bool entered)
        {
            if (_mouseEntered != entered)
            {
                _mouseEntered = entered;
                Invalidate();
            }
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            // ContentAlignment 的位值：中列 0x222、右列 0x444、中行 0x70、下行 0x700。
            var align = (int)TextAlign;
            using (var sf = new StringFormat())
            using (var br = new SolidBrush(_mouseEntered ? EnterColor : ForeColor))
            {
                // For example, MiddleCenter (0x20) matches both 0x222 and 0x70 and gives
                // Center/Center. TopLeft (0x1) matches no mask and falls through to Near/Near.
                sf.Alignment = (align & 0x222) != 0 ? StringAlignment.Center : (align & 0x444) != 0 ? StringAlignment.Far : StringAlignment.Near;
                sf.LineAlignment = (align & 0x70) != 0 ? StringAlignment.Center : (align & 0x700) != 0 ? StringAlignment.Far : StringAlignment.Near;
                g.DrawString(Text, Font, br, rect, sf);
            }
        }
    }
}
