/*
 * A single-date selector drawn on a host control: the date text is centred, with a '<' button to
 * its left and a '>' button to its right. The arrows step the date through PreviousClick and
 * NextClick, or by one day when those are null, and then report the new date through DateClick.
 * Each assignment to DateTxt reruns ValidateButton, which disables any arrow that would step past
 * today or before the minimum date. Clicking the date text itself raises DataTextClick, judged
 * against the text bounds recorded by the last Draw.
 */
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using System;
using System.Drawing;
using Action = System.Action;

namespace VTradeBoss.Component
{
    /// <summary>
    /// 适用于历史查询中的统一单日查询。
    /// </summary>
    public class DrwDate_Simple : GALMEZA.UI.Core.AModule
    {
        /// <summary>
        /// 可以选择的最小日期
        /// </summary>
        private readonly DateTime _minDate;

        /// <summary>
        /// 日期颜色
        /// </summary>
        public Color DateColor;

        /// <summary>
        /// 要显示的日期
        /// </summary>
        private DateTime _dateTxt;

        /// <summary>
        /// 设置日期的格式
        /// </summary>
        public string Format { get; set; } = "yyyy年MM月dd日";

        /// <summary>
        /// 要显示的日期
        /// </summary>
        public DateTime DateTxt
        {
            get => _dateTxt;
            set
            {
                _dateTxt = value;
                ValidateButton();
            }
        }

        /// <summary>
        /// 日期文字的范围
        /// </summary>
        public RectangleF DateRect { get; private set; }

        /// <summary>
        /// 鼠标是否进入过日期文字
        /// </summary>
        public bool MouseEntered { get; private set; }

        /// <summary>
        /// 按钮
        /// </summary>
        private readonly DrwButton _preDate;

        private readonly DrwButton _nextDate;

        /// <summary>
        /// 日期文字点击事件
        /// </summary>
        public Action DataTextClick;

        public Action<DateTime> DateClick;

        /// <summary>
        /// 是否按月切换日期
        /// </summary>
        public bool IsMonthDateType { get; set; }

        /// <summary>
        /// Optional step functions that take the current date and return the new one; when unset,
        /// the step is one day even with IsMonthDateType set.
        /// </summary>
        public Func<DateTime, DateTime> NextClick;
        public Func<DateTime, DateTime> PreviousClick;

        public DrwDate_Simple(System.Windows.Forms.Control control) :base(control)
        {
            //按钮
            _preDate = new DrwButton(control) { Text = "<" };
            _preDate.Click += PreDate_Click;
            _nextDate = new DrwButton(control) { Text = ">" };
            _nextDate.Click += NextDate_Click;
            _preDate.ForeColor = _nextDate.ForeColor = Color.White;
            _preDate.BackColor = _nextDate.BackColor = Color.Transparent;
            _preDate.MouseEnteredBgColor = _nextDate.MouseEnteredBgColor = Color.Transparent;
            _preDate.MouseEnteredFrColor = _nextDate.MouseEnteredFrColor = ColorCommon.CrSelectLeftRight;
            _preDate.Font =
                _nextDate.Font =
                _preDate.FocusedFont =
                _nextDate.FocusedFont =
                _preDate.MouseEnteredFont =
                _nextDate.MouseEnteredFont = VTradeBoss.Theme.CustomFont.TextFontBigBold;
            BackColor = Color.Transparent;
            DateColor = Color.White;
            // Starting on today, ValidateButton already disables next because tomorrow is after
            // today.
            DateTxt = DateTime.Now;
            // Same value as DateTime.MinValue, so the previous button is held back only at the
            // earliest date DateTime can hold.
            _minDate = DateTime.Parse("0001-01-01 00:00:00");
            _nextDate.IsEnabled = false;
            Control.Click += Control_Click;
            Control.MouseMove += Control_MouseMove;

        }
        void Control_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // DateRect comes from the last Draw, so before the first draw it is empty and no
            // position counts as entered.
            MouseEntered = DateRect.Contains(e.Location);
        }

        private void Control_Click(object sender, EventArgs e)
        {
            // Relies on the last mouse move having been over the date text.
            if (MouseEntered && DataTextClick != null)
            {
                DataTextClick();
            }
        }

        private void NextDate_Click(object sender, EventArgs e)
        {
            // The new date goes through the DateTxt setter, so the buttons are rechecked before
            // DateClick receives it.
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
            var h = rect.Height;
            var w = rect.Width;
            var sz = g.MeasureString(DateTxt.ToString(Format), VTradeBoss.Theme.CustomFont.TextFont);
            // The text is centred in the rectangle. For example, a rect at x 0 with a width of 300
            // and a text width of 100 give x = 100, so the previous button spans 60–80 and the next
            // button 214–234.
            float x = rect.X + w / 2 - sz.Width / 2;
            // y is relative to the rect's height and rect.Y is added where it is used, so the text
            // is centred vertically as well.
            float y = h / 2 - sz.Height / 2;
            using (var b = new SolidBrush(BackColor))
            {
                g.FillRectangle(b, rect);
            }
            //绘制日期文字
            DateRect = new RectangleF(x, rect.Y + y, sz.Width, sz.Height);
            using (var b = new SolidBrush(Color.White))
            {
                g.DrawString(DateTxt.ToString(Format), VTradeBoss.Theme.CustomFont.TextFont, b, DateRect);
            }
            //绘制两个按钮
            _preDate.Draw(g, Rectangle.Round(new RectangleF(x - 40, rect.Y + y - 2, 20, sz.Height)));
            _nextDate.Draw(g, Rectangle.Round(new RectangleF(x + sz.Width + 14, rect.Y + y - 2, 20, sz.Height)));
        }

        /// <summary>
        /// 控制按钮失效与生效
        /// </summary>
        public void ValidateButton()
        {
            // IsMonthDateType only changes this one-step-ahead check, and changing it does not
            // rerun the check; that waits for the next DateTxt assignment or a direct call.
            // Example: with day steps, a DateTxt of today disables next, since today plus one day
            // is after today.
            if (IsMonthDateType)
            {
                _nextDate.IsEnabled = DateTxt.AddMonths(1).Date <= DateTime.Now.Date;
                _preDate.IsEnabled = DateTxt.AddMonths(-1).Date >= _minDate.Date;
            }
            else
            {
                _nextDate.IsEnabled = DateTxt.AddDays(1).Date <= DateTime.Now.Date;
                _preDate.IsEnabled = DateTxt.AddDays(-1).Date >= _minDate.Date;
            }
        }
    }
}
