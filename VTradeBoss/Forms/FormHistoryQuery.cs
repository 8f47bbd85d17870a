/*
 * A calendar window of historical profit and loss for HK stocks or futures. Choosing a market type
 * moves button focus, refills the day grid from the cached hisProfit, and refills the year grid
 * from a per-year query. The constructor then requests the current month, and each
 * HsHisProfitChanged refills the day grid. Navigating months requests that month's profit. Picking
 * a date opens or reuses a turnover window docked to this form's right edge, and the month button
 * opens a monthly turnover window. Both child windows are closed when this form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Forms;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Calendar;
using GALMEZA.Service.Model;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using VTradeBoss.Theme;
using GALMEZA.Common;

namespace VTradeBoss.Forms
{
    public class FormHistoryQuery : DefForm
    {
        readonly CalendarPanel _calendarPanel = new CalendarPanel();
        HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();
        private MarketType _marketType;
        /// <summary>
        /// Setting the market type moves focus and refills both grids at once from whatever data
        /// HsOmsTrade holds. It relies on _barBtn, _btnCurType and the calendar panel already
        /// existing.
        /// </summary>
        public MarketType MarketType
        {
            get => _marketType;
            set
            {
                _marketType = value;
                switch (value)
                {
                    case MarketType.HK:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        break;
                    case MarketType.Futures:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        break;
                }

                InitMonth(value);
                InitYear(value);
            }
        }
        DrwButton _btnCurType;
        readonly BarBtn _barBtn;

        Rectangle _exportBtnRectangle;
        readonly DrwLabel _btnMonth;
        FormTurnoverHis _formTurnoverHis;
        FormTurnoverHisMonth _formMonth;


        public FormHistoryQuery(MarketType marketType)
        {
            Text = "历史查询";
            Icon = Icon.FromHandle(Properties.Resources.icon_history.GetHicon());

            Win32.SetWindowLong(Handle, -16, Win32.GetWindowLong(Handle, -16) | 2147483648u);
            // The minimum size equals the starting size, so the window can grow but cannot shrink
            // below it.
            MinimumSize = ClientSize = new Size(735, 715);
            BackColor = CustomColor.CrFormBack;
            GroupId = '*';
            _barBtn = new BarBtn(this);
            // The HK button starts focused to match _btnCurType, because the MarketType setter
            // unfocuses _btnCurType before switching.
            _btnCurType = _barBtn.BtnHkStocks;
            _barBtn.BtnHkStocks.Focused = true;
            // Each Tag holds a market type, which SwitchType_Click parses back from
            // Tag.ToString().
            _barBtn.BtnHkStocks.Tag = MarketType.HK;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            _barBtn.BtnFutures.Tag = MarketType.Futures;
            _barBtn.BtnFutures.Click += SwitchType_Click;

            _calendarPanel.Location = new Point(4, 60);
            // Fills the form below the 60-pixel header, with a 4-pixel margin at the left, right
            // and bottom.
            _calendarPanel.Size = new Size(Width - 8, Height - 64);
            Controls.Add(_calendarPanel);
            _calendarPanel.MonthChanged += new CalendarPanel.OnMonthChanged((year, month) =>
            {
                // Pads the month to two digits, so 3 becomes "03" and 11 stays "11", forming the
                // same "yyyy-MM" key used at start-up.
                string str_date = month < 10 ? $"0{month}" : month.ToString();
                hsOmsTrade.GetHsHisProfit(this.MarketType, $"{year}-{str_date}");
            });
            _calendarPanel.DateChanged += new CalendarPanel.OnDateChanged(_calendarPanel_DateChanged);
            // A year change refills only the year grid, querying that year for the current market.
            _calendarPanel.MonthSelectionPanel.YearChanged += year => InitYear(this.MarketType);
            _calendarPanel.MouseMove += new MouseEventHandler(_calendarPanel_MouseMove);

            _btnMonth = new DrwLabel(_calendarPanel)
            {
                Text = "月交易数据",
                ForeColor = CustomColor.CrBtnBack,
                EnterColor = CustomColor.CrTxtBtnEnter,
                Font = CustomFont.BtnFontBig,
                TextAlign = ContentAlignment.MiddleCenter
            };
            _btnMonth.Click += new EventHandler<EventArgs>(_btnMonth_Click);
            _calendarPanel.CustomDraw += new Action<Graphics, RectangleF>(_calendarPanel_CustomDraw);
            this.Controls.SetChildIndex(this._calendarPanel, 1);
            // On closing, the static profit event is detached and any child windows already
            // created are closed.
            this.Closing += (sender, e) =>
            {
                AppEvent.HsHisProfitChanged -= HsHis_ProfitChanged;
                _formTurnoverHis?.Close();
                _formMonth?.Close();
            };
            // Assigned after the buttons and calendar exist, because the setter uses both.
            MarketType = marketType;

            AppEvent.HsHisProfitChanged += HsHis_ProfitChanged;
            // Requests the current month. The reply arrives through HsHisProfitChanged.
            hsOmsTrade.GetHsHisProfit(MarketType, DateTime.Now.ToString("yyyy-MM"));
        }

        /// <summary>
        /// A profit update refills only the day grid. The year grid is filled when MarketType is set
        /// and when the year arrows change the year.
        /// </summary>
        private void HsHis_ProfitChanged(MarketType marketType, string status)
        {
            // InitMonth reads only the shared hisProfit, whatever market type is passed.
            InitMonth(marketType);
        }

        private void _btnMonth_Click(object sender, EventArgs e)
        {
            // The window is reused unless it has been closed. Its bar type is chosen only when it
            // is created: STOCK_HK_TURNOVERHIS_BOSS_MONTH for HK and FUTURES_HK_TURNOVERHIS_BOSS
            // otherwise.
            if (_formMonth == null || _formMonth.IsDisposed)
            {
                _formMonth = new FormTurnoverHisMonth(this.MarketType == MarketType.HK ? BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH : BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS);
            }
            // Loads the month of the calendar's current date into the window, whether it is new or
            // reused.
            _formMonth.ChangedMonth(_calendarPanel.DateTime);
            // A minimized window is restored before Show and Focus bring it forward.
            if (_formMonth.WindowState == FormWindowState.Minimized)
            {
                _formMonth.WindowState = FormWindowState.Normal;
            }
            _formMonth.Show();
            _formMonth.Focus();
        }
        private void _calendarPanel_CustomDraw(Graphics g, RectangleF rect)
        {
            g.DrawString("本月盈亏总计", new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.FromArgb(209, 209, 209)), 10f, 6f);
            string profitAndLossSum;
            // Shows "0" when there is no profit data or no total.
            if (hsOmsTrade.hisProfit == null || hsOmsTrade.hisProfit.profitAndLossSum == null)
            {
                profitAndLossSum = "0";
            }
            else
            {
                profitAndLossSum = hsOmsTrade.hisProfit.profitAndLossSum.ToString();
            }
            Font font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            // The colour comes from the panel's ProfitAndLossTotal: the first colour when it is
            // above zero, the second when it is zero or below.
            g.DrawString(profitAndLossSum, font, new SolidBrush(this._calendarPanel.ProfitAndLossTotal > 0.0000M ? Color.FromArgb(209, 41, 41) : Color.FromArgb(18, 189, 33)), 92f, 6f);

            // The month button sits in a 120 × 28 box starting 100 pixels left of the panel's
            // right edge.
            Rectangle rect2 = new Rectangle((int)rect.Right - 100, 0, 120, 28);
            this._btnMonth.Draw(g, rect2);
        }
        private void SwitchType_Click(object sender, EventArgs e)
        {
            MarketType marketType;
            // A null sender or unparsable Tag skips the switch but still repositions the turnover
            // window. Choosing the current type returns before anything else happens.
            if (Enum.TryParse((sender as DrwButton)?.Tag.ToString(), out marketType))
            {
                if (MarketType == marketType)
                {
                    return;
                }
                MarketType = marketType;
            }
            // An existing turnover window is kept at this form's right edge. It is focused only if
            // it is not minimized.
            if (_formTurnoverHis != null)
            {
                if (_formTurnoverHis.WindowState != FormWindowState.Minimized)
                {
                    _formTurnoverHis.Focus();
                }
                _formTurnoverHis.Location = new Point(Location.X + Width, Location.Y);
            }
        }

        //加载月盈亏状况 PL 
        private void InitMonth(GALMEZA.Service.Model.MarketType marketType)
        {
            // Builds 42 day values, six weeks starting at the panel's FirstDay, and gives each day
            // the profit entry whose date matches; days without an entry get 0. With no hisProfit,
            // the day grid is left unchanged.
            List<decimal> list = new List<decimal>();
            if (hsOmsTrade.hisProfit != null)
            {
                List<HsDateValue> profitAndLoss = hsOmsTrade.hisProfit.profitAndLoss;
                DateTime curDate = _calendarPanel.FirstDay;
                for (int i = 0; i < 42; i++)
                {

                    if (profitAndLoss != null)
                    {
                        // DateTime equality compares the full value, so an entry matches only when
                        // its date and time equal curDate exactly.
                        HsDateValue hsDateValue = profitAndLoss.Where(a => a.date == curDate).FirstOrDefault();
                        if (hsDateValue != null)
                        {
                            list.Add(hsDateValue.valueAtDate);
                        }
                        else
                        {
                            list.Add(0.0000M);
                        }
                    }
                    else
                    {
                        list.Add(0.0000M);
                    }
                    curDate = curDate.AddDays(1);
                }
                _calendarPanel.ProfitAndLossList = list;
            }
        }


        //加载年收益
        private void InitYear(GALMEZA.Service.Model.MarketType marketType)
        {
            List<decimal> list = new List<decimal>();

            // Fetches the selected year's monthly profits. A null result leaves the year grid
            // unchanged.
            HsHisProfit hsHisProfit = this.hsOmsTrade.GetHsHisProfitMonth(marketType, _calendarPanel.MonthSelectionPanel.SelectedYear.ToString());
            if (hsHisProfit == null) { return; }

            List<HsDateValue> profitAndLoss = hsHisProfit.profitAndLoss;
            // Twelve months from January 1. Each month takes the entry dated exactly on its first
            // day, or 0 if there is none.
            DateTime curDate = new DateTime(this._calendarPanel.MonthSelectionPanel.SelectedYear, 1, 1);
            for (int i = 0; i < 12; i++)
            {

                if (profitAndLoss != null)
                {
                    HsDateValue hsDateValue = profitAndLoss.Where(a => a.date == curDate).FirstOrDefault();
                    if (hsDateValue != null)
                    {
                        list.Add(hsDateValue.valueAtDate);
                    }
                    else
                    {
                        list.Add(0.0000M);
                    }
                }
                else
                {
                    list.Add(0.0000M);
                }
                curDate = curDate.AddMonths(1);
            }
            _calendarPanel.MonthSelectionPanel.ProfitAndLossList = list;
        }


        private void _calendarPanel_DateChanged(DateTime dateTime)
        {
            // The turnover window is reused unless it has been closed. For a reused window, the
            // bar type is changed only when it differs from the current market's type; a new
            // window gets its type at creation.
            if (_formTurnoverHis == null || _formTurnoverHis.IsDisposed)
            {
                _formTurnoverHis = new FormTurnoverHis(this.MarketType == MarketType.HK ? BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS : BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS);
            }
            else
            {
                switch (this.MarketType)
                {
                    case MarketType.HK:
                        if (_formTurnoverHis.BarType != BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS)
                        {
                            _formTurnoverHis.BarType = BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS;
                        }
                        break;
                    case MarketType.Futures:
                        if (_formTurnoverHis.BarType != BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS)
                        {
                            _formTurnoverHis.BarType = BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS;
                        }
                        break;
                }
            }

            // The picked date is loaded before the window is shown.
            _formTurnoverHis.Calendar_DateSelected(dateTime);
            if (_formTurnoverHis.WindowState == FormWindowState.Minimized)
            {
                _formTurnoverHis.WindowState = FormWindowState.Normal;
            }
            _formTurnoverHis.Show();
            _formTurnoverHis.Focus();
            // Placed flush against this form's right edge, at the same top.
            _formTurnoverHis.Location = new Point(Location.X + Width, Location.Y);
        }
        private void _calendarPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Moving over the calendar clears any hover state left on either market button.
            if (_barBtn.BtnHkStocks.MouseEntered || _barBtn.BtnFutures.MouseEntered)
            {
                _barBtn.BtnHkStocks.MouseEntered = _barBtn.BtnFutures.MouseEntered = false;
            }
        }

        private void _btnExportToExcel_Click(object sender, EventArgs e)
        {
        }
        protected override void AddBackground(Graphics g)
        {
            base.AddBackground(g);
            using (var b = new SolidBrush(CustomColor.CrSummaryBack))
            {
                // Header strip from y 30 to y 60, directly above the calendar at y 60.
                g.FillRectangle(b, 4, 30, ClientRectangle.Width - 8, 30);
            }
            this._barBtn.Draw(g, new Rectangle(4, 34, 136, 26));
            // The export area is recomputed on each paint, 136 pixels in from the right edge and 3
            // pixels below the calendar's top.
            _exportBtnRectangle = new Rectangle(ClientRectangle.Width - 136, _calendarPanel.Top + 3, 130, 19);
        }
    }
}
