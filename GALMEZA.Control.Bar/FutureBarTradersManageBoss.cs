/*
 * Draws a heading and a two-row, three-column grid of trading figures for the futures trader view.
 * Columns sit at thirds of the width plus a 50-pixel offset, and the rows are at y 110 and 135.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class FutureBarTradersManageBoss : BaseBar
    {
        public FutureBarTradersManageBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("今日交易概况", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(14, 80));
            Displays["交易员数"].Draw(g, new Rectangle(14, 110, 48, 16));
            // Integer division runs first: width 900 gives 300 + 50 = 350 for the middle column
            // and 300 * 2 + 50 = 650 for the right one.
            Displays["日交易笔数"].Draw(g, new Rectangle(rect.Width / 3 + 50, 110, 48, 16));
            Displays["净盈亏(已平仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 110, 81, 16));
            Displays["分配购买力"].Draw(g, new Rectangle(14, 135, 48, 16));
            Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 3 + 50, 135, 48, 16));
            Displays["净盈亏(含持仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 135, 81, 16));
        }
    }
}
