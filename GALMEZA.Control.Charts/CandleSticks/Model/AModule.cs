/*
 * Base class for one drawable area of a CandleSticksChart. Subclasses paint into ClientRectangle
 * through Draw, and DoubleBufferDraw wraps that call in an off-screen buffer so the area is shown
 * in one step.
 */
using GALMEZA.UI.Core;

using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal abstract class AModule : IModule
    {
        /// <summary>
        /// 所属图表
        /// </summary>
        public CandleSticksChart Chart { get; set; }
        /// <summary>
        /// 绘图区域
        /// </summary>
        public Rectangle ClientRectangle;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        public abstract void Draw(Graphics g, Rectangle rect);
        public void DoubleBufferDraw(Graphics g, Rectangle rect)
        {
            // An empty area has nothing to draw and no buffer can be allocated for it.
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            // The buffer is filled with the chart's back colour before Draw, then rendered onto g
            // and disposed.
            using (var brush = new SolidBrush(Chart.BackColor))
            {
                var bg = BufferedGraphicsManager.Current;
                var bufferedGraphics = bg.Allocate(g, rect);
                var bGraphics = bufferedGraphics.Graphics;
                bGraphics.FillRectangle(brush, rect);
                Draw(bGraphics, rect);
                bufferedGraphics.Render(g);
                bufferedGraphics.Dispose();
            }
        }

        /// <summary>
        /// Repaints only this module's area of the chart.
        /// </summary>
        public virtual void Invalidate()
        {
            Chart.Invalidate(ClientRectangle);
        }
        public virtual void Invalidate(Rectangle rect)
        {
            Chart.Invalidate(rect);
        }
    }
}
