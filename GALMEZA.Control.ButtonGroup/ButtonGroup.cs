/*
 * Draws a row of DrwButton items inside one module and styles one of them as selected. SetSource
 * stores the list, hooks each button's Click to Item_Click and selects the first one. SetFocusBtn
 * and SetItemClick go through the same Item_Click, which resets every button to the normal style,
 * styles the chosen one, reports its Tag through Click_Btn and requests a repaint. Draw places the
 * current list left to right.
 */
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.ButtonGroup
{
    /// <summary>
    /// 按钮组
    /// </summary>
    public class ButtonGroup : AModule
    {
        public Font FontNormal = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);
        public Font FontSelect = new Font("微软雅黑", 12, FontStyle.Bold, GraphicsUnit.Pixel);
        public Color ColorNormalFr = Color.FromArgb(153, 153, 153);
        public Color ColorMouseEnterFr;
        public Color ColorSelectFr = Color.FromArgb(34, 162, 250);
        public Color ColorNormalBak, ColorSelectBak;
        /// <summary>
        /// A width of 1 is a marker: Draw then sizes each button from its measured text instead of
        /// using this fixed size.
        /// </summary>
        public Size SizeBtn = new Size(1, 1);
        public int Distance = 15;
        List<DrwButton> _lstBtn;

        public Action<string> Click_Btn;

        public ButtonGroup(System.Windows.Forms.Control control) : base(control)
        {
            ColorMouseEnterFr = Color.FromArgb(50, 222, 250);
            ColorNormalBak = ColorSelectBak = Color.Transparent;
            this.BackColor = Color.Transparent;
            _lstBtn = new List<DrwButton>();
        }

        public void SetSource(List<DrwButton> lstBtn)
        {
            // The list reference itself is kept, so later changes to it show up in Draw; an empty
            // list makes the initial selection below throw.
            _lstBtn = lstBtn;
            foreach (DrwButton btn in lstBtn)
            {
                btn.Focused = false;
                btn.Click += new EventHandler<EventArgs>(Item_Click);
            }
            //initialize
            Item_Click(_lstBtn[0], null);
        }

        void Item_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            //clear item color
            foreach (DrwButton tmpBtn in _lstBtn)
            {
                tmpBtn.Font = FontNormal;
                tmpBtn.MouseEnteredFont = FontSelect;
                tmpBtn.BackColor = tmpBtn.MouseEnteredBgColor = ColorNormalBak;
                tmpBtn.ForeColor = ColorNormalFr;
                // Unselected buttons switch to bold and the selected colour only while hovered;
                // the chosen button keeps those styles in both states.
                tmpBtn.MouseEnteredFrColor = ColorSelectFr;
                tmpBtn.IsFillet = false;
            }
            //set item color
            btn.Font = btn.MouseEnteredFont = FontSelect;
            btn.BackColor = btn.MouseEnteredBgColor = ColorSelectBak;
            btn.ForeColor = btn.MouseEnteredFrColor = ColorSelectFr;
            if (Click_Btn != null)
                Click_Btn(btn.Tag.ToString());
            this.Invalidate();
        }

        /// <summary>
        /// 代码交互，设置按钮焦点
        /// </summary>
        /// <param name="btn"></param>
        public void SetFocusBtn(DrwButton btn)
        {
            Item_Click(btn, null);
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            #region 模块背景色
            if (this.BackColor != Color.Transparent)
            {
                using (SolidBrush sb = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(sb, rect);
                }
            }
            #endregion
            
            int left = rect.Left;
            foreach(DrwButton btn in _lstBtn)
            {
                if (SizeBtn.Width == 1)
                {
                    // Measuring with the bold font lets a button fit when selected. Example: text
                    // measuring 40.4 by 16.6 rounds to 40 by 17, is drawn in 41 by 18, and the
                    // next button starts 40 + 15 = 55 pixels further right.
                    Size size = Size.Round(g.MeasureString(btn.Text, FontSelect));
                    btn.Draw(g, new Rectangle(left, rect.Y, size.Width + 1, size.Height + 1));
                    left += size.Width + Distance;
                }
                else
                {
                    btn.Draw(g, new Rectangle(new Point(left, rect.Y), SizeBtn));
                    left += SizeBtn.Width + Distance;
                }
            }
        }
        /// <summary>
        /// 父控件调用，设置按钮组的显示
        /// </summary>
        /// <param name="idx"></param>
        public void SetItemClick(int idx)
        {
            // idx must lie within the list set by SetSource.
            Item_Click(_lstBtn[idx], null);
        }
    }
}
