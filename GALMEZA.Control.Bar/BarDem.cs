/*
 * Defines five dashboard panels on BaseBar, each built around a host WinForms control, returning a
 * fixed Title and painting display items, looked up in Displays by string key, at hard-coded pixel
 * positions in Draw. Some constructors first change individual items, setting a value font or
 * calling Brush, so those settings apply from the first Draw onward. Section headings are painted
 * straight onto the Graphics with g.DrawString. FutureBarPositionBoss and
 * StockBarTurnoverHisBossMonth place columns by fractions of rect.Width, while the other panels
 * ignore rect entirely.
 */
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    /// <summary>
    /// 港期BOSS账户仪表板
    /// </summary>
    public class FutureBarPositionBoss : BaseBar
    {
        public FutureBarPositionBoss(System.Windows.Forms.Control control) : base(control)
        {

        }

        /// <summary>
        /// 仪表板标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "港期";
            }
        }

        /// <summary>
        /// Lays out two rows of three items, at y 110 and 135, under a heading at (14, 80); only
        /// the X of the second and third columns depends on rect.Width.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("今日交易概况", FontCommon.TextFontBigBold, BrushCommon.LabelBrush, 14, 80);
            //显示所有
            this.Displays["交易员数"].Draw(g, new Rectangle(14, 110, 175, 14));
            // Integer division runs before the multiply or add, so for rect.Width 900 this column
            // starts at 900 / 3 + 50 = 350.
            this.Displays["日交易笔数"].Draw(g, new Rectangle(rect.Width / 3 + 50, 110, 175, 14));
            // The third column divides first and then doubles: for rect.Width 101 this gives 101 /
            // 3 * 2 + 50 = 33 * 2 + 50 = 116, not 2 * 101 / 3 + 50 = 117.
            this.Displays["净盈亏(已平仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 110, 175, 14));
            this.Displays["分配购买力"].Draw(g, new Rectangle(14, 135, 74, 14));
            this.Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 3 + 50, 135, 175, 14));
            this.Displays["净盈亏(含持仓)"].Draw(g, new Rectangle(rect.Width / 3 * 2 + 50, 135, 175, 14));
        }
    }

    /// <summary>
    /// 港期BOSS导航仪表板
    /// </summary>
    public class FutureBarNaviBoss : BaseBar
    {
        /// <summary>
        /// The Brush calls run here, once at construction, so both daily and monthly profit items
        /// are configured before any Draw call.
        /// </summary>
        public FutureBarNaviBoss(System.Windows.Forms.Control control) : base(control)
        {
            //指定所有盈亏价格的出价笔刷
            this.Displays["月净盈亏"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
            this.Displays["日净盈亏"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
        }

        /// <summary>
        /// 仪表板标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "港期";
            }
        }

        /// <summary>
        /// Two fixed-position columns, monthly at x 20 and daily at x 228, each with a heading at y
        /// 80 and items at y 104, 128 and 150; the rect argument is not used, so the layout does
        /// not stretch with the control.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("本月交易数据", FontCommon.TextFontBigBold, BrushCommon.LabelBrush, 20, 80);
            this.Displays["月净盈亏"].Draw(g, new Rectangle(20, 104, 175, 16));
            this.Displays["月交易笔数"].Draw(g, new Rectangle(20, 128, 175, 16));
            this.Displays["月交易总量"].Draw(g, new Rectangle(20, 150, 175, 16));

            g.DrawString("今日交易数据", FontCommon.TextFontBigBold, BrushCommon.LabelBrush, 228, 80);
            this.Displays["日净盈亏"].Draw(g, new Rectangle(228, 104, 175, 16));
            this.Displays["日交易笔数"].Draw(g, new Rectangle(228, 128, 175, 16));
            this.Displays["日交易总量"].Draw(g, new Rectangle(228, 150, 175, 16));
        }
    }

    /// <summary>
    /// 港期账户汇总仪表板
    /// </summary>
    public class FutureBar : BaseBar
    {
        /// <summary>
        /// The value font and the two Brush calls are set here so they hold on every later Draw.
        /// </summary>
        public FutureBar(System.Windows.Forms.Control control) : base(control)
        {
            this.Displays["今日盈亏"].ValueFont = FontCommon.TextFontBigBold;

            //指定所有盈亏价格的出价笔刷
            this.Displays["风险率"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
            this.Displays["今日胜率"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
        }

        /// <summary>
        /// 仪表板标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "港期";
            }
        }

        /// <summary>
        /// Three 34-pixel-high items form the top row at x 14, 183 and 322, then two columns at x
        /// 14 and 254 hold 16-pixel rows at y 120 and 140 and, after a gap, at 174, 194 and 214.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            //21_账户总计_港期_仪表板
            this.Displays["今日盈亏"].Draw(g, new Rectangle(14, 76, 300, 34));
            this.Displays["持仓市值"].Draw(g, new Rectangle(183, 76, 300, 34));
            this.Displays["今日胜率"].Draw(g, new Rectangle(322, 76, 300, 34));
            this.Displays["可用资金"].Draw(g, new Rectangle(14, 120, 300, 16));
            this.Displays["冻结资金"].Draw(g, new Rectangle(14, 140, 300, 16));
            this.Displays["总资金"].Draw(g, new Rectangle(14, 174, 300, 16));
            this.Displays["购买力"].Draw(g, new Rectangle(14, 194, 300, 16));
            this.Displays["爆仓额"].Draw(g, new Rectangle(14, 214, 300, 16));
            this.Displays["今日交易额"].Draw(g, new Rectangle(254, 120, 300, 16));
            this.Displays["交易笔数"].Draw(g, new Rectangle(254, 140, 300, 16));
            this.Displays["多头市值"].Draw(g, new Rectangle(254, 174, 300, 16));
            this.Displays["空头市值"].Draw(g, new Rectangle(254, 194, 300, 16));
            this.Displays["风险率"].Draw(g, new Rectangle(254, 214, 300, 16));
        }
    }

    /// <summary>
    /// 港股账户汇总仪表板
    /// </summary>
    public class StockBar : BaseBar
    {
        /// <summary>
        /// Same constructor setup as FutureBar, applying the big bold value font and the Brush
        /// settings before the first Draw.
        /// </summary>
        public StockBar(System.Windows.Forms.Control control) : base(control)
        {
            this.Displays["今日盈亏"].ValueFont = FontCommon.TextFontBigBold;
            //指定所有盈亏价格的出价笔刷
            this.Displays["风险率"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
            this.Displays["今日胜率"].Brush(BrushCommon.RiseBrush, BrushCommon.RiseBrush, BrushCommon.FallBrush, 0);
        }

        /// <summary>
        /// 仪表板标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "港股";
            }
        }

        /// <summary>
        /// Uses the same keys and coordinates as FutureBar.Draw; the two classes differ only in the
        /// string returned by Title, so a layout change here likely needs the same change there.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            //22_账户汇总_港股_仪表板
            this.Displays["今日盈亏"].Draw(g, new Rectangle(14, 76, 300, 34));
            this.Displays["持仓市值"].Draw(g, new Rectangle(183, 76, 300, 34));
            this.Displays["今日胜率"].Draw(g, new Rectangle(322, 76, 300, 34));
            this.Displays["可用资金"].Draw(g, new Rectangle(14, 120, 300, 16));
            this.Displays["冻结资金"].Draw(g, new Rectangle(14, 140, 300, 16));
            this.Displays["总资金"].Draw(g, new Rectangle(14, 174, 300, 16));
            this.Displays["购买力"].Draw(g, new Rectangle(14, 194, 300, 16));
            this.Displays["爆仓额"].Draw(g, new Rectangle(14, 214, 300, 16));
            this.Displays["今日交易额"].Draw(g, new Rectangle(254, 120, 300, 16));
            this.Displays["交易笔数"].Draw(g, new Rectangle(254, 140, 300, 16));
            this.Displays["多头市值"].Draw(g, new Rectangle(254, 174, 300, 16));
            this.Displays["空头市值"].Draw(g, new Rectangle(254, 194, 300, 16));
            this.Displays["风险率"].Draw(g, new Rectangle(254, 214, 300, 16));
        }
    }

    /// <summary>
    /// 港股账户交易概况管理端月视图仪表板
    /// </summary>
    public class StockBarTurnoverHisBossMonth : BaseBar
    {
        public StockBarTurnoverHisBossMonth(System.Windows.Forms.Control control) : base(control)
        {

        }

        /// <summary>
        /// 仪表板标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "港股";
            }
        }

        /// <summary>
        /// Splits rect.Width into four equal-width columns, each offset by 18 pixels, under a
        /// heading at (18, 112): for rect.Width 800 the columns start at x 18, 218, 418 and 618.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            g.DrawString("交易总览", FontCommon.TextFontBigBold, BrushCommon.LabelBrush, 18, 112);
            this.Displays["日交易笔数"].Draw(g, new Rectangle(18, 140, 56, 18));
            // rect.Width / 4 truncates, so for a width of 802 the step is 200 and the last column
            // starts at 618 rather than 619.5.
            this.Displays["日交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 140, 56, 18));
            this.Displays["月盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 140, 56, 18));
            this.Displays["总费用"].Draw(g, new Rectangle(rect.Width / 4 * 3 + 18, 140, 56, 18));
            // The second row, at y 172, fills only the first three of the four columns, with a
            // wider 84-pixel cell instead of the 56 pixels used in the first row.
            this.Displays["平均交易笔数"].Draw(g, new Rectangle(18, 172, 84, 18));
            this.Displays["平均交易总量"].Draw(g, new Rectangle(rect.Width / 4 + 18, 172, 84, 18));
            this.Displays["平均净盈亏"].Draw(g, new Rectangle(rect.Width / 4 * 2 + 18, 172, 84, 18));
        }
    }
}
