/*
 * Base for a drawing unit bound to a WinForms control: subclasses supply Draw, DoubleBufferDraw
 * runs it in an off-screen buffer over the target rect after filling BackColor, and Invalidate
 * forwards to the owning control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core
{
    public abstract class AModule : IModule
    {
        public Color BackColor { get; set; }
        public System.Windows.Forms.Control Control { get; set; }
        public Rectangle ClientRectangle { get; set; }

        protected AModule(System.Windows.Forms.Control control)
        {
            Control = control;
            // BackColor is copied once here, so later changes to the control's color don't reach
            // the module.
            BackColor = control.BackColor;
        }

        public abstract void Draw(Graphics g, Rectangle rect);

        /// <summary>
        /// 双缓冲绘制，区域为空时不绘制
        /// </summary>
        /// <param name="g"></param>
        public void DoubleBufferDraw(Graphics g, Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            using (var br = new SolidBrush(BackColor))
            {
                var bg = BufferedGraphicsManager.Current.Allocate(g, rect);
                var cg = bg.Graphics;
                // The buffer's origin is the rect's corner (Mono leaves its Graphics untranslated).
                cg.ResetTransform();
                // Shifting by minus the rect's corner lets Draw use control coordinates: a rect at
                // (50, 20) paints at buffer (0, 0).
                cg.TranslateTransform(-rect.X, -rect.Y);

                cg.FillRectangle(br, rect);
                Draw(cg, rect);

                bg.Render(g);
                bg.Dispose();
            }
        }
        public virtual void DrawBackground(Graphics g) { }

        protected void Invalidate(Rectangle rect)
        {
            Control.Invalidate(rect);
        }

        public void Invalidate()
        {
            Control.Invalidate(ClientRectangle);
        }
    }
}
