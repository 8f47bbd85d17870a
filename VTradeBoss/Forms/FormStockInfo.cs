/*
 * Paints one stock's trading statistics for one day in a fixed-size popup window, drawn by hand
 * rather than with child controls. Callers set the market, symbol, name and date through a
 * constructor or the properties. On every paint, AddBackground reads those values and the
 * _statisticsDate figures. It lays out a centred symbol title, a date heading, and two rows of
 * three label and value columns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Properties;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// 金额显示
    /// </summary>
    public class FormStockInfo : DefForm
    {
        private MarketType _marketType;

        public MarketType MarketType
        {
            get { return _marketType; }
            set { _marketType = value; }
        }


        private string _symbol = "00700.HK";

        public string Symbol
        {
            get { return _symbol; }
            // Symbols are stored uppercased, so "00700.hk" is shown as "00700.HK". The
            // four-argument constructor writes _symbol directly and keeps the casing it is given.
            set { _symbol = value.ToUpper(); }
        }


        public string StockName { get; set; } = "腾讯科技";

        private DateTime _date = DateTime.Today;

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        private StatisticsDateB _statisticsDate;

        public FormStockInfo()
        {
            Text = "个股查询";
            Icon = Icon.FromHandle(Resources.icon_order.GetHicon());
            // Reading Handle creates the window handle here. Index -16 is the Win32 window style
            // (GWL_STYLE) and 0x80000000 is WS_POPUP, so the current style is kept and the popup
            // bit is added.
            Win32.SetWindowLong(Handle, -16, Win32.GetWindowLong(Handle, -16) | 0x80000000u);

            // Minimum and maximum are the same size, so the window cannot be resized away from the
            // fixed coordinates AddBackground paints at.
            MaximumSize = MinimumSize = ClientSize = new Size(648, 203);
            MaximizeBox = false;
            BackColor = CustomColor.CrFormBack;
            GroupId = '*';

        }

        public FormStockInfo(MarketType marketType, string symbol, string stockName) : this()
        {
            MarketType = marketType;
            Symbol = symbol;
            StockName = stockName;
        }

        public FormStockInfo(MarketType marketType, string symbol, string stockName, DateTime date) : this()
        {
            _marketType = marketType;
            _symbol = symbol;
            StockName = stockName;
            _date = date;
        }

        protected override void AddBackground(Graphics g)
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // The frame sits 4px in from the sides and starts at y 30, under the title. The filled
            // panel starts 34px lower, at y 64, which leaves a band for the date heading.
            var rect = new Rectangle(4, 30, ClientRectangle.Width - 8, ClientRectangle.Height - 34);
            using (var borderPen = new Pen(CustomColor.CrSummaryBorder, 2f))
            {
                g.DrawRectangle(borderPen, rect);
            };
            using (var backBrush = new SolidBrush(CustomColor.CrSummaryBack))
            {
                g.FillRectangle(backBrush, 8, rect.Y + 34, rect.Width - 8, rect.Height - 36);
            }

            var p = new Point(14, 38);
            using (var keyBrush = new SolidBrush(CustomColor.CrSummaryKey))
            {
                g.DrawString(Symbol, CustomFont.TextFontBold, keyBrush, (ClientRectangle.Width - g.MeasureString(Symbol, CustomFont.TextFontBold).Width) / 2, 8);
                g.DrawString(Date.Date == DateTime.Today ? "今日数据" : Date.ToString("yyyy年MM月dd日数据"), CustomFont.SummaryFont, keyBrush, p);

                // The three columns use fixed x positions: 24, half the width minus 30, and the
                // width minus 153. At 648px wide that is 24, 294 and 495. Labels sit at y 80 and
                // 147, values at y 102 and 169.
                g.DrawString("股票名称", CustomFont.IndexLabelFont, keyBrush, 24, p.Y + 42);
                g.DrawString("交易总笔数", CustomFont.IndexLabelFont, keyBrush, ClientRectangle.Width / 2f - 30, p.Y + 42);
                g.DrawString("交易总量", CustomFont.IndexLabelFont, keyBrush, ClientRectangle.Width - 153, p.Y + 42);

                g.DrawString("净盈亏总值", CustomFont.IndexLabelFont, keyBrush, 24, ClientRectangle.Height - 56);
                g.DrawString("净盈亏均值", CustomFont.IndexLabelFont, keyBrush, ClientRectangle.Width / 2f - 30, ClientRectangle.Height - 56);
                g.DrawString("交易总胜率", CustomFont.IndexLabelFont, keyBrush, ClientRectangle.Width - 153, ClientRectangle.Height - 56);

                g.DrawString(StockName, CustomFont.SummaryFont, keyBrush, 24, p.Y + 64);
                g.DrawString((_statisticsDate.DeliverCountBuy + _statisticsDate.DeliverCountSell).ToString("N0"), CustomFont.SummaryFont, keyBrush, ClientRectangle.Width / 2f - 30, p.Y + 64);
                // Turnover is shown only for the HK market; any other market gets a dash
                // placeholder.
                g.DrawString(MarketType == MarketType.HK ? (_statisticsDate.TurnoverBuy + _statisticsDate.TurnoverSell).ToString("N2") : "--", CustomFont.SummaryFont, keyBrush, ClientRectangle.Width - 153, p.Y + 64);
            }

            // Only a balance above zero takes the rise colour, so a balance of exactly zero is
            // painted in the fall colour. The same rule colours the average below.
            using (var valueBrush = new SolidBrush(_statisticsDate.BalanceB > 0 ? CustomColor.CrRise : CustomColor.CrFall))
            {
                g.DrawString(_statisticsDate.BalanceB.ToString("N2"), CustomFont.SummaryFont, valueBrush, 24, ClientRectangle.Height - 34);
            }
            using (var valueBrush = new SolidBrush(_statisticsDate.BalanceB > 0 ? CustomColor.CrRise : CustomColor.CrFall))
            {
                // A deal count of zero is replaced by 1 so the average never divides by zero. For
                // example, a balance of 600 over 2 buys and 4 sells gives 100.00. With no deals,
                // the average equals the balance.
                var count = _statisticsDate.DeliverCountBuy + _statisticsDate.DeliverCountSell == 0 ? 1 : _statisticsDate.DeliverCountBuy + _statisticsDate.DeliverCountSell;
                g.DrawString((_statisticsDate.BalanceB / count).ToString("N2"), CustomFont.SummaryFont, valueBrush, ClientRectangle.Width / 2f - 30, ClientRectangle.Height - 34);
            }
            using (var valueBrush = new SolidBrush(_statisticsDate.ProfitRatio > 0 ? CustomColor.CrRise : CustomColor.CrFall))
            {
                // The "P" format multiplies by 100, so a ratio of 0.5 is shown as 50 percent with
                // two decimals.
                g.DrawString(_statisticsDate.ProfitRatio.ToString("P"), CustomFont.SummaryFont, valueBrush, ClientRectangle.Width - 153, ClientRectangle.Height - 34);
            }
        }

    }
}
