/*
 * Sets the look of a DrwTable used for history settlement detail: fixed 23-pixel rows, no grid
 * lines, a dark body colour shared by items and background, and white header text.
 */
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace VTradeBoss.Component
{
    /// <summary>
    /// 历史结算明细里面的表格。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class CmptHisQuery_Table<T> : DrwTable<T>
    {
        public CmptHisQuery_Table(Control control) : base(control)
        {
            ShowWholeFirst = true;
            RowHeight = 23;
            HeaderColor = Color.White;
            CellPadding = new Padding(2, 0, 0, 0);
            HeaderBackColor = VTradeBoss.Theme.CustomColor.CrTableHeader;
            ItemBackColor = Color.FromArgb(0x36, 0x36, 0x36);
            ForeColor = VTradeBoss.Theme.CustomColor.CrTableValue;
            IsDrawHGrid = false;
            IsDrawVGrid = false;
            BackColor = Color.FromArgb(0x36, 0x36, 0x36);
            // Stripes go by row index: even rows such as 0 and 2 take CrTrBackEven, odd rows such
            // as 1 and 3 take CrTrBackOdd.
            CustomItemBackColor = (row, stock) => row % 2 != 0 ? VTradeBoss.Theme.CustomColor.CrTrBackOdd : VTradeBoss.Theme.CustomColor.CrTrBackEven;
        }
    }
}
