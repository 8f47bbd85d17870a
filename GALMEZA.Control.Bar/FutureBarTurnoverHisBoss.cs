/*
 * Draws a futures turnover summary: a heading at y 112, four figures across the row at y 140, and
 * three average figures at y 172, with columns a quarter of the width apart.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class FutureBarTurnoverHisBoss : BaseBar
    {
        public FutureBarTurnoverHisBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("交易总览", GALMEZA.UI.Core.FontCommon.TextFontBigBold, GALMEZA.UI.Core.Common.BrushCommon.LabelBrush, new PointF(18, 112));
            Displays["日交易笔数"].Draw(g, new Rectangle(18, 140, 56, 18));
            // With width 800 the columns start at 18, 218, 418 and 618; the second row uses wider
            // 84-pixel boxes in the first three columns.
            Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 140, 56, 18));
            Displays["净盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 140, 56, 18));
            Displays["总费用"].Draw(g, new Rectangle(rect.Width / 4 * 3 + 18, 140, 56, 18));
            Displays["平均交易笔数"].Draw(g, new Rectangle(18, 172, 84, 18));
            Displays["平均交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 172, 84, 18));
            Displays["平均净盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 172, 84, 18));
        }
    }
}
