/*
 * Draws the stock fund row at y 70 and chooses what to show from the logged-in role.
 */
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Service.VTrade;

namespace GALMEZA.Control.Bar
{
    public class StockBarFundBoss : BaseBar
    {
        public StockBarFundBoss(System.Windows.Forms.Control control) : base(control) { }

        public override string Title { get { return "港期"; } }
        public override void Draw(Graphics g, Rectangle rect)
        {
            int startPointX = 18;
            // The role is read on every draw, so a change to VTradeLogin.role shows on the next
            // repaint. A boss sees four figures spread across the quarters of the width; any other
            // role sees only the allocated purchasing power at x 18.
            if (VTradeLogin.role == RoleType.boss)
            {
                Displays["资产净值"].Draw(g, new Rectangle(startPointX, 70, 72, 16));
                Displays["融资金额"].Draw(g, new Rectangle(rect.Width / 4 + 10, 70, 72, 16));
                Displays["总购买力"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 10, 70, 72, 16));
                Displays["可分配购买力"].Draw(g, new Rectangle(rect.Width / 4 * 3 + 10, 70, 96, 16));
            }
            else
            {
                Displays["已分配购买力"].Draw(g, new Rectangle(startPointX, 70, 72, 16));
            }
        }
    }
}
