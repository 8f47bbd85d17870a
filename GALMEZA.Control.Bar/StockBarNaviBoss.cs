/*
 * Draws this month's and today's trading figures side by side: a heading and three rows in a
 * column at x 20 for the month, and the same at x 228 for the day.
 */
using GALMEZA.UI.Core.Common;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class StockBarNaviBoss : BaseBar
    {
        public StockBarNaviBoss(System.Windows.Forms.Control control) : base(control)
        {
            // Both profit displays get their brushes once, at construction, with RiseBrush passed
            // twice, FallBrush once and a final 0; Draw does not set them again.
            Displays["月盈亏"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
            Displays["日盈亏"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
        }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("本月交易数据", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(20, 80));
            // Each box is 175 wide, so the month column ends at 195, before the day column at 228.
            // All positions are fixed and do not depend on rect.
            Displays["月盈亏"].Draw(g, new Rectangle(20, 104, 175, 16));
            Displays["月交易笔数"].Draw(g, new Rectangle(20, 128, 175, 16));
            Displays["月交易总量"].Draw(g, new Rectangle(20, 150, 175, 16));
            g.DrawString("今日交易数据", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(228, 80));
            Displays["日盈亏"].Draw(g, new Rectangle(228, 104, 175, 16));
            Displays["日交易笔数"].Draw(g, new Rectangle(228, 128, 175, 16));
            Displays["日交易总量"].Draw(g, new Rectangle(228, 150, 175, 16));
        }
        
    }
}
