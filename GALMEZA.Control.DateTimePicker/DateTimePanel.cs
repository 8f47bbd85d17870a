/*
 * Draws a date picker panel by hand onto a host control: a dark top bar with month and year
 * spinners, a weekday strip from Sunday to Saturday, and a grid of up to 42 day cells that
 * MonthDate builds. A click on a day cell goes from MonthDate.Btn_Click to SetValues. SetValues
 * accepts the date only if it is not after today, syncs both spinners and raises
 * SelectValueChanged, after which MonthDate rebuilds its cells and invalidates the host. Spinner
 * clicks call SetMonthDate or SetYearDate with a signed step, which moves _currDate, pulls a date
 * past today back to today and rebuilds the grid. _currDate is the one selection that the
 * spinners, the grid and the color setters all read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.UI.Core;

namespace GALMEZA.Control.DateTimePicker
{
    public class DateTimePanel : AModule
    {
        /// <summary>
        /// The selected date. Every path that changes it goes through ValidatedDate first, so after
        /// construction it never lies after today.
        /// </summary>
        private DateTime _currDate;
        private readonly MonthDate _monthDate;
        private readonly SpinBoxEx _spinBoxMonth;
        private readonly SpinBoxEx _spinBoxYear;

        public Color ColorMainBack;
        public Color ColorTopBack;
        public Color ColorWeekBack;
        public Color ColorWeekFr;
        public Font FontWeekTxt;

        private Color _colorNCurMonFr;
        private Color _colorCurMonFr;
        private Color _colorSelectBack;
        private Color _colorSelectFr;
        private Color _colorSpinTxtBack;
        private Color _colorSpinTxtFr;
        private Font _fontTxt;
        private ContentAlignment _txtAlign;
        private Color _colorSpinBtnFr;
        private Color _colorSpinBtnEnterFr;
        private Color _colorSpinBtnBack;
        private Color _colorSpinBtnBackEnter;
        private readonly Font _textFont;

        /// <summary>
        /// Cell rectangles in the same order as MonthDate.GetMonthBtn(), so index i is the area
        /// where button i was last drawn. Each Draw clears and refills the list.
        /// </summary>
        public List<Rectangle> LstRectangles { get; } = new List<Rectangle>();

        private const int RowCount = 6;
        private const int ColCount = 7;

        /// <summary>
        /// Height of the top bar that holds the spinners. The weekday strip starts 2 px above its
        /// bottom edge, and the day grid sits below both.
        /// </summary>
        private const int ControlHeight = 45;
        /// <summary>
        /// 星期文字的高度
        /// </summary>
        private const int WeekTxtHeight = 20;

        public bool Visible { get; set; }

        #region Props

        /// <summary>
        /// Each of these four color setters sends all four day-cell colors to MonthDate and
        /// rebuilds the grid through ResetSelectColor, so one change restyles every cell.
        /// </summary>
        public Color ColorNCurMonFr
        {
            get => _colorNCurMonFr;
            set
            {
                _colorNCurMonFr = value;
                ResetSelectColor();
            }
        }

        public Color ColorCurMonFr
        {
            get => _colorCurMonFr;
            set
            {
                _colorCurMonFr = value;
                ResetSelectColor();
            }
        }

        public Color ColorSelectBack
        {
            get => _colorSelectBack;
            set
            {
                _colorSelectBack = value;
                ResetSelectColor();
            }
        }

        public Color ColorSelectFr
        {
            get => _colorSelectFr;
            set
            {
                _colorSelectFr = value;
                ResetSelectColor();
            }
        }


        /// <summary>
        /// The text setters restyle the labels of both spinners at once through ResetTxt.
        /// </summary>
        public Color ColorSpinTxtBack
        {
            get => _colorSpinTxtBack;
            set
            {
                _colorSpinTxtBack = value;
                ResetTxt();
            }
        }

        public Color ColorSpinTxtFr
        {
            get => _colorSpinTxtFr;
            set
            {
                _colorSpinTxtFr = value;
                ResetTxt();
            }
        }

        public Font FontTxt
        {
            get => _fontTxt;
            set
            {
                _fontTxt = value;
                ResetTxt();
            }
        }


        public ContentAlignment TxtAlign
        {
            get => _txtAlign;
            set
            {
                _txtAlign = value;
                ResetTxt();
            }
        }

        /// <summary>
        /// The constructor never calls ResetSpinColor, so these button colors reach the spinners
        /// only once one of these setters runs.
        /// </summary>
        public Color ColorSpinBtnFr
        {
            get => _colorSpinBtnFr;
            set
            {
                _colorSpinBtnFr = value;
                ResetSpinColor();
            }
        }

        public Color ColorSpinBtnEnterFr
        {
            get => _colorSpinBtnEnterFr;
            set
            {
                _colorSpinBtnEnterFr = value;
                ResetSpinColor();
            }
        }

        public Color ColorSpinBtnBack
        {
            get => _colorSpinBtnBack;
            set
            {
                _colorSpinBtnBack = value;
                ResetSpinColor();
            }
        }

        public Color ColorSpinBtnBackEnter
        {
            get => _colorSpinBtnBackEnter;
            set
            {
                _colorSpinBtnBackEnter = value;
                ResetSpinColor();
            }
        }

        /// <summary>
        /// SetValues raises this after a day click is accepted. SetSimpleValues does not raise it.
        /// </summary>
        public Action<DateTime> SelectValueChanged { get; set; }

        #endregion


        public DateTimePanel(System.Windows.Forms.Control control) : base(control)
        {
            Visible = true;

            _textFont = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);

            ColorTopBack = Color.FromArgb(31, 40, 56);
            ColorMainBack = Color.White;
            ColorWeekBack = Color.FromArgb(226, 224, 198);
            ColorWeekFr = Color.White;
            FontWeekTxt = _textFont;
            // These setters run before _monthDate exists, so ResetSelectColor skips them here. The
            // explicit call at the end of the constructor applies the colors.
            ColorNCurMonFr = Color.FromArgb(186, 186, 186);
            ColorCurMonFr = Color.FromArgb(51, 51, 51);
            ColorSelectBack = Color.Red;
            ColorSelectFr = Color.White;
            _fontTxt = _textFont;

            _currDate = DateTime.Now;
            _monthDate = new MonthDate(control);

            // The month spinner wraps between its default MinValue of 1 and 12, so it never
            // clamps. SetMonthDate moves the year instead.
            _spinBoxMonth = new SpinBoxEx(control)
            {
                IsRound = true,
                TxtUnit = "月",
                MaxValue = 12,
                ValueChanged = SetMonthDate
            };
            _spinBoxMonth.SetTxt(_currDate.Month.ToString());

            // The year spinner clamps between 1 and the current year. ValidatedDate also rejects
            // years below its MinValue.
            _spinBoxYear = new SpinBoxEx(control)
            {
                MinValue = 1,
                MaxValue = DateTime.Now.Year,
                ValueChanged = SetYearDate
            };
            _spinBoxYear.SetTxt(_currDate.Year.ToString());

            // Day clicks are routed here. MonthDate rebuilds its cells only when SetValues returns
            // true.
            _monthDate.ValuesChanged = SetValues;

            // Applies the cell colors that the earlier setters could not apply, and builds the
            // first grid around today.
            ResetSelectColor();
            _monthDate.SetValue(_currDate);
        }

        /// <summary>
        /// Paints back to front: rounded body, top bar, weekday strip, weekday labels, day cells,
        /// then the two spinners on top of the bar.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            var graphicsPath = DrawUtil.DrawRoundRect(rect.X, rect.Y, rect.Width, rect.Height, 2);
            // The top path extends 1 px beyond the body on the left, right and top, and is
            // ControlHeight tall.
            var topGraphicsPath = DrawUtil.DrawRoundRect(rect.X - 1, rect.Y - 1, rect.Width + 2, ControlHeight, 2);
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (var mainBrush = new SolidBrush(ColorMainBack))
            {
                g.FillPath(mainBrush, graphicsPath);
            }

            using (var topBrush = new SolidBrush(ColorTopBack))
            {
                g.FillPath(topBrush, topGraphicsPath);
            }

            using (var weekBackBrush = new SolidBrush(ColorWeekBack))
            {
                // The strip begins 2 px inside the top bar and runs from rect.Y + 43 to rect.Y +
                // 63.
                g.FillRectangle(weekBackBrush,
                    new RectangleF(rect.X, rect.Y + ControlHeight - 2, rect.Width, WeekTxtHeight));
            }

            // Each column is one seventh of the width, rounded down. For example, a 210 px panel
            // gives 30 px columns, and any leftover pixels stay at the right edge.
            int xPerWidth = rect.Width / ColCount;
            int spinBoxWidth = 60;
            int tmp_x = rect.X;
            using (SolidBrush drawBrush = new SolidBrush(ColorWeekFr))
            {
                // All seven labels are centred using the size of "日" measured in _textFont, even
                // though they are drawn in FontWeekTxt. The two differ only after FontWeekTxt is
                // changed.
                var measureString = g.MeasureString("日", _textFont);
                // Puts the label centre 10 px below the top bar, near the middle of the strip.
                var tmp_top = rect.Top + (ControlHeight) + 10 - measureString.Height / 2;
                g.DrawString("日", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("一", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("二", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("三", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("四", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("五", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
                tmp_x += xPerWidth;
                g.DrawString("六", FontWeekTxt, drawBrush,
                    new PointF(tmp_x + xPerWidth / 2 - measureString.Width / 2f, tmp_top));
            }

            // The grid starts 4 px under the strip, and the remaining height is split into six
            // equal row steps.
            int points_y = rect.Top + ControlHeight + WeekTxtHeight + 4;
            int yStepWidth = (rect.Bottom - points_y) / RowCount;
            int monthBtnCount = 0;
            bool allDrawn = false;
            LstRectangles.Clear();
            for (int rowIndex = 1; rowIndex <= RowCount; rowIndex++)
            {
                if (allDrawn)
                    break;
                for (int colIndex = 1; colIndex <= ColCount; colIndex++)
                {
                    // Cells are taken in list order, left to right and row by row. MonthDate adds
                    // as many leading cells as the weekday of the 1st, so each date lands in its
                    // own weekday column.
                    var tmpBtn = _monthDate.GetMonthBtn()[monthBtnCount];

                    // Each cell is a fixed 17x17 square 10 px from the left of its column,
                    // whatever the panel size. For example, column 3 with 30 px columns starts at
                    // rect.X + 70.
                    Rectangle r = new Rectangle(rect.X + xPerWidth * (colIndex - 1) + 10, points_y, 17, 17);
                    tmpBtn.Draw(g, r);
                    LstRectangles.Add(r);
                    monthBtnCount++;
                    // Stops as soon as the buttons run out, so a list shorter than 42 leaves the
                    // rest of the grid empty. allDrawn then ends the row loop as well.
                    if (monthBtnCount >= _monthDate.GetMonthBtn().Count)
                    {
                        allDrawn = true;
                        break;
                    }
                }

                points_y += yStepWidth;
            }


            // Both spinners are 60 px wide, 20 px tall and 10 px from the top, with a 12 px gap
            // centred on the middle.
            _spinBoxMonth.Draw(g, new Rectangle(rect.X + (rect.Width / 2) - spinBoxWidth - 6, rect.Y + 10, spinBoxWidth,
                WeekTxtHeight));
            _spinBoxYear.Draw(g,
                new Rectangle(rect.X + rect.Width / 2 + 6, rect.Y + 10, spinBoxWidth, WeekTxtHeight));
        }

        /// <summary>
        /// 设置月份
        /// </summary>
        public void SetMonthDate(int step)
        {
            // Remembers the year so that a month step across a year boundary can be mirrored on
            // the year spinner.
            int oldYear = _currDate.Year;
            var dt = NotAfterToday(_currDate.AddMonths(step));
            // The spinner has already changed its own text before calling here, so a rejected step
            // must put the month text back.
            if (!ValidatedDate(dt))
            {
                _spinBoxMonth.SetTxt(_currDate.Month.ToString());
                return;
            }

            _currDate = dt;
            _monthDate.SetValue(_currDate);

            // The month spinner wraps by itself, but the year spinner's text must be nudged.
            // Stepping +1 from December lands in January of the next year, so the text goes up by
            // one. Stepping -1 from January lands in December, so it goes down by one.
            if (oldYear != _currDate.Year)
            {
                switch (_currDate.Month)
                {
                    case 1:
                        _spinBoxYear.SetTxt((int.Parse(_spinBoxYear.Txt) + 1).ToString());
                        break;
                    case 12:
                        _spinBoxYear.SetTxt((int.Parse(_spinBoxYear.Txt) - 1).ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// A spinner step that lands after today in today's month becomes today, so the spinners
        /// can reach this month.
        /// </summary>
        private static DateTime NotAfterToday(DateTime dt)
        {
            // If today is the 10th and the 20th of last month steps one month forward, the result
            // is today instead of the 20th, which ValidatedDate would reject.
            return dt.Year == DateTime.Now.Year && dt.Month == DateTime.Now.Month && dt.Date > DateTime.Now.Date ? DateTime.Now.Date : dt;
        }

        /// <summary>
        /// Year steps leave the month spinner alone. The month stays the same, though AddYears
        /// turns 29 February into 28 February in a non-leap year.
        /// </summary>
        private void SetYearDate(int step)
        {
            var dt = NotAfterToday(_currDate.AddYears(step));
            // As with months, the spinner already shows the new year. For example, clicking past
            // MaxValue still passes +1, the date lands in the future, and this restores the text.
            if (!ValidatedDate(dt))
            {
                _spinBoxYear.SetTxt(_currDate.Year.ToString());
                return;
            }
            _currDate = dt;
            _monthDate.SetValue(_currDate);
        }

        /// <summary>
        /// MonthDate calls this when a day cell is clicked. It syncs the spinners and raises
        /// SelectValueChanged, but leaves rebuilding the grid to the caller, which rebuilds only on
        /// true.
        /// </summary>
        public bool SetValues(DateTime dt)
        {
            if (ValidatedDate(dt))
            {
                _currDate = dt;
                _spinBoxMonth.SetTxt(dt.Month.ToString());
                _spinBoxYear.SetTxt(dt.Year.ToString());
                SelectValueChanged?.Invoke(dt);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the date without raising SelectValueChanged and rebuilds the grid itself through
        /// ResetSelectColor. For a date after today or before the year MinValue it returns false
        /// and changes nothing.
        /// </summary>
        public bool SetSimpleValues(DateTime dt)
        {
            if (ValidatedDate(dt))
            {
                _currDate = dt;
                _spinBoxMonth.SetTxt(dt.Month.ToString());
                _spinBoxYear.SetTxt(dt.Year.ToString());
                ResetSelectColor();
                return true;
            }

            return false;
        }

        private bool ValidatedDate(DateTime dt)
        {
            // Compares against the last second of today, so any date up to and including today
            // passes and any later day fails.
            if (DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd 23:59:59")) < dt.Date || _spinBoxYear.MinValue > dt.Year)
                return false;
            return true;
        }

        /// <summary>
        /// Does nothing until both spinners exist.
        /// </summary>
        private void ResetSpinColor()
        {
            if (_spinBoxMonth != null && _spinBoxYear != null)
            {
                _spinBoxMonth.SetBtnColor(_colorSpinBtnBack, _colorSpinBtnFr, _colorSpinBtnBackEnter,
                    _colorSpinBtnEnterFr);
                _spinBoxYear.SetBtnColor(_colorSpinBtnBack, _colorSpinBtnFr, _colorSpinBtnBackEnter,
                    _colorSpinBtnEnterFr);
            }
        }

        private void ResetTxt()
        {
            if (_spinBoxMonth != null && _spinBoxYear != null)
            {
                _spinBoxMonth.SetTxtStyle(_fontTxt, _colorSpinTxtFr, _colorSpinTxtBack, _txtAlign);
                _spinBoxYear.SetTxtStyle(_fontTxt, _colorSpinTxtFr, _colorSpinTxtBack, _txtAlign);
            }
        }

        /// <summary>
        /// The null check skips calls from setters that run in the constructor before _monthDate is
        /// created. SetBtnColor only stores the colors, so SetValue rebuilds the cells to apply
        /// them.
        /// </summary>
        private void ResetSelectColor()
        {
            if (_monthDate != null)
            {
                _monthDate.SetBtnColor(_colorNCurMonFr, _colorCurMonFr, _colorSelectBack, _colorSelectFr);
                _monthDate.SetValue(_currDate);
            }
        }
    }

    /// <summary>
    /// Builds the day cells for one month: leading cells from the previous month, every day of the
    /// month, then trailing cells from the next month, up to 42 in all. It then marks the selected
    /// day.
    /// </summary>
    internal class MonthDate
    {
        /// <summary>
        /// The selected day, month and year, set by SetValue and used to find the cell to
        /// highlight.
        /// </summary>
        private int _day;
        private int _month;
        private int _year;
        /// <summary>
        /// Six rows of seven cells.
        /// </summary>
        private const int TotalDay = 42;

        private Color _colorNCurMonFr;
        private Color _colorCurMonFr;
        private Color _colorSelectBack;
        private Color _colorSelectFr;

        /// <summary>
        /// Asked before a clicked date is applied. Only a true answer rebuilds the cells.
        /// </summary>
        public Func<DateTime, bool> ValuesChanged;

        /// <summary>
        /// 如果要指定部分日期不能选就设置false
        /// </summary>
        private readonly bool _showFutureDate;

        private readonly System.Windows.Forms.Control _control;
        private List<MonthDayBtn> _lstBtn;


        public MonthDate(System.Windows.Forms.Control control)
        {
            _control = control;
            _colorNCurMonFr = Color.Gray;
            _colorCurMonFr = Color.Black;
            _colorSelectBack = Color.Red;
            _colorSelectFr = Color.White;
            // _showFutureDate is true here and in the other constructor, so SetValue adds every
            // day of the month and always reaches the trailing loop.
            _showFutureDate = true;
        }

        /// <summary>
        /// This constructor leaves the selection colors unset until SetBtnColor is called.
        /// </summary>
        public MonthDate(System.Windows.Forms.Control control, Color colorNCurMonFr, Color colorCurMonFr)
        {
            _control = control;
            _colorNCurMonFr = colorNCurMonFr;
            _colorCurMonFr = colorCurMonFr;
            _showFutureDate = true;
        }

        public void SetValue(DateTime dt)
        {
            _day = dt.Day;
            _month = dt.Month;
            _year = dt.Year;

            // Weekday of the 1st, from 0 for Sunday to 6 for Saturday. This is also the number of
            // leading cells needed.
            var dayType = (int) dt.AddDays(1 - dt.Day).DayOfWeek;
            // Last day of the month: the 1st, plus one month, minus one day.
            var monthLastDay = dt.AddDays(1 - dt.Day).Date.AddMonths(1).AddDays(-1);
            // Last day of the previous month: the 1st minus one day. AddMonths(0) changes nothing.
            var showLastMonth_last_day = dt.AddDays(1 - dt.Day).Date.AddMonths(0).AddDays(-1);
            // Old buttons are detached from Btn_Click before the list is dropped, so they no
            // longer route clicks here.
            if (_lstBtn != null)
            {
                foreach (var btn in _lstBtn)
                {
                    btn.Click -= Btn_Click;
                }

                _lstBtn.Clear();
            }

            _lstBtn = new List<MonthDayBtn>();


            // Counts down so the leading cells run in date order and end on the previous month's
            // last day. For example, a month starting on Wednesday gets the previous month's last
            // three days.
            for (int i = dayType - 1; i >= 0; i--)
            {
                var btn = new MonthDayBtn(_control)
                {
                    BtnType = MonthDayBtn.DayType.LMonth,
                    Month = (_month != 1 ? _month - 1 : 12),
                    Year = _month != 1 ? _year : _year - 1,
                    Text = showLastMonth_last_day.AddDays(0 - i).Day.ToString()
                };
                
                SetCommonBtn(btn);
                _lstBtn.Add(btn);
            }

            // A month that starts on Sunday gets a full row of seven previous-month days instead
            // of none, so its 1st falls in the second row.
            if (_lstBtn.Count <= 0)
            {
                for (int i = 6; i >= 0; i--)
                {
                    var btn = new MonthDayBtn(_control)
                    {
                        BtnType = MonthDayBtn.DayType.LMonth,
                        Month = (_month != 1 ? _month - 1 : 12),
                        Year = _month != 1 ? _year : _year - 1,
                        Text = showLastMonth_last_day.AddDays(0 - i).Day.ToString()
                    };
                    SetCommonBtn(btn);
                    _lstBtn.Add(btn);
                }
            }


            bool shouldBreak = false;
            // Adds day 1 through the month's last day. The future-day check stops the loop only
            // when _showFutureDate is false.
            for (int i = 1; i <= monthLastDay.Day; i++)
            {
                if (!ValidateDay(_year, _month, i) && !_showFutureDate)
                {
                    shouldBreak = true;
                    break;
                }

                var btn = new MonthDayBtn(_control)
                {
                    Text = i.ToString(),
                    BtnType = MonthDayBtn.DayType.CMonth,
                    Month = _month,
                    Year = _year
                };
                SetCommonBtn(btn);
                _lstBtn.Add(btn);
            }

            var last = _lstBtn.Last();
            var lastDate = DateTime.Parse(last.Year + "-" + last.Month + "-" + last.Text + " 00:00:00");
            if (DateTime.Now.Date == lastDate.Date)
            {
                shouldBreak = true;
            }

            if (!shouldBreak || _showFutureDate)
            {
                // i is the number of slots still empty. For example, a 30-day month starting on
                // Wednesday has 3 + 30 = 33 cells, leaving 9 for days 1 to 9 of the next month.
                for (int i = TotalDay - _lstBtn.Count, j = 1; j <= i; j++)
                {
                    // ValidateDay gets the shown month's year and month with day j. In today's
                    // month the trailing cells therefore stop once j passes today's day of the
                    // month, while in earlier months every slot is filled.
                    if (!ValidateDay(_year, _month, j))
                    {
                        break;
                    }

                    var btn = new MonthDayBtn(_control)
                    {
                        Text = j.ToString(), BtnType = MonthDayBtn.DayType.NMonth,
                        Month = (_month != 12 ? _month + 1 : 1),
                        Year = _month != 12 ? _year : _year + 1
                    };
                    SetCommonBtn(btn);
                    _lstBtn.Add(btn);
                }
            }


            // Leading and trailing cells carry another month, so the match is the shown month's
            // own cell for _day.
            var currentBtn = _lstBtn.Find(a => a.Text == _day.ToString() && a.Month == _month && a.Year == _year);
            SetSelectedBtn(currentBtn);
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            MonthDayBtn btn = sender as MonthDayBtn;
            var year = btn.Year;
            var month = btn.Month;
            var day = btn.Text;

            // Rebuilds the date from the cell's Year, Month and Text, which is why every button
            // stores its own month and year.
            DateTime dateTime = DateTime.Parse(year + "-" + month + "-" + day + " 00:00:00");
            bool? result = ValuesChanged?.Invoke(dateTime);
            // On acceptance the grid is rebuilt around the clicked date, so a click on a previous-
            // or next-month cell moves the view to that month. The host is then repainted.
            if (result.Value)
            {
                SetValue(dateTime);
                _control.Invalidate();
            }
        }


        /// <summary>
        /// Every cell gets a transparent background and the shared Click handler. The next SetValue
        /// detaches the handler again.
        /// </summary>
        private void SetCommonBtn(MonthDayBtn btn)
        {
            btn.IsFillet = false;
            btn.BackColor = btn.MouseEnteredBgColor = Color.Transparent;
            btn.Click += Btn_Click;
        }

        /// <summary>
        /// Resets every cell to transparent with the shown-month or other-month text color, then
        /// paints the chosen cell with the selection colors. Hover colors are set to the same
        /// values, so the highlight does not change under the mouse.
        /// </summary>
        private void SetSelectedBtn(MonthDayBtn btn)
        {
            foreach (MonthDayBtn tmp in _lstBtn)
            {
                tmp.BackColor = tmp.MouseEnteredBgColor = Color.Transparent;
                if (tmp.BtnType == MonthDayBtn.DayType.CMonth)
                {
                    tmp.ForeColor = tmp.MouseEnteredFrColor = _colorCurMonFr;
                }
                else
                {
                    tmp.ForeColor = tmp.MouseEnteredFrColor = _colorNCurMonFr;
                }
            }

            btn.BackColor = btn.MouseEnteredBgColor = _colorSelectBack;
            btn.ForeColor = btn.MouseEnteredFrColor = _colorSelectFr;
        }

        /// <summary>
        /// Compares the day at midnight with today at midnight through formatted strings. Returns
        /// true for today and any earlier day, and false for any later day.
        /// </summary>
        private bool ValidateDay(int year, int month, int day)
        {
            var dt = year + "-" + month.ToString("#00") + "-" + day.ToString("#00") + " 00:00:00";
            var now = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            if (DateTime.Compare(DateTime.Parse(dt), DateTime.Parse(now)) > 0)
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Returns the live list, which every SetValue replaces. A list fetched before a rebuild no
        /// longer holds the shown cells.
        /// </summary>
        public List<MonthDayBtn> GetMonthBtn()
        {
            return (_lstBtn);
        }

        /// <summary>
        /// Only stores the colors. They take effect on the next SetValue, which
        /// DateTimePanel.ResetSelectColor calls straight after this.
        /// </summary>
        public void SetBtnColor(Color colorNCurMonFr, Color colorCurMonFr, Color colorSelectBack, Color colorSelectFr)
        {
            _colorNCurMonFr = colorNCurMonFr;
            _colorCurMonFr = colorCurMonFr;
            _colorSelectBack = colorSelectBack;
            _colorSelectFr = colorSelectFr;
        }
    }
}
