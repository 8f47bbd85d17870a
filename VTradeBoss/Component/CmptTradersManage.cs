/*
 * Shows a table of TradersManage rows on a Windows Forms control. The constructor sets the table's
 * style, adds eight custom-drawn columns and a scroll bar, and hooks mouse enter and leave so the
 * scroll bar appears and hides. Draw hands the component's rectangle to the table. The height and
 * row-count helpers both count the table's data source, so a caller can size the area to fit the
 * current rows.
 */
using System;
using GALMEZA.Service.VTrade.BossModel;
using VTradeBoss.Theme;
using GALMEZA.UI.Core.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Linq;

namespace VTradeBoss.Component
{
    class CmptTradersManage : CmptManage
    {
        public DrwTable<TradersManage> magTable { get; set; }

        /// <summary>
        /// The same control goes to the base class and to the table, so both work on one control.
        /// </summary>
        public CmptTradersManage(Control control)
            : base(control)
        {
            // Row backgrounds alternate by index: row 0 and row 2 get CrTrBackEven, row 1 and row
            // 3 get CrTrBackOdd. The second lambda argument is not used.
            this.magTable = new DrwTable<TradersManage>(control)
            {
                SecondTableDic = new ConcurrentDictionary<int, int>(),
                ShowWholeFirst = true,                
                RowHeight=23,
                HeaderColor=Color.White,
                HeaderFont=CustomFont.HeaderFont,
                HeaderBackColor=CustomColor.CrTableHeader,
                ItemBackColor=Color.Black,
                IsDrawHGrid = false,
                IsDrawVGrid = false,
                ForeColor=CustomColor.CrTableValue,
                Font=CustomFont.TextFont,
                CustomItemBackColor=(row,stock)=>(row%2!=0?CustomColor.CrTrBackOdd:CustomColor.CrTrBackEven)                               
            };

            // Column widths add up to 468: 15 + 105 + six columns of 58.
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("0", "",15, 15) { IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("AccountNName", "交易账号", 105, 105) { IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("NetPl", "总盈亏", 58, 58) { IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("TotalFee", "总费用", 58, 58) { IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("TradeCount", "交易笔数", 58, 58) { IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("TotalVolume", "交易总量", 58, 58){IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("MarkerValue", "市值", 58, 58){IsDrawCustom = true });
            this.magTable.Columns.Add(new DrwTable<TradersManage>.ColumnHeader("positionProfit", "浮动盈亏", 58, 58) { IsDrawCustom = true });
            // Detaches the table's own click handler from the control, so clicks on the control no
            // longer reach it.
            this.magTable.Control.MouseClick -= this.magTable.Control_MouseClick;
            this.magTable.SetScrollBar(true);
            // Together with the two handlers below, the scroll bar shows only while the pointer is
            // over the control.
            this.Control.MouseLeave += Control_MouseLeave;
            this.Control.MouseEnter += Control_MouseEnter;
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            // Enter and leave run the same two steps with opposite values. The flag is set before
            // showTableScrollBar is called.
            this.magTable.ShowScrollBar = true;
            this.magTable.showTableScrollBar();
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            this.magTable.ShowScrollBar = false;
            this.magTable.showTableScrollBar();
        }

        #region override

        public override void Draw(Graphics g, Rectangle rect)
        {
            // The new rectangle copies every bound of rect, so the table fills the component's
            // whole area.
            magTable.Draw(g, new Rectangle(rect.X, rect.Y, rect.Width, rect.Height));
        }

        #endregion

        #region public 
        public void ResetItem(int idx)
        {
            // Passes the index straight to the table. ResetAll, by contrast, invalidates the whole
            // table.
            magTable.ResetItem(idx);
        }
        public void ResetAll()
        {
            this.magTable.Invalidate();
        }
        //计算table高度
        public int GetTableHeight()
        {
            // Header and data rows share RowHeight. With 23 and 4 rows this gives 23 + 4 × 23 =
            // 115; an empty source gives just the header, 23.
            int height = this.magTable.RowHeight;    //表头行
            // Enumerable.Count walks the source unless it is a collection. A source that yields
            // items lazily is enumerated again on each call.
            return height += this.magTable.DataSource.Count() * height;           
        }
        public int GetTableRowCount()
        {
            // This counts only data rows. GetTableHeight adds one extra row for the header.
            return this.magTable.DataSource.Count();
        }
        #endregion

    }
}
