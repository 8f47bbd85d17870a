/*
 * Lays out and paints the main candlestick panel: a 20-pixel title strip on top, a 20-pixel time
 * axis at the bottom, a value-axis column of YAXIS_WIDTH on each side, and the plot body in what
 * remains. The constructor builds the title and three axis models around the shared ModChartMajor,
 * and Draw hands each of them a rectangle carved from the one it receives.
 */
using System.Drawing;
using GALMEZA.Control.Charts.CandleSticks.Model;

namespace GALMEZA.Control.Charts.CandleSticks.Component{
    internal class CmptChartMajor : ACmptChart{
        private ModXAxis modXAxis;
        public ModChartMajor ModChartMajor { get; set; }
        public Model.Tab CurrentTab => Chart.CurrentTab;

        public CmptChartMajor(CandleSticksChart chart, ModChartMajor modChartMajor, string title)
            : base(){
            Chart = chart;
            ModChartMajor = modChartMajor;
            this.modChartTitle = new ModChartTitle(Chart);
            modChartTitle.Title = Title = title.ToString();

            this.modYAxisLeft = new ModYAxis(Chart, ModChartMajor, ModYAxis.Position.Left);
            this.modYAxisRight = new ModYAxis(Chart, ModChartMajor, ModYAxis.Position.Right);
            modXAxis = new ModXAxis(Chart, ModChartMajor);
        }

        public override void Draw(Graphics g, Rectangle rect){
            // Title is re-applied on each draw so a change made after construction shows up.
            modChartTitle.Title = Title;
            this.ClientRectangle = rect;
            var yStart = this.ClientRectangle.Top;
            var xStart = this.ClientRectangle.Left;
            var xEnd = this.ClientRectangle.Right;
            var yEnd = this.ClientRectangle.Bottom;


            // Shrinks rect to the body by taking 20 off the top for the title, 20 off the bottom
            // for the time axis, and one axis width off each side; with a 600-high rect at Y 0 the
            // body gets Y 20 and height 560, and both y-axes reuse that height.
            rect.Y += 20;
            rect.Height -= 40;
            rect.X += ModYAxis.YAXIS_WIDTH;
            rect.Width -= 2 * ModYAxis.YAXIS_WIDTH;
            ModChartMajor.Draw(g, rect);

            modChartTitle.Draw(g, new Rectangle(xStart, yStart, this.ClientRectangle.Width, 20));
            yStart += 20;

            this.modYAxisLeft.Draw(g, new Rectangle(xStart, yStart, ModYAxis.YAXIS_WIDTH, rect.Height));
            xStart += ModYAxis.YAXIS_WIDTH;

            this.modYAxisRight.Draw(g,
                new Rectangle(xEnd - ModYAxis.YAXIS_WIDTH, yStart, ModYAxis.YAXIS_WIDTH, rect.Height));
            xEnd -= ModYAxis.YAXIS_WIDTH;

            this.modXAxis.Draw(g,
                new Rectangle(xStart, this.ClientRectangle.Bottom - 20,
                    this.ClientRectangle.Width - 2 * ModYAxis.YAXIS_WIDTH, 20));
        }
    }
}
