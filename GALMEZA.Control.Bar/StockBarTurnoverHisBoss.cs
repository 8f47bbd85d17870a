/*
 * Draws a stock turnover summary. A heading sits at y 112, trade count, volume, daily profit and
 * total fees run across the row at y 140, and three averages sit at y 172.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class StockBarTurnoverHisBoss : BaseBar
    {
        public StockBarTurnoverHisBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("交易总览", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(18, 112));
            Displays["日交易笔数"].Draw(g, new Rectangle(18, 140, 56, 18));
            // Columns start a quarter of the width apart plus 18: width 1000 gives 268, 518 and
            // 768. The bottom row leaves the fourth column empty.
            Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 140, 56, 18));
            Displays["日盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 140, 56, 18));
            Displays["总费用"].Draw(g, new Rectangle(rect.Width / 4 * 3 + 18, 140, 56, 18));
            Displays["平均交易笔数"].Draw(g, new Rectangle(18, 172, 84, 18));
            Displays["平均交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 172, 84, 18));
            Displays["平均净盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 172, 84, 18));
        }
    }
}
