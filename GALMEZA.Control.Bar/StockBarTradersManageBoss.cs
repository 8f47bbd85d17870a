/*
 * Draws the stock trader-management summary with the same layout as the stock position bar: a
 * heading at y 80 and two rows at y 110 and 135.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class StockBarTradersManageBoss : BaseBar
    {
        public StockBarTradersManageBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("今日交易概况", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(14, 80));
            // The left column is fixed at x 14. The right column boxes are 81 wide, so with width
            // 750 they start at 500 + 50 = 550 and end at 631.
            Displays["交易员数"].Draw(g, new Rectangle(14, 110, 48, 16));
            Displays["日交易笔数"].Draw(g, new Rectangle(rect.Width / 3 + 50, 110, 48, 16));
            Displays["日盈亏(已平仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 110, 81, 16));
            Displays["分配购买力"].Draw(g, new Rectangle(14, 135, 48, 16));
            Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 3 + 50, 135, 48, 16));
            Displays["日盈亏(含持仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 135, 81, 16));
        }
    }
}
