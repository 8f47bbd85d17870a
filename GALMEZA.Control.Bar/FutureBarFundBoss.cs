/*
 * Draws the futures fund figures in one row at y 70, with columns placed at quarters of the width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class FutureBarFundBoss : BaseBar
    {
        public FutureBarFundBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            // The margin and profit columns appear only when either value is non-zero; the two
            // purchasing-power figures are drawn every time. With width 800, rect.Width / 4 * 2 +
            // 10 gives 410 and rect.Width / 4 * 3 + 10 gives 610.
            if (Displays["保证金账户"].Data != 0 || Displays["利润账户"].Data != 0)
            {
                Displays["保证金账户"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 10, 70, 60, 16));
                Displays["利润账户"].Draw(g, new Rectangle(rect.Width / 4 * 3 + 10, 70, 48, 16));
            }
            Displays["总购买力"].Draw(g, new Rectangle(18, 70, 48, 16));
            Displays["可分配购买力"].Draw(g, new Rectangle(rect.Width / 4 + 10, 70, 72, 16));
        }
    }
}
