/*
 * Lays out and paints a secondary indicator panel: a 20-pixel title naming the indicator type, a
 * value-axis column on each side, and the indicator body between them, with no time axis. The
 * wrapped ModChartMinor draws the body, while this class only splits the rectangle.
 */
using System.Drawing;
using GALMEZA.Control.Charts.CandleSticks.Model;

namespace GALMEZA.Control.Charts.CandleSticks.Component{
    internal class CmptChartMinor : ACmptChart{
        private ModTechIndex.TechType techType;

        public ModChartMinor ModChartMinor { get; set; }

        /// <summary>
        /// The getter adds the 20-pixel title strip to the body height, but the setter stores the
        /// value as the body height, so setting 100 reads back as 120.
        /// </summary>
        public int Height{
            get => ModChartMinor.Height + 20;
            set => ModChartMinor.Height = value;
        }

        public CmptChartMinor(CandleSticksChart chart, ModChartMinor modChartMinor, ModTechIndex.TechType TechType)
            : base(){
            Chart = chart;
            techType = TechType;
            this.modChartTitle = new ModChartTitle(Chart);
            modChartTitle.Title = Title = TechType.ToString();
            ModChartMinor = modChartMinor;

            this.modYAxisLeft = new ModYAxis(Chart, ModChartMinor, ModYAxis.Position.Left);
            this.modYAxisRight = new ModYAxis(Chart, ModChartMinor, ModYAxis.Position.Right);
        }

        public override void Draw(Graphics g, Rectangle rect){
            this.ClientRectangle = rect;
            var yStart = this.ClientRectangle.Top;
            var xStart = this.ClientRectangle.Left;
            var xEnd = this.ClientRectangle.Right;
            var yEnd = this.ClientRectangle.Bottom;

            // Only the title strip is cut from the top; the body runs to the bottom edge because
            // this panel has no time axis.
            rect.Y += 20;
            rect.Height -= 20;
            rect.X += ModYAxis.YAXIS_WIDTH;
            rect.Width -= 2 * ModYAxis.YAXIS_WIDTH;
            ModChartMinor.Draw(g, rect);

            modChartTitle.Draw(g, new Rectangle(xStart, yStart, this.ClientRectangle.Width, 20));
            yStart += 20;

            this.modYAxisLeft.Draw(g, new Rectangle(xStart, yStart, ModYAxis.YAXIS_WIDTH, rect.Height));
            xStart += ModYAxis.YAXIS_WIDTH;

            this.modYAxisRight.Draw(g,
                new Rectangle(xEnd - ModYAxis.YAXIS_WIDTH, yStart, ModYAxis.YAXIS_WIDTH, rect.Height));
           xEnd -= ModYAxis.YAXIS_WIDTH;
        }
    }
}
