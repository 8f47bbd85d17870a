/*
 * Draws a title strip: a background and border, the title on Kline tabs, and then the chart's
 * CurrentIndexInfo entries as coloured readouts, which it clears once drawn. On a wide strip near
 * the top it also shows a label with the current option and, while open, a drop-down list of the
 * three options in listSelect. Draw computes the label's rectangle, and Chart_MouseClick tests
 * clicks against it to open the list, which the next Draw then paints. Clicking a row stores that
 * row and its text, raises AppEvent.OnFqTypeChangeEvent with the row index, and closes the list.
 */
using GALMEZA.Common;
using GALMEZA.Common.Extends;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static GALMEZA.UI.Core.FontCommon;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal class ModChartTitle : AModule
    {
        private readonly Font font;
        DrwListBox<Select> listBox;
        private readonly CmptMenu cmptCombobox;
        /// <summary>
        /// The row shown with the selection dot. Its starting value of 0 matches the default label,
        /// which is the first option's text.
        /// </summary>
        int ShowSelectRow;
        /// <summary>
        /// True while the list is open. A click on the label opens it, and a click on a row closes
        /// it.
        /// </summary>
        bool isSelectCts;
        Rectangle listBoxRect;
        /// <summary>
        /// Set in Draw, so a click before the first Draw hits an empty rectangle and opens nothing.
        /// </summary>
        Rectangle fqTypeTextRect;
        List<Select> listSelect;
        public string fqTypeText;
        
        public ModChartTitle(CandleSticksChart chart)
        {
            Chart = chart;
            font = TextFont;
            //控制，当点击一个位置时，弹窗出现
            chart.MouseClick += Chart_MouseClick;

            cmptCombobox = new CmptMenu
            {
                Visible = false,
            };

            fqTypeText = "不复权";//默认
            listSelect = new List<Select>()
            {
                new Select(0,"不复权"),
                new Select(1,"前复权"),
                new Select(2,"后复权"),
            };
            listBox = new DrwListBox<Select>(chart)
            {
                ListSelect = listSelect,
                StringLeft = 20,
                RowHeight = 18,
                CellBorderColor = Color.FromArgb(21, 15, 14),
                CellNormalBColor = Color.FromArgb(31, 40, 56),
                Font = FontCommon.TabbarFont2,
                ForeColor = Color.White,
                ModalRectangle = new Rectangle(100, 100, 0, 0),
                MouseEnteredBgColor = Color.FromArgb(51, 57, 64),
                CustomDrawCell = (row, col, rctDrw, isSelected, g, CellType) =>
                {
                    // Only the image column of the chosen row is painted. It gets a filled circle
                    // in a square of row height, centred in the cell and inset by 2 at the top
                    // left and 7 at the bottom right.
                    if (CellType == "IMAGE" && row == ShowSelectRow)
                    {
                        Rectangle rctImg = new Rectangle((int)(rctDrw.Left + (rctDrw.Width - rctDrw.Height) / 2),
                            (int)rctDrw.Top + 2, (int)rctDrw.Height, (int)rctDrw.Height);
                        Pen pen = Pens.Black;
                        Brush brush = new SolidBrush(Color.FromArgb(34, 162, 250));
                        Rectangle rct1 = new Rectangle(rctImg.Left + 2, rctImg.Top + 2, rctImg.Width - 9, rctImg.Height - 9);
                        g.DrawEllipse(pen, rct1);
                        g.FillEllipse(brush, rct1);
                        brush.Dispose();
                    }
                return string.Empty;
                }
            };
            listBox.CellMouseClick +=(s,e)=> 
            {
                // Row clicks count only while the list is open. Choosing a row closes the list,
                // stores the row and its text, and raises the change event with the row index as
                // text, for example "2".
                if(isSelectCts)
                {
                    ShowSelectRow = e.RowIndex;
                    isSelectCts = !isSelectCts;
                    fqTypeText = e.Element.SelectText;
                    AppEvent.OnFqTypeChangeEvent(this, new StringEventArgs(ShowSelectRow.ToString()));
                    listBox.Invalidate();
                }
            };

        }

        private void Chart_MouseClick(object sender, MouseEventArgs e)
        {
            // This handler only opens the list. Clicks anywhere else leave it as it is.
            if (fqTypeTextRect.Contains(e.Location))
                isSelectCts = true;
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            // The label area is 50 wide and starts 130 left of the right edge. The list opens just
            // below the strip at the same left, 70 wide and one RowHeight per option, so 3 × 18 =
            // 54 high.
            fqTypeTextRect = new Rectangle(rect.Right-130, rect.Y, 50, rect.Height);
            listBoxRect = new Rectangle(rect.Right -130 , rect.Y + rect.Height, 70,
                listBox.RowHeight * listSelect.Count);

            using (var bsh = new SolidBrush(Color.FromArgb(51, 57, 64)))
            using(var sh = new SolidBrush(Chart.ForeColor))
            {
                g.FillRectangle(bsh, ClientRectangle);
                // Shrinking by one keeps the border's right and bottom edges inside the strip.
                rect.Width -= 1;
                rect.Height -= 1;
                g.DrawRectangle(Pens.Black, rect);
                if (Chart.CurrentTab.Type == Tab.ChartDataType.Kline)
                    g.DrawString(Title, font, sh, rect, StringFormats.BottomLeft);
            }
            if (Chart.CurrentIndexInfo != null && Chart.CurrentIndexInfo.Count > 0)
            {
                // Readouts start 20 after the measured title, even on non-Kline tabs where the
                // title is not drawn. Each following readout starts 20 after the previous text's
                // width.
                var titleWidth = (int)g.MeasureString(Title, font).Width + 2;
                var left = ClientRectangle.X + titleWidth + 20;
                foreach (var item in Chart.CurrentIndexInfo)
                {
                    using (var sh = new SolidBrush(item.IndexColor))
                    {
                        var indexWidth = (int)g.MeasureString(item.IndexTxt, font).Width + 2;
                        var rct = new Rectangle(left, rect.Y, indexWidth, rect.Height);
                        left = left + indexWidth + 20;
                        g.DrawString(item.IndexTxt, font, sh, rct, StringFormats.BottomLeft);
                    }
                }
                // The list is cleared once drawn, so a readout shows only in frames where it was
                // added again.
                Chart.CurrentIndexInfo.Clear();
            }

            // The label and list appear only on a strip whose Y is under 50 and whose width is
            // over 570.
            if (rect.Y < 50 && rect.Width > 570)
            {
                if (isSelectCts)
                {
                    listBox.Draw(g, listBoxRect);
                }
                using(var sh = new SolidBrush(Chart.ForeColor))
                    //订单复权类型文字
                    g.DrawString(fqTypeText, font, sh, fqTypeTextRect, StringFormats.BottomLeft);
            }

        }
    }
}
