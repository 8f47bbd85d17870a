/*
 * Keeps an outer frame separate from the real text box. SetBoundsCore records the requested
 * rectangle in _frame and places the box inside it, and a handler on the parent's Paint event
 * fills and outlines _frame. Focus and visibility changes repaint that area of the parent, and
 * text changes repaint the box itself. After each WM_PAINT the placeholder is drawn over the empty
 * box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 带边框和提示文字的输入框。设置的 Location、Size 是外框：外框的背景和边框画在父控件上，文本框
    /// 本身缩进 PaddingEx 放在外框里（单行文本框的高度由字体决定），读回的 Location、Size 是文本框本身。
    /// 获得焦点时边框用 FocusBorderColor，内容为空时显示 PlaceHolder。
    /// </summary>
    public class DefTextBox : TextBox
    {
        /// <summary>
        /// The members are powers of two, so any set of sides combines with |; the default of all
        /// four sides is 15.
        /// </summary>
        [Flags]
        public enum BorderPos
        {
            Left = 1,
            Right = 2,
            Top = 4,
            Bottom = 8
        }

        /// <summary>
        /// The outer rectangle in parent coordinates. The control's own bounds are this rectangle
        /// shrunk by PaddingEx.
        /// </summary>
        private Rectangle _frame;
        /// <summary>
        /// The parent whose Paint event is hooked, kept so the handler can be removed when the
        /// parent changes.
        /// </summary>
        private System.Windows.Forms.Control _parent;

        /// <summary>
        /// 文字与外框的内边距
        /// </summary>
        public Padding PaddingEx { get; set; }
        /// <summary>
        /// 圆角外框（四边都画）
        /// </summary>
        public bool IsRoundBorder { get; set; }
        /// <summary>
        /// 非圆角时画边框的边
        /// </summary>
        public BorderPos BorderPositon { get; set; } = BorderPos.Left | BorderPos.Right | BorderPos.Top | BorderPos.Bottom;
        public Color BorderColor { get; set; }
        public Color FocusBorderColor { get; set; }
        /// <summary>
        /// 内容为空时显示的灰色提示
        /// </summary>
        public string PlaceHolder { get; set; }

        public DefTextBox()
        {
            // The frame starts from the default bounds until a caller sets a location or size.
            _frame = Bounds;
            // The native border is off because the border is drawn on the parent around _frame.
            BorderStyle = BorderStyle.None;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // 记下外框，文本框放在外框缩进 PaddingEx 处。与当前高度相同的高度不记：布局等调用传回的是
            // 文本框本身的高度，不是外框的。
            if ((specified & BoundsSpecified.X) != 0) _frame.X = x;
            if ((specified & BoundsSpecified.Y) != 0) _frame.Y = y;
            if ((specified & BoundsSpecified.Width) != 0) _frame.Width = width;
            // Example: a frame of 100x30 with PaddingEx 5 on every side places the box at x+5, y+5
            // with size 90x20. A later call that passes the box's own current height is ignored,
            // so the frame keeps its height of 30.
            if ((specified & BoundsSpecified.Height) != 0 && height != Height) _frame.Height = height;
            base.SetBoundsCore(_frame.X + PaddingEx.Left, _frame.Y + PaddingEx.Top, _frame.Width - PaddingEx.Horizontal,
                _frame.Height - PaddingEx.Vertical, specified);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // Unhooks the old parent so it stops drawing a frame for this box.
            if (_parent != null)
            {
                _parent.Paint -= Parent_Paint;
            }
            _parent = Parent;
            if (_parent != null)
            {
                _parent.Paint += Parent_Paint;
            }
            base.OnParentChanged(e);
        }

        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            // A hidden box leaves its frame undrawn. OnVisibleChanged repaints that area of the
            // parent so the frame appears or disappears.
            if (!Visible)
            {
                return;
            }
            var g = e.Graphics;
            using (var back = new SolidBrush(BackColor))
            using (var pen = new Pen(Focused ? FocusBorderColor : BorderColor))
            {
                if (IsRoundBorder)
                {
                    // Width and height are 1 less so the pen's right and bottom edges stay inside
                    // _frame. The corner radius is 3.
                    var path = DrawUtil.DrawRoundRect(_frame.X, _frame.Y, _frame.Width - 1, _frame.Height - 1, 3);
                    var smoothing = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.FillPath(back, path);
                    g.DrawPath(pen, path);
                    // Restores the smoothing mode because the parent's Graphics is still used for
                    // the rest of its painting.
                    g.SmoothingMode = smoothing;
                    return;
                }
                g.FillRectangle(back, _frame);
                // Shrinking by one pixel makes r.Right and r.Bottom the last column and row inside
                // the frame.
                var r = new Rectangle(_frame.X, _frame.Y, _frame.Width - 1, _frame.Height - 1);
                if ((BorderPositon & BorderPos.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                if ((BorderPositon & BorderPos.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                if ((BorderPositon & BorderPos.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                if ((BorderPositon & BorderPos.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // The border color depends on focus but is drawn by the parent, so the parent's frame
            // area is repainted rather than the box.
            _parent?.Invalidate(_frame);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _parent?.Invalidate(_frame);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            _parent?.Invalidate(_frame);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Repaints the box so the placeholder appears or disappears as the text becomes empty
            // or not.
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_PAINT：文本框画完后在上面画提示文字
            if (m.Msg == 0x000F && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(PlaceHolder))
            {
                // The handler gets no PaintEventArgs, so it draws with a new Graphics over the
                // whole client area in gray, left-aligned and vertically centered.
                using (var g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, PlaceHolder, Font, ClientRectangle, SystemColors.GrayText, BackColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
