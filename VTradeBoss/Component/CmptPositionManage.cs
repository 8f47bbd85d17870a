/*
 * Shows trading positions in a custom-drawn table. The constructor builds a table of
 * PositionManage rows with alternating row colors and eight 58-pixel columns after a narrow first
 * one. It attaches a help button to the cost-price header and shows the scrollbar only while the
 * mouse is over the host control. SetTableTitle relabels the code and name headers for the current
 * MarketType. Draw fixes the component's bounds and paints the table, and the remaining methods
 * pass row resets, repaints and row counts straight to the table.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Service;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using VTradeBoss.Theme;

namespace VTradeBoss.Component
{
    public class CmptPositionManage : CmptManage
    {
        public DrwTable<PositionManage> magTable { get; set; }

        public CmptPositionManage(Control control)
            : base(control)
        {
            // The CustomItemBackColor delegate picks each row's background by parity: row 0 gets
            // CrTrBackEven, row 1 gets CrTrBackOdd, and so on.
            magTable = new DrwTable<PositionManage>(control)
            {
                SecondTableDic = new ConcurrentDictionary<int, int>(),
                ShowWholeFirst = true,
                RowHeight = 23,
                HeaderColor = CustomColor.CrSummaryValue,
                HeaderFont = CustomFont.HeaderFont,
                CellPadding = new Padding(2, 0, 0, 0),
                HeaderBackColor = CustomColor.CrTableHeader,
                ItemBackColor = Color.FromArgb(29, 29, 29),
                IsDrawHGrid = false,
                IsDrawVGrid = false,
                ForeColor = CustomColor.CrTableValue,
                Font = CustomFont.TextFont,
                CustomItemBackColor = (row, stock) => (row % 2 != 0 ?  CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven)
            };

            // The leading column has an empty key and header, is 15 pixels wide and is drawn by
            // the table's custom drawing path.
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("", "", 15, 15) { IsDrawCustom = true });
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("Symbol", "股票代码", 58, 58) { IsDrawCustom = true });
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("StockName", "股票名称", 58, 58) { IsDrawCustom = true });
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("AvgPrice", "平均进价", 58, 58){ });
            // The cost-price column is kept in a variable so the help button below can attach its
            // tooltip to this column.
            var col4 = new DrwTable<PositionManage>.ColumnHeader("CostPrice", "持仓成本", 58, 58) { IsDrawCustom = true };
            magTable.Columns.Add(col4);
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("Amount", "持仓股数", 58, 58));
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("Fee", "总费用", 58, 58) { IsDrawCustom = true });
            magTable.Columns.Add(new DrwTable<PositionManage>.ColumnHeader("Balance", "浮动盈亏", 58, 58) { IsDrawCustom = true });

            // This must run after the columns are added, because it indexes Columns[1] and
            // Columns[2].
            SetTableTitle();

            helpCostPrice = new DrwHelpButton(control) { Message = $"在计入买入费用后，这只标的的最终价格。" };

            //以tip为母元素创建关联到控件，
            //当鼠标hover该控件是显示tip
            helpCostPrice.SetToolTip(col4);

            magTable.CustomTitle = magTable_CustomTitle;
            // Detaches the table's own click handler from the control, so clicks on the control no
            // longer reach Control_MouseClick.
            magTable.Control.MouseClick -= magTable.Control_MouseClick;
            magTable.SetScrollBar(true);
            Control.MouseLeave += Control_MouseLeave;
            Control.MouseEnter += Control_MouseEnter;
        }

        private DrwHelpButton helpCostPrice;

        private void magTable_CustomTitle(int colIndex, RectangleF rect, Graphics g)
        {
            DrwHelpButton.DrawTableCustomTitle(magTable, colIndex, g, rect);
        }

        public void SetTableTitle()
        {
            // Any market other than HK and Futures keeps the headers set in the constructor, and
            // HK writes the same text again.
            switch (MarketType)
            {
                case MarketType.HK:
                    magTable.Columns[1].Text = "股票代码";
                    magTable.Columns[2].Text = "股票名称";
                    break;
                case MarketType.Futures:
                    magTable.Columns[1].Text = "合约";
                    magTable.Columns[2].Text = "名称";
                    // Futures also forces the name column visible.
                    magTable.Columns[2].IsVisiable = true;

                    break;
            }
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            // The flag is set before showTableScrollBar, which applies the current flag to the
            // scrollbar.
            magTable.ShowScrollBar = true;
            magTable.showTableScrollBar();
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            magTable.ShowScrollBar = false;
            magTable.showTableScrollBar();
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // The client rectangle takes rect's position and width but keeps its previous height,
            // while the table is drawn into the full rect.
            var tempRect = rect;
            tempRect.Height = ClientRectangle.Height;
            this.ClientRectangle = tempRect;
            magTable.Draw(g, new Rectangle(rect.X, rect.Y, rect.Width, rect.Height));
        }

        public void ResetItem(int idx)
        {
            magTable.ResetItem(idx);
        }

        public void ResetAll()
        {
            // Only requests a repaint of the table and leaves its data unchanged.
            magTable.Invalidate();
        }

        public int GetTableRowCount()
        {
            // Counts the rows with LINQ Count over the table's current DataSource.
            return magTable.DataSource.Count();
        }
    }
}
