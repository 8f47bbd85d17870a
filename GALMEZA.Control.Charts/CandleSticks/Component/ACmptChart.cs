/*
 * Abstract base for chart components that adds a title module and left and right Y-axis modules to
 * AModule.
 */
using GALMEZA.Control.Charts.CandleSticks.Model;

namespace GALMEZA.Control.Charts.CandleSticks.Component
{
    internal abstract class ACmptChart : AModule
    {
        protected ModChartTitle modChartTitle;//图表标题
        protected ModYAxis modYAxisLeft;//左侧Y轴
        protected ModYAxis modYAxisRight;//右侧Y轴
    }
}
