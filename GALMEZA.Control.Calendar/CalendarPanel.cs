using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Control.DateTimePicker;
using GALMEZA.UI.Core;

namespace GALMEZA.Control.Calendar
{
    /// <summary>
    /// 日历面板：顶部标题栏由宿主通过 CustomDraw 绘制，中间是所显示月份的日盈亏格子，底部是
    /// MonthSelectionPanel（所选年份 12 个月的盈亏，点击月份即换月）。格子与 DateTimePanel 相同，
    /// 由 MonthDate 生成（最多 42 格，第一格为 FirstDay）。点击某天引发 DateChanged，所显示的月份
    /// 变化时引发 MonthChanged。
    /// </summary>
    public class CalendarPanel : System.Windows.Forms.Control
    {
        public delegate void OnMonthChanged(int year, int month);

        public delegate void OnDateChanged(DateTime date);

        public event OnMonthChanged MonthChanged;
        public event OnDateChanged DateChanged;

        /// <summary>
        /// 绘制标题栏，区域为面板顶部高 HeaderHeight 的一条
        /// </summary>
        public event Action<Graphics, RectangleF> CustomDraw;

        private const int HeaderHeight = 28;
        private const int WeekHeight = 24;
        private const int RowCount = 6;
        private const int ColCount = 7;
        private static readonly string[] WeekNames = { "日", "一", "二", "三", "四", "五", "六" };

        private readonly MonthDate _monthDate;
        private DateTime _dateTime;
        private List<decimal> _profitAndLossList = new List<decimal>();
        private readonly Font _font;

        /// <summary>
        /// 选中的日期，它所在的月份就是显示的月份
        /// </summary>
        public DateTime DateTime => _dateTime;

        /// <summary>
        /// 第一格的日期（MonthDate 的第一个按钮）
        /// </summary>
        public DateTime FirstDay
        {
            get
            {
                var btn = _monthDate.GetMonthBtn()[0];
                return new DateTime(btn.Year, btn.Month, int.Parse(btn.Text));
            }
        }

        /// <summary>
        /// 每格的盈亏，第 i 个值属于 FirstDay 之后第 i 天
        /// </summary>
        public List<decimal> ProfitAndLossList
        {
            get { return _profitAndLossList; }
            set
            {
                _profitAndLossList = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 所显示月份各天的盈亏之和（不含前后月份的格子）
        /// </summary>
        public decimal ProfitAndLossTotal
        {
            get
            {
                var lstBtn = _monthDate.GetMonthBtn();
                decimal total = 0;
                for (int i = 0; i < lstBtn.Count && i < _profitAndLossList.Count; i++)
                {
                    if (lstBtn[i].BtnType == MonthDayBtn.DayType.CMonth)
                    {
                        total += _profitAndLossList[i];
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// 年份与月份选择（月盈亏）
        /// </summary>
        public MonthSelectionPanel MonthSelectionPanel { get; }

        public CalendarPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.FromArgb(31, 40, 56);
            _font = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);

            _dateTime = DateTime.Today;
            // A click on a day button goes through Day_Click; only a true result lets MonthDate
            // move its selection to that day.
            _monthDate = new MonthDate(this) { ValuesChanged = Day_Click };
            _monthDate.SetBtnColor(Color.FromArgb(102, 102, 102), Color.FromArgb(241, 241, 241),
                Color.FromArgb(36, 56, 83), Color.White);
            _monthDate.SetValue(_dateTime);

            MonthSelectionPanel = new MonthSelectionPanel { Height = 230 };
            MonthSelectionPanel.SelectedMonth = _dateTime.Month;
            MonthSelectionPanel.MonthChanged += MonthSelectionPanel_MonthChanged;
            Controls.Add(MonthSelectionPanel);
        }

        /// <summary>
        /// The month panel keeps its own width, for which its year arrows were placed, and sits
        /// centred at the bottom; the day grid takes the height above it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (MonthSelectionPanel != null)
            {
                MonthSelectionPanel.Location = new Point((Width - MonthSelectionPanel.Width) / 2,
                    Height - MonthSelectionPanel.Height);
            }
        }

        /// <summary>
        /// 未来的日期不能选。选中后先换到该日的月份，再引发 DateChanged。
        /// </summary>
        private bool Day_Click(DateTime date)
        {
            if (date > DateTime.Today)
            {
                return false;
            }
            ShowDate(date);
            DateChanged?.Invoke(date);
            return true;
        }

        private void MonthSelectionPanel_MonthChanged(int year, int month)
        {
            // ShowDate sets SelectedMonth itself, which comes back here for the month already shown.
            if (year != _dateTime.Year || month != _dateTime.Month)
            {
                ShowDate(new DateTime(year, month, 1));
            }
        }

        /// <summary>
        /// Selects date and shows its month. On a month change the old month's values are dropped,
        /// the month panel follows, and MonthChanged is raised after FirstDay already belongs to
        /// the new month.
        /// </summary>
        private void ShowDate(DateTime date)
        {
            var monthChanged = date.Year != _dateTime.Year || date.Month != _dateTime.Month;
            _dateTime = date;
            _monthDate.SetValue(date);
            if (monthChanged)
            {
                _profitAndLossList = new List<decimal>();
                MonthSelectionPanel.SelectedYear = date.Year;
                MonthSelectionPanel.SelectedMonth = date.Month;
                MonthChanged?.Invoke(date.Year, date.Month);
            }
            Invalidate();
        }

        private Rectangle GetCellRect(int index)
        {
            var gridTop = HeaderHeight + WeekHeight;
            var cellWidth = Width / ColCount;
            var cellHeight = (MonthSelectionPanel.Top - 4 - gridTop) / RowCount;
            return new Rectangle(index % ColCount * cellWidth, gridTop + index / ColCount * cellHeight, cellWidth,
                cellHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            using (var headerBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
            {
                g.FillRectangle(headerBrush, 0, 0, Width, HeaderHeight);
            }
            CustomDraw?.Invoke(g, new RectangleF(0, 0, Width, HeaderHeight));

            var cellWidth = Width / ColCount;
            for (int i = 0; i < ColCount; i++)
            {
                TextRenderer.DrawText(g, WeekNames[i], _font, new Rectangle(i * cellWidth, HeaderHeight, cellWidth, WeekHeight),
                    Color.FromArgb(153, 153, 153), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

            // Each day button covers its whole cell, so the cell is the click area; the day's
            // value is written in the lower half. Days without a value (0) show none.
            var lstBtn = _monthDate.GetMonthBtn();
            using (var pen = new Pen(Color.FromArgb(50, 60, 78)))
            {
                for (int i = 0; i < lstBtn.Count; i++)
                {
                    var rect = GetCellRect(i);
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    lstBtn[i].Draw(g, rect);
                    if (i >= _profitAndLossList.Count || _profitAndLossList[i] == 0)
                    {
                        continue;
                    }
                    var value = _profitAndLossList[i];
                    TextRenderer.DrawText(g, value.ToString("N2"), _font,
                        new Rectangle(rect.X, rect.Y + rect.Height / 2, rect.Width, rect.Height / 2 - 4),
                        value > 0 ? FontColorCommon.CrLableTextRise : FontColorCommon.CrLableTextFall,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
                }
            }
        }
    }
}
