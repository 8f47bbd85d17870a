/*
 * Draws a small circled question mark on a host control and shows Message in a tooltip while the
 * mouse is over the rectangle from the last Draw. The constructor subscribes to the host's
 * MouseMove and MouseLeave events, and those handlers test the stored rectangle, so the hover area
 * follows whatever was drawn last. A button is reached either by key, through a per-control
 * dictionary in a weak table, or from a table column header, where DrawTableCustomTitle places the
 * icon just right of the title text. A flag records whether the tip is showing, so Show and Hide
 * run only when the hover state changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// "?" 帮助图标，鼠标停在图标上时显示 Message。可按键登记到宿主控件（TryGetButton 查找），
    /// 也可挂到表格列头上（DrawTableCustomTitle 绘制）。用 Rectangle.Empty 绘制时图标隐藏，不再响应鼠标。
    /// </summary>
    public class DrwHelpButton : AModule
    {
        /// <summary>
        /// The table holds each host control weakly, so its entry lasts only as long as the
        /// control. Each control gets its own key dictionary, and registering a key again replaces
        /// the earlier button.
        /// </summary>
        private static readonly ConditionalWeakTable<System.Windows.Forms.Control, Dictionary<string, DrwHelpButton>> _dicButtons
            = new ConditionalWeakTable<System.Windows.Forms.Control, Dictionary<string, DrwHelpButton>>();

        /// <summary>
        /// Created on the first hover and reused after that.
        /// </summary>
        private ToolTip _toolTip;
        /// <summary>
        /// Whether the tip is currently showing. Each mouse move compares it with the new hover
        /// state.
        /// </summary>
        private bool _isShowTip;

        /// <summary>
        /// 提示文字
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 图标大小
        /// </summary>
        public static Size IconSize { get; } = new Size(14, 14);

        /// <summary>
        /// 标题文字与图标的间距
        /// </summary>
        public static int DockWidth { get; } = 4;

        public DrwHelpButton(System.Windows.Forms.Control control) : base(control)
        {
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
        }

        /// <summary>
        /// 以 key 登记到宿主控件
        /// </summary>
        public void SetToolTip(string key)
        {
            // GetOrCreateValue creates the control's dictionary on first use. The indexer
            // overwrites an existing key instead of throwing.
            _dicButtons.GetOrCreateValue(Control)[key] = this;
        }

        /// <summary>
        /// 挂到表格列头上
        /// </summary>
        public void SetToolTip<T>(DrwTable<T>.ColumnHeader column)
        {
            column.HelpButton = this;
        }

        /// <summary>
        /// 查找宿主控件上以 key 登记的按钮
        /// </summary>
        public static bool TryGetButton(System.Windows.Forms.Control control, string key, out DrwHelpButton button)
        {
            button = null;
            // Returns false when the control has no dictionary yet or the key is absent, and
            // button stays null in both cases.
            return _dicButtons.TryGetValue(control, out var dic) && dic.TryGetValue(key, out button);
        }

        /// <summary>
        /// 绘制列标题，列挂有帮助按钮时图标画在居中的标题文字之后
        /// </summary>
        public static void DrawTableCustomTitle<T>(DrwTable<T> table, int colIndex, Graphics g, RectangleF rect)
        {
            var column = table.Columns[colIndex];
            var format = column.StringFormat ?? table.StringFormat;
            using (var brush = new SolidBrush(table.HeaderColor))
            {
                g.DrawString(column.Text, table.HeaderFont, brush, rect, format);
            }
            if (column.HelpButton != null)
            {
                // The position assumes the text is centered in rect. For example, X 100, width 120
                // and text 40 wide give 100 + 80 + 4 = 184, which is the text's right edge (180)
                // plus DockWidth.
                var size = g.MeasureString(column.Text, table.HeaderFont, (int)rect.Width, format);
                var x = rect.X + (rect.Width + size.Width) / 2 + DockWidth;
                // Centers the 14-pixel icon vertically. A 25-high rect at Y 0 gives 5.5, which the
                // int cast truncates to 5.
                var y = rect.Y + (rect.Height - IconSize.Height) / 2;
                column.HelpButton.Draw(g, new Rectangle((int)x, (int)y, IconSize.Width, IconSize.Height));
            }
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // Stored before the size check, so drawing with an empty rectangle also empties the
            // hover area and Contains fails for every point.
            ClientRectangle = rect;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            // The host's smoothing mode is saved here and restored after drawing, so later drawing
            // on the same Graphics is not antialiased.
            var smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(FontColorCommon.CrTableTitle2))
            using (var brush = new SolidBrush(FontColorCommon.CrTableTitle2))
            using (var font = FontCommon.TextFontSmall)
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // Subtracting 1 keeps the ellipse's right and bottom edges inside rect.
                g.DrawEllipse(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                g.DrawString("?", font, brush, rect, format);
            }
            g.SmoothingMode = smoothingMode;
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            var isIn = ClientRectangle.Contains(e.Location);
            // No change in hover state means nothing to show or hide.
            if (isIn == _isShowTip)
            {
                return;
            }
            _isShowTip = isIn;
            if (isIn)
            {
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                // The tip appears at the icon's left edge, 2 pixels below its bottom, in host
                // control coordinates.
                _toolTip.Show(Message, Control, ClientRectangle.Left, ClientRectangle.Bottom + 2);
            }
            else
            {
                _toolTip?.Hide(Control);
            }
        }

        private void Control_MouseLeave(object sender, System.EventArgs e)
        {
            // Clearing the flag lets the next entry into the icon show the tip again.
            if (_isShowTip)
            {
                _isShowTip = false;
                _toolTip?.Hide(Control);
            }
        }
    }
}
