/*
 * Draws a button onto a host control and takes its mouse input by listening to the host's events.
 * The owner calls Draw with the button's rectangle while painting the host. Draw stores that
 * rectangle as ClientRectangle, and the mouse handlers hit-test against it. Setters that change
 * the look call Invalidate. Draw picks the state's colors, font, icon and callback, then draws one
 * of two things: the callback alone, or the filled background (rounded or square), the border, the
 * icon and the centered text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 绘制按钮：画在宿主控件上，不是子控件。它挂在宿主的鼠标事件上，ClientRectangle 是最近一次
    /// Draw 的区域，点击落在其中时触发 Click。状态有三种：普通、鼠标进入、焦点；焦点优先，某状态的
    /// 颜色或字体未设置时用普通状态的。
    /// </summary>
    public class DrwButton : AModule
    {
        /// <summary>
        /// Set only by the owner through Focused. _mouseEntered is set by the hit tests on host
        /// mouse events.
        /// </summary>
        private bool _focused;
        private bool _mouseEntered;
        private string _text;

        public string Text
        {
            get => _text;
            set
            {
                // Setting the same text does not call Invalidate.
                if (_text != value)
                {
                    _text = value;
                    Invalidate();
                }
            }
        }
        public object Tag { get; set; }
        /// <summary>
        /// 所有者保存的行号
        /// </summary>
        public int id { get; set; }

        public Image Icon { get; set; }
        public Image MouseEnterIcon { get; set; }
        /// <summary>
        /// 图片在按钮中的位置，按图片原尺寸绘制
        /// </summary>
        public ContentAlignment PicAlign { get; set; } = ContentAlignment.MiddleCenter;

        public Font Font { get; set; } = FontCommon.BtnFont;
        public Color ForeColor { get; set; } = FontCommon.BtnColor;
        public Font MouseEnteredFont { get; set; }
        public Color MouseEnteredFrColor { get; set; }
        public Color MouseEnteredBgColor { get; set; }
        public Font FocusedFont { get; set; }
        public Color FocusedFrColor { get; set; }
        public Color FocusedBgColor { get; set; }

        /// <summary>
        /// 圆角背景
        /// </summary>
        public bool IsFillet { get; set; } = true;
        /// <summary>
        /// 圆角半径
        /// </summary>
        public int Radis { get; set; } = 3;
        /// <summary>
        /// 绘制圆角的角
        /// </summary>
        public DrawUtil.RoundPos RoundPos { get; set; } = DrawUtil.RoundPos.TopLeft | DrawUtil.RoundPos.TopRight | DrawUtil.RoundPos.BottomRight | DrawUtil.RoundPos.BottomLeft;
        public bool IsDrawBorder { get; set; }
        public Color BorderColor { get; set; }

        /// <summary>
        /// 设置后代替普通状态的绘制，Color 参数是该状态的背景色。CustomEnterBg、CustomFocusedBg 同理。
        /// </summary>
        public Action<DrwButton, Graphics, Rectangle, Color> CustomBg { get; set; }
        public Action<DrwButton, Graphics, Rectangle, Color> CustomEnterBg { get; set; }
        public Action<DrwButton, Graphics, Rectangle, Color> CustomFocusedBg { get; set; }

        public bool Focused
        {
            get => _focused;
            set
            {
                // Unlike Text and MouseEntered, this setter calls Invalidate even when the value
                // does not change.
                _focused = value;
                Invalidate();
            }
        }

        public bool MouseEntered
        {
            get => _mouseEntered;
            set
            {
                if (_mouseEntered != value)
                {
                    _mouseEntered = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 失效时不响应点击，也不显示鼠标进入状态
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public event EventHandler<EventArgs> Click;
        /// <summary>
        /// 鼠标在按钮上移动，参数是宿主的鼠标参数
        /// </summary>
        public event EventHandler<MouseEventArgs> MouseMove;
        /// <summary>
        /// 鼠标离开按钮
        /// </summary>
        public event EventHandler<MouseEventArgs> MouseLeave;

        public DrwButton(System.Windows.Forms.Control control) : base(control)
        {
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
            control.MouseClick += Control_MouseClick;
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseMove is raised on every move inside the button, not only on entry. A button
            // disabled while hovered leaves the hover state on the next host move and raises
            // MouseLeave then.
            if (IsEnabled && ClientRectangle.Contains(e.Location))
            {
                MouseEntered = true;
                MouseMove?.Invoke(this, e);
            }
            else if (MouseEntered)
            {
                MouseEntered = false;
                MouseLeave?.Invoke(this, e);
            }
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (MouseEntered)
            {
                MouseEntered = false;
                // The host's MouseLeave carries no position, so listeners get arguments with no
                // button pressed and location (-1, -1).
                MouseLeave?.Invoke(this, new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0));
            }
        }

        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            if (IsEnabled && ClientRectangle.Contains(e.Location))
            {
                // Click receives the host's MouseEventArgs, whichever mouse button was clicked.
                OnClick(e);
            }
        }

        /// <summary>
        /// Lets the owner raise Click without a mouse hit test.
        /// </summary>
        public void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            // The hover state is ignored while disabled, as in the hit tests, so a disabled button
            // under the cursor draws as normal.
            var entered = MouseEntered && IsEnabled;
            var back = BackColor;
            var fore = ForeColor;
            var font = Font;
            var icon = Icon;
            var custom = CustomBg;
            if (Focused || entered)
            {
                // Focus wins over hover: a focused button under the cursor uses the focused
                // colors, font and callback.
                back = Focused ? FocusedBgColor : MouseEnteredBgColor;
                fore = Focused ? FocusedFrColor : MouseEnteredFrColor;
                font = (Focused ? FocusedFont : MouseEnteredFont) ?? Font;
                // The hover icon is also used in the focused state.
                icon = MouseEnterIcon ?? Icon;
                custom = Focused ? CustomFocusedBg : CustomEnterBg;
                // An unset state color is Color.Empty, so it falls back to the normal color. The
                // callback does not fall back: a focused button with no CustomFocusedBg draws the
                // standard way even when CustomBg is set.
                back = back.IsEmpty ? BackColor : back;
                fore = fore.IsEmpty ? ForeColor : fore;
            }
            if (custom != null)
            {
                // The callback replaces all drawing: the background, border, icon and text are not
                // drawn.
                custom(this, g, rect, back);
                return;
            }

            // The rounded path covers the full rect, while the square border below is drawn one
            // pixel smaller so its right and bottom edges stay inside.
            var path = IsFillet ? DrawUtil.DrawRoundRect(rect.X, rect.Y, rect.Width, rect.Height, Radis, RoundPos) : null;
            using (var br = new SolidBrush(back))
            {
                if (path != null)
                {
                    // Smoothing is raised only for the fill and then restored. The border path is
                    // drawn with the caller's mode.
                    var smoothing = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.FillPath(br, path);
                    g.SmoothingMode = smoothing;
                }
                else
                {
                    g.FillRectangle(br, rect);
                }
            }
            if (IsDrawBorder)
            {
                using (var pen = new Pen(BorderColor))
                {
                    if (path != null)
                    {
                        g.DrawPath(pen, path);
                    }
                    else
                    {
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    }
                }
            }

            if (icon != null)
            {
                // ContentAlignment 的位值：中列 0x222、右列 0x444、中行 0x70、下行 0x700。
                var align = (int)PicAlign;
                // Example: a 16x16 icon in a 40x24 rect with MiddleCenter (0x20) matches the
                // centre-column and middle-row masks, giving x = X+12 and y = Y+4. BottomRight
                // (0x400) matches the right-column and bottom-row masks instead.
                var x = rect.X + ((align & 0x222) != 0 ? (rect.Width - icon.Width) / 2 : (align & 0x444) != 0 ? rect.Width - icon.Width : 0);
                var y = rect.Y + ((align & 0x70) != 0 ? (rect.Height - icon.Height) / 2 : (align & 0x700) != 0 ? rect.Height - icon.Height : 0);
                g.DrawImage(icon, new Rectangle(x, y, icon.Width, icon.Height));
            }
            if (!string.IsNullOrEmpty(Text))
            {
                using (var br = new SolidBrush(fore))
                {
                    // The text is drawn after the icon, so it lies on top of it.
                    g.DrawString(Text, font, br, rect, StringFormats.MiddleCenter);
                }
            }
        }
    }
}
