/*
 * Draws a numeric spinner: a rounded text box showing Txt followed by TxtUnit, with two
 * half-height arrow buttons stacked at its right edge. Each button click parses Txt and moves it
 * by _step. The result is clamped to MinValue..MaxValue, or wrapped to the other end when IsRound
 * is set, and LowMinValue or OverMaxValue is raised when a bound is crossed. The new text is
 * stored first, and only then is the signed step passed to ValueChanged, so the receiver can put
 * the text back with SetTxt.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;

namespace GALMEZA.Control.DateTimePicker
{
    internal class SpinBoxEx : AModule
    {
        /// <summary>
        /// Must hold an integer string before the first click, since both click handlers parse it.
        /// </summary>
        public string Txt;
        public string TxtUnit;
        public int MaxValue;
        public int MinValue;
        private readonly int _step;
        public bool IsRound;

        private readonly DrwButton _btnUp;
        private readonly DrwButton _btnDown;
        private readonly DrwLabel _lbTxt;

        public delegate void EventMaxValue();

        public event EventMaxValue OverMaxValue;

        public delegate void EventMinValue();

        public event EventMinValue LowMinValue;

        /// <summary>
        /// Receives the signed step, not the new value, and is called even when the value was
        /// clamped. For example, the down button at MaxValue without IsRound leaves the text
        /// unchanged yet still passes +1.
        /// </summary>
        public Action<int> ValueChanged;

        /// <summary>
        /// Arrow images are used only when both are given.
        /// </summary>
        public SpinBoxEx(System.Windows.Forms.Control control, Image upArrow = null, Image downArrow = null) : base(control)
        {
            MaxValue = 1000;
            MinValue = 1;
            _step = 1;
            IsRound = false;
            _btnUp = new DrwButton(control);
            _btnDown = new DrwButton(control);
            _btnUp.IsFillet = _btnDown.IsFillet = true;
            _btnUp.MouseEnteredFont = _btnDown.MouseEnteredFont = _btnDown.Font = _btnUp.Font =
                new Font("微软雅黑", 10, FontStyle.Regular, GraphicsUnit.Pixel);
            _btnUp.Click += _btnUp_Click;
            _btnDown.Click += _btnDown_Click;

            //上下按钮
            if (upArrow != null && downArrow != null)
            {
                _btnUp.Icon = upArrow;
                _btnDown.Icon = downArrow;
                _btnUp.PicAlign = _btnDown.PicAlign = ContentAlignment.MiddleCenter;
            }
            else
            {
                _btnUp.Text = "▴";
                _btnDown.Text = "▾";
            }

            //文本
            _lbTxt = new DrwLabel(control);
            SetTxtStyle(new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel), Color.White, Color.White,
                ContentAlignment.MiddleLeft);
        }


        /// <summary>
        /// The upper button subtracts _step and reports -_step. With IsRound, MinValue 1 and
        /// MaxValue 12, stepping below 1 shows 12.
        /// </summary>
        private void _btnUp_Click(object sender, EventArgs e)
        {
            int n = int.Parse(Txt) - _step;
            if (n < MinValue)
            {
                n = IsRound ? MaxValue : MinValue;
                LowMinValue?.Invoke();
            }

            SetTxt(n.ToString());
            ValueChanged?.Invoke(-_step);
        }

        /// <summary>
        /// The lower button adds _step and reports +_step. With IsRound, stepping past 12 shows 1.
        /// </summary>
        private void _btnDown_Click(object sender, EventArgs e)
        {
            int n = int.Parse(Txt) + _step;
            if (n > MaxValue)
            {
                n = IsRound ? MinValue : MaxValue;
                OverMaxValue?.Invoke();
            }

            SetTxt(n.ToString());
            ValueChanged?.Invoke(_step);
        }

        /// <summary>
        /// Updates the stored value and the label only. It does not call ValueChanged, so callers
        /// can resync the display without feedback.
        /// </summary>
        public void SetTxt(string txt)
        {
            Txt = txt;
            _lbTxt.Text = txt + TxtUnit;
        }

        public void SetBtnColor(Color back, Color fr, Color enterBack, Color enterFr)
        {
            _btnUp.BackColor = _btnDown.BackColor = back;
            _btnUp.ForeColor = _btnDown.ForeColor = fr;
            _btnUp.MouseEnteredBgColor = _btnDown.MouseEnteredBgColor = enterBack;
            _btnUp.MouseEnteredFrColor = _btnDown.MouseEnteredFrColor = enterFr;
        }

        public void SetTxtStyle(Font ft, Color fr, Color back, ContentAlignment txtAlign)
        {
            _lbTxt.Font = ft;
            _lbTxt.ForeColor = _lbTxt.EnterColor = fr;
            _lbTxt.BackColor = back;
            _lbTxt.TextAlign = txtAlign;
        }

        /// <summary>
        /// The label takes the width minus the 18 px button column. For example, a 60x20 box gives
        /// a 38 px label and two 18x10 buttons starting at rect.Right - 19.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            int xWidth = 18;
            int yHeight = rect.Height / 2;
            using (var backBrush = new SolidBrush(_lbTxt.BackColor))
            using (var path = DrawUtil.DrawRoundRect(rect.X, rect.Y, rect.Width, rect.Height, 2))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillPath(backBrush, path);
            }

            _lbTxt.Draw(g, new Rectangle(rect.Left + 3, rect.Y, rect.Width - 4 - xWidth, rect.Height));
            _btnUp.Draw(g, new Rectangle(rect.Right - xWidth - 1, rect.Y, xWidth, yHeight));
            _btnDown.Draw(g, new Rectangle(rect.Right - xWidth - 1, rect.Y + yHeight, xWidth, yHeight));
        }
    }
}
