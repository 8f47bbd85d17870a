/*
 * Builds two tab-style buttons on one host control and paints the strip they sit in. InitButton
 * gives every button the same look, and Draw records the area it is given before painting into it.
 */
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class BarBtn : AModule
    {
        public readonly DrwButton BtnFutures;
        public readonly DrwButton BtnHkStocks;

        public BarBtn(System.Windows.Forms.Control control) : base(control)
        {
            BtnHkStocks = InitButton(control, "港股");
            BtnFutures = InitButton(control, "期货");
        }

        /// <summary>
        /// Only the label differs between buttons. Hover uses the same font and transparent
        /// background as the normal state, so only focus changes the look, with a dark grey fill.
        /// The top corners are rounded with radius 5.
        /// </summary>
        private DrwButton InitButton(System.Windows.Forms.Control control, string text)
        {
            return new DrwButton(control)
            {
                Text = text,
                Radis = 5,
                RoundPos = DrawUtil.RoundPos.TopLeft | DrawUtil.RoundPos.TopRight,
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                Font = FontCommon.BtnFont,
                FocusedFont = FontCommon.BtnFont,
                MouseEnteredFont = FontCommon.BtnFont,
                MouseEnteredBgColor = Color.Transparent,
                FocusedBgColor = Color.FromArgb(33, 33, 36)
            };
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            base.ClientRectangle = rect;
            // The button takes the left half of the area at a fixed height of 26: a 300-pixel-wide
            // area gives a 150-by-26 button at its top-left corner.
            BtnHkStocks.Draw(g, new Rectangle(rect.X, rect.Y, rect.Width / 2, 26));
        }
    }
}
