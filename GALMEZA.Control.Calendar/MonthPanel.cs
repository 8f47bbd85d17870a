/*
 * Paints one month tile for a TableLayoutPanel grid: the background and, when selected, a
 * one-pixel border, then the month label above and the month's profit and loss below. Each state
 * setter stores its value and calls Invalidate, so changing Selected, Future or ProfitAndLoss
 * repaints the tile.
 */
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.UI.Core;

namespace GALMEZA.Control.Calendar
{
    /// <summary>
    /// 月份块：MonthSelectionPanel 的一个月份，显示"N月"和该月盈亏。选中时高亮，未来月份变暗且不显示盈亏。
    /// </summary>
    public class MonthPanel : System.Windows.Forms.Control
    {
        private bool _selected;
        private bool _future;
        private decimal _profitAndLoss;

        /// <summary>
        /// Only feeds the label text; its setter does not call Invalidate, so a new value shows at
        /// the next repaint.
        /// </summary>
        public int Month { get; set; }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 是否未来月份
        /// </summary>
        public bool Future
        {
            get { return _future; }
            set
            {
                _future = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 月盈亏：正数红色，负数绿色，零为灰色
        /// </summary>
        public decimal ProfitAndLoss
        {
            get { return _profitAndLoss; }
            set
            {
                _profitAndLoss = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fills its TableLayoutPanel cell, with a 1 px gap to its neighbours.
        /// </summary>
        public MonthPanel()
        {
            // ResizeRedraw is needed because both halves are computed from the client size; double
            // buffering avoids flicker when the selection changes.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Dock = DockStyle.Fill;
            Margin = new Padding(1);
            Cursor = Cursors.Hand;
            Font = new Font("微软雅黑", 12, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var rect = ClientRectangle;
            // The selected fill is the same dark blue CalendarPanel uses for its header;
            // unselected tiles match the panel background.
            using (var back = new SolidBrush(_selected ? Color.FromArgb(36, 56, 83) : Color.FromArgb(31, 40, 56)))
            {
                g.FillRectangle(back, rect);
            }
            if (_selected)
            {
                using (var pen = new Pen(Color.FromArgb(34, 162, 250)))
                {
                    // One is taken off width and height because DrawRectangle covers one pixel
                    // past the given size, which would put the right and bottom edges outside the
                    // client area.
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }

            // The month name sits in the upper half and the value in the lower half.
            var upper = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height / 2);
            // The lower half gets the remainder, so an odd height loses no row: a 41 px tile gives
            // an upper half of 20 px and a lower one of 21 px.
            var lower = new Rectangle(rect.X, rect.Y + rect.Height / 2, rect.Width, rect.Height - rect.Height / 2);
            var monthColor = _future ? Color.FromArgb(102, 102, 102) : Color.FromArgb(241, 241, 241);
            TextRenderer.DrawText(g, Month + "月", Font, upper, monthColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
            if (_future)
            {
                return;
            }
            // Zero is grey, so a month without trades reads as neither gain nor loss; N2 prints
            // -1234.5 as -1,234.50 with the current culture's separators.
            var valueColor = _profitAndLoss > 0 ? FontColorCommon.CrLableTextRise
                : _profitAndLoss < 0 ? FontColorCommon.CrLableTextFall : Color.FromArgb(153, 153, 153);
            TextRenderer.DrawText(g, _profitAndLoss.ToString("N2"), Font, lower, valueColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.Top);
        }
    }
}
