/*
 * Maps each BarType value to a new bar instance, and every bar is built on one host control held
 * in a static field. A BarFactory must be constructed before MainBar is called, because the
 * constructor is what stores that control; until then MainBar passes null to every bar it creates.
 */
using System;
using System.Windows.Forms;

namespace GALMEZA.Control.Bar
{
    public class BarFactory
    {
        /// <summary>
        /// The field is static but is set by an instance constructor, so constructing a second
        /// factory replaces the control that later MainBar calls use, for every caller.
        /// </summary>
        private static System.Windows.Forms.Control _control;
        public BarFactory(System.Windows.Forms.Control control)
        {
            _control = control;
        }
        public enum BarType
        {
            STOCK_HK,
            FUTURES_HK,
            STOCK_HK_NAVI_BOSS,
            FUTURES_HK_NAVI_BOSS,
            STOCK_HK_POSITION_BOSS,
            FUTURES_HK_POSITION_BOSS,
            FUTURES_HK_FUNDS_BOSS,
            STOCK_HK_FUNDS_BOSS,
            FUTURES_HK_TRADRSMANAGE_BOSS,
            STOCK_HK_TRADRSMANAGE_BOSS,
            FUTURES_HK_TURNOVERHIS_BOSS,
            STOCK_HK_TURNOVERHIS_BOSS,
            STOCK_HK_TURNOVERHIS_BOSS_MONTH
        }

        public static BaseBar MainBar(BarType barType)
        {
            // The switch names all thirteen enum members, so reordering the members does not
            // change which bar is built. Each call returns a fresh instance rather than a cached
            // one, so callers must keep the returned bar if they want to update it later.
            switch (barType)
            {
                case BarType.STOCK_HK:
                    return new StockBar(_control);
                case BarType.FUTURES_HK:
                    return new FutureBar(_control);
                case BarType.STOCK_HK_NAVI_BOSS:
                    return new StockBarNaviBoss(_control);
                case BarType.FUTURES_HK_NAVI_BOSS:
                    return new FutureBarNaviBoss(_control);
                case BarType.STOCK_HK_POSITION_BOSS:
                    return new StockBarPositionBoss(_control);
                case BarType.FUTURES_HK_POSITION_BOSS:
                    return new FutureBarPositionBoss(_control);
                case BarType.STOCK_HK_FUNDS_BOSS:
                    return new StockBarFundBoss(_control);
                case BarType.FUTURES_HK_FUNDS_BOSS:
                    return new FutureBarFundBoss(_control);
                case BarType.STOCK_HK_TRADRSMANAGE_BOSS:
                    return new StockBarTradersManageBoss(_control);
                case BarType.FUTURES_HK_TRADRSMANAGE_BOSS:
                    return new FutureBarTradersManageBoss(_control);
                case BarType.STOCK_HK_TURNOVERHIS_BOSS:
                    return new StockBarTurnoverHisBoss(_control);
                case BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH:
                    return new StockBarTurnoverHisBossMonth(_control);
                case BarType.FUTURES_HK_TURNOVERHIS_BOSS:
                    return new FutureBarTurnoverHisBoss(_control);
                // Reached only by an integer cast to BarType that matches no member.
                default:
                    throw new Exception("无法获取BaseBar实例.");
            }
        }
    }
}
