/*
 * A date navigator that draws the date centered, with "<" and ">" buttons on either side. Each
 * button steps the date through PreviousClick or NextClick when set, otherwise by one day, then
 * raises DateClick with the new date. Every DateTxt assignment re-runs ValidateButton. Clicking
 * the control while the pointer is over the last drawn text rectangle raises DataTextClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using VTradeBoss.Theme;

namespace VTradeBoss.Component
{
    public class DrwDate_SimpleMonth : AModule
    {
        public Color DateColor;
        private DateTime _dateTxt;
        private readonly DateTime _minDate;
        public string Format { get; set; } = "yyyy年MM月dd日";
        private readonly DrwButton _preDate, _nextDate;
        public Action DataTextClick;
        public Action<DateTime> DateClick;
        /// <summary>
        /// Maps the current date to the next one; when null, the "&gt;" button adds one day.
        /// </summary>
        public Func<DateTime, DateTime> NextClick;
        public Func<DateTime, DateTime> PreviousClick;

        /// <summary>
        /// Set on every Draw and used for hover hit-testing, so it reflects the last painted
        /// layout.
        /// </summary>
        public RectangleF DateRect { get; private set; }

        public DateTime DateTxt
        {
            get
            {
                return _dateTxt;
            }

            set
            {
                _dateTxt = value;
                ValidateButton();
            }
        }

        public bool MouseEntered { get; private set; }

        /// <summary>
        /// ValidateButton checks this, but setting it does not re-validate; the buttons update only
        /// on the next DateTxt assignment.
        /// </summary>
        public bool IsMonthDateType { get; set; }

        public DrwDate_SimpleMonth(Control control) : base(control)
        {
            this._preDate = new DrwButton(control) { Text = "<" };
            this._preDate.Click += this.PreDate_Click;
            this._nextDate = new DrwButton(control) { Text = ">" };
            this._nextDate.Click += this.NextDate_Click;
            this._preDate.ForeColor = this._nextDate.ForeColor = Color.White;
            this._preDate.BackColor = this._nextDate.BackColor = Color.Transparent;
            this._preDate.MouseEnteredBgColor = this._nextDate.MouseEnteredBgColor = Color.Transparent;
            this._preDate.MouseEnteredFrColor = this._nextDate.MouseEnteredFrColor = ColorCommon.CrSelectLeftRight;
            this._preDate.Font = this._nextDate.Font = this._preDate.FocusedFont =
                this._nextDate.FocusedFont = this._preDate.MouseEnteredFont = this._nextDate.MouseEnteredFont = CustomFont.TextFontBigBold;

            this.BackColor = Color.Transparent;
            this.DateColor = Color.White;
            this.DateTxt = DateTime.Now;
            _minDate = DateTime.Parse("0001-01-01 00:00:00");
            // Assigning DateTxt to now has already disabled ">", since tomorrow is after today.
            _nextDate.IsEnabled = false;
            this.Control.Click += this.Control_Click;
            this.Control.MouseMove += this.Control_MouseMove;
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            MouseEntered = DateRect.Contains(e.Location);
        }

        private void Control_Click(object sender, EventArgs e)
        {
            if (MouseEntered && DataTextClick != null)
            {
                DataTextClick?.Invoke();
            }
        }

        private void NextDate_Click(object sender, EventArgs e)
        {
            // The date is updated first so the DateClick handlers receive the already validated
            // new value.
            DateTxt = NextClick != null ? NextClick(DateTxt) : DateTxt.AddDays(1);
            DateClick?.Invoke(DateTxt);
        }

        private void PreDate_Click(object sender, EventArgs e)
        {
            DateTxt = PreviousClick != null ? PreviousClick(DateTxt) : DateTxt.AddDays(-1);
            DateClick?.Invoke(DateTxt);
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            var height = rect.Height;
            var width = rect.Width;
            var size = g.MeasureString(DateTxt.ToString(Format), CustomFont.TextFont);
            // The horizontal center includes rect.X; the vertical offset is computed from the
            // height alone, and rect.Y is added when DateRect is built.
            var textX = rect.X + width / 2 - size.Width / 2;
            var textY = height / 2 - size.Height / 2;
            using (var b = new SolidBrush(BackColor))
                g.FillRectangle(b, rect);
            DateRect = new RectangleF(textX, rect.Y + textY, size.Width, size.Height);
            using (var brush = new SolidBrush(Color.White))
            {
                g.DrawString(DateTxt.ToString(Format), CustomFont.TextFont, brush, DateRect);
            }

            // Each button is 20 px wide and 2 px above the text; "<" starts 40 px left of the
            // text, and ">" starts 14 px after its end.
            this._preDate.Draw(g, Rectangle.Round(new RectangleF(textX - 40, rect.Y + textY - 2, 20, size.Height)));
            this._nextDate.Draw(g, Rectangle.Round(new RectangleF(textX + size.Width + 14, rect.Y + textY - 2, 20, size.Height)));
        }

        public void ValidateButton()
        {
            if(!IsMonthDateType)
            {
                // Example in day mode: with yesterday's date, ">" is enabled; with today's date,
                // stepping would pass today, so it is disabled. Month mode applies the same test
                // with one-month steps.
                _nextDate.IsEnabled = DateTxt.AddDays(1).Date <= DateTime.Now.Date;
                _preDate.IsEnabled = DateTxt.AddDays(-1).Date >= _minDate.Date; 
            } else
            {
                _nextDate.IsEnabled = DateTxt.AddMonths(1).Date <= DateTime.Now.Date;
                _preDate.IsEnabled = DateTxt.AddMonths(-1).Date >= _minDate.Date;
            }
        }
    }
}
