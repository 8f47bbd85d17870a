/*
 * Shows a trader management window with a market switch between futures and Hong Kong stocks, a
 * summary bar, a paged table with one row per trader, and page controls. Each trader row can
 * expand into a sub-table of that trader's positions. Requests run on the thread pool through the
 * HsOmsTrade singleton; the AppEvent handlers then read its fields, and RefreshTable rebuilds the
 * rows and the position cache. The BarType setter resets the buttons, table and pagination, so it
 * must run after they exist. Expansion state is kept in the table's SecondTableDic (row index to
 * position count) together with DicExpandBtn (account text to expand button).
 */
using GALMEZA.Common;
using GALMEZA.Common.ExtensionMethod;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.ButtonGroup;
using GALMEZA.Control.Pagination;
using GALMEZA.Service;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Helper;
using GALMEZA.Service.Market.Abstract.Update;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.Storage;
using GALMEZA.Service.Storage.Model;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using GALMEZA.UI.Core.GenerationInterface;
using GALMEZA.UI.Windows.Forms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using VTradeBoss.Component;
using VTradeBoss.Component.Popup;
using VTradeBoss.Component.Popup.Market;
using VTradeBoss.Component.Popup.Trades;
using VTradeBoss.Logic.Logic.CTP;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// Paints the market buttons, summary bar, expand-all button, table and pagination itself in
    /// AddBackground, each into a fixed rectangle on every paint.
    /// </summary>
    class FormTradersManage : DefForm
    {
        #region property
        /// <summary>
        /// Switching the market resets the whole view. Focus moves to the matching market button,
        /// the table and header list follow the market, and a new summary bar is built. The pager
        /// goes back to its first page, and rows, cached positions and detail buttons are dropped
        /// before the bar is refilled. A value other than the two handled types skips the switch
        /// body but still runs every reset after it.
        /// </summary>
        public BarFactory.BarType BarType
        {
            get { return _barType; }
            set
            {
                _barType = value;
                switch (_barType)
                {
                    //期货
                    case global::GALMEZA.Control.Bar.BarFactory.BarType.FuturesBar:
                        // _btnCurType must be non-null here; the constructor sets it to the HK
                        // button before the first assignment of BarType.
                        _btnCurType.Focused = false;
                        _btnCurType = (_barBtn.BtnFutures as DrwButton);
                        _btnCurType.Focused = true;
                        this._tradersTable.MarketType = MarketType.Futures;
                        // Eight header cells; a futures sub-row draws eight values with the
                        // direction third, and header or value k uses offset[k+1].
                        this._header = new string[]
                        {
                            "合约",
                            "名称",
                            "方向",
                            "平均进价",
                            "持仓成本",
                            "持仓股数",
                            "总费用",
                            "浮动盈亏", };
                        break;
                    //港股
                    case global::GALMEZA.Control.Bar.BarFactory.BarType.HnBar:
                        _btnCurType.Focused = false;
                        _btnCurType = (_barBtn.BtnHkStocks as DrwButton);
                        _btnCurType.Focused = true;
                        this._tradersTable.MarketType = MarketType.HK;
                        // Seven header cells, matching the seven values an HK sub-row draws.
                        this._header = new string[]
                        {
                            "股票代码",
                            "股票名称",
                            "平均进价",
                            "持仓成本",
                            "持仓股数",
                            "总费用",
                            "浮动盈亏"
                        };
                        break;
                }

                // The new bar starts empty; SetBar at the end of this setter fills it.
                _baseBar = BarFactory.MainBar(_barType);
                _pagination.CurrentPage = _pagination.FirstPage;
                // The table rows, their cached positions and the child-button map are cleared
                // under the same lock RefreshTable uses when it replaces the rows.
                lock (_tradersTable.magTable.DickLocker)
                {
                    _tableSource.Clear();
                    _dicTrader2Position.Clear();
                    // Detail buttons are unsubscribed before the map is cleared, so the dropped
                    // buttons no longer call TraderDetailsAll_Click.
                    _tradersTable.ListTraderBtn_Child.Values.ToList().ForEach(x =>
                    {
                        x.ForEach(y =>
                        {
                            y.Click -= this.TraderDetailsAll_Click;
                        });
                    });
                    _tradersTable.ListTraderBtn_Child.Clear();
                }
                // Setting _isExpand to true first makes ExpandAll_Click flip it to false, so every
                // switch ends collapsed: sub-tables cleared, expand icons reset and the button
                // back to its expand-all label.
                _isExpand = true;
                ExpandAll_Click(_btnExpandAll, new EventArgs());
                SetBar();
            }
        }
        #endregion property

        #region 常量
        /// <summary>
        /// Starts as the HK type; the constructor's BarType assignment replaces it and triggers the
        /// full reset.
        /// </summary>
        private BarFactory.BarType _barType = BarFactory.BarType.HnBar;
        private BaseBar _baseBar;
        private BarBtn _barBtn;
        private DrwButton _btnCurType;
        private readonly DrwButton _btnExpandAll;
        /// <summary>
        /// Area of the summary bar; OnResize keeps its left edge at 8 and its width at the form
        /// width minus 14.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 60, 786, 112);
        private readonly object lockerForTableSourace = new object();
        private readonly CmptTradersManage _tradersTable;
        /// <summary>
        /// Shared trade service; requests go through it and results are read back from its fields
        /// (mapHsTodayDealerTrade, hsTodayDealerTrade, hsDealerPosition, hsTodayTradeOverview).
        /// </summary>
        private readonly HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        /// <summary>
        /// Rows the table draws; this same list instance is given to magTable.DataSource, so it is
        /// cleared and refilled in place under DickLocker rather than replaced.
        /// </summary>
        private readonly List<TradersManage> _tableSource;
        /// <summary>
        /// Dealer account number to that trader's positions, for traders with at least one position
        /// in the last refresh; expanding a row takes its sub-row count from here.
        /// </summary>
        private readonly Dictionary<decimal, List<PositionManage>> _dicTrader2Position;
        /// <summary>
        /// _imgDetail is the collapsed expand icon and _imgDetail_S the expanded one.
        /// </summary>
        private readonly Image _imgDetail;
        private readonly Image _imgDetail_S;

        /// <summary>
        /// Rows requested per page from the service.
        /// </summary>
        private int pageSize = 20;
        /// <summary>
        /// True while expand-all is in its expanded state; ExpandAll_Click flips it.
        /// </summary>
        private bool _isExpand = false;
        /// <summary>
        /// Page sent with each dealer trade request; starts at 1 and follows PageChanged.
        /// </summary>
        private int _currentPage;
        private int _lastPage;
        private readonly Pagination _pagination;
        /// <summary>
        /// Serialises RefreshTable; DickLocker is only ever taken inside it, never the other way
        /// round.
        /// </summary>
        private object lockRefreshTable = new object();
        /// <summary>
        /// Sub-table header texts for the current market, set by BarType.
        /// </summary>
        private string[] _header;
        #endregion 常量

        /// <summary>
        /// Builds the buttons, table and pager, installs the table drawing callbacks, then assigns
        /// BarType, which needs _btnCurType, _tradersTable, _pagination and _btnExpandAll already
        /// set. Events are subscribed and the first two requests sent last; FormClosing undoes the
        /// subscriptions.
        /// </summary>
        public FormTradersManage(BarFactory.BarType barType)
        {
            Text = "交易员管理";
            MinimumSize = new Size(800, 484);
            BackColor = Color.FromArgb(27, 27, 27);
            GroupId = '*';
            Icon = Icon.FromHandle(VTradeBoss.Properties.Resources.icon_Traders.GetHicon());
            FormClosing += FormTradersManage_FormClosing;
            this._currentPage = 1;
            this._isExpand = false;
            this._tableSource = new List<TradersManage>();

            this._imgDetail = Properties.Resources.icon_condition_manage_detail_small;
            this._imgDetail_S = Properties.Resources.icon_condition_manage_detail_small_s;
            this._dicTrader2Position = new Dictionary<decimal, List<PositionManage>>();

            _tradersTable = new CmptTradersManage(this);

            this._pagination = new Pagination(this);

            BarFactory f = new BarFactory(this);

            _barBtn = new BarBtn(this);
            // Each market button carries its BarType in Tag; SwitchType_Click parses it back from
            // the tag's text.
            _barBtn.BtnFutures.Tag = BarFactory.BarType.FuturesBar;
            _barBtn.BtnFutures.Click += this.SwitchType_Click;
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.HnBar;
            _barBtn.BtnHkStocks.Click += this.SwitchType_Click;
            // Must be set before BarType is assigned below, since the setter clears this button's
            // focus.
            _btnCurType = _barBtn.BtnHkStocks;

            _btnExpandAll = new DrwButton(this)
            {
                Text = "全部展开",
                ForeColor = CustomColor.CrBtnFore,
                IsFillet = false
            };
            _btnExpandAll.BackColor = _btnExpandAll.FocusedBgColor = CustomColor.CrBtnBack;
            _btnExpandAll.MouseEnteredFont = _btnExpandAll.FocusedFont = _btnExpandAll.Font = CustomFont.BtnFontBold;

            _btnExpandAll.Click += ExpandAll_Click;

            // Bound to the list instance, so later in-place edits of _tableSource show up without
            // rebinding.
            _tradersTable.magTable.DataSource = _tableSource;
            // Column 8 shows a dash for futures, checked before any row lookup. Otherwise a trader
            // with no expand button gets an empty string. In column 0 the button is drawn in a 15
            // by 15 box at x 12, 5 pixels below the cell top; a cell starting at y 220 puts it at
            // (12, 225).
            _tradersTable.magTable.CustomDrawCell = (row, col, traders, rctDrw, _, g) =>
            {
                //期货持仓均价不存在
                if (_tradersTable.MarketType == MarketType.Futures && col == 8) return "-";

                if (!_tradersTable.DicExpandBtn.ContainsKey(traders.AccountDealer.ToString())) return String.Empty;

                if (col == 0)
                {
                    rctDrw.Width = 15;
                    rctDrw.Height = 15;
                    rctDrw.X = 12;
                    rctDrw.Y = rctDrw.Y + 5;

                    _tradersTable.DicExpandBtn[traders.AccountDealer.ToString()].Draw(g, Rectangle.Round(rctDrw));
                }
                return String.Empty;
            };

            // Draws one line of a trader's sub-table: sIdx -1 is the header, any other sIdx is
            // position row sIdx. offset holds column widths; entry 0 is skipped. Nothing is drawn
            // when the table is empty, the trader has no cached positions, or its ListCondition is
            // empty.
            _tradersTable.magTable.SecondTableExpand = (rIdx, sIdx, rct, offset, g) =>
            {
                if (_tableSource == null || _tableSource.Count == 0) return;
                decimal acc = _tableSource[rIdx].AccountDealer;
                if (!_dicTrader2Position.Keys.Contains(acc)) return;

                //设置offset
                int padLeft = 6;
                List<GALMEZA.Service.VTrade.BossModel.PositionManage> ConditionsList = _tableSource[rIdx].ListCondition;
                if (ConditionsList == null || ConditionsList.Count < 1) return;

                // rctHeader starts 10 pixels inside the row and moves right one column width per
                // cell, carrying the x position from cell to cell.
                RectangleF rctHeader = new RectangleF(rct.X + 10, rct.Y, rct.Width - 20, rct.Height);
                int padLeftRow = 2;
                float colWidth = offset[0];
                if (sIdx == -1)
                {
                    //画边框
                    var pathEdge = DrawUtil.DrawRoundRect(rct.X + padLeft / 2 - 1, rct.Y - 1, rct.Width - padLeft + 1, rctHeader.Height, 2, DrawUtil.RoundPos.TopLeft | DrawUtil.RoundPos.TopRight);
                    if (pathEdge != null)
                    {
                        using (var pen = new Pen(Color.FromArgb(59, 57, 57)))
                        {
                            g.DrawPath(pen, pathEdge);
                        }
                    }
                    int i = 0;
                    using (SolidBrush sb = new SolidBrush(CustomColor.CrSubListHeader))
                    {
                        // The header band is filled 23 pixels high whatever rct.Height is.
                        g.FillRectangle(sb, rct.X + padLeft / 2, rct.Y, rct.Width - padLeft, 23);
                    }
                    using (SolidBrush b = new SolidBrush(CustomColor.CrSummaryValue))
                    {
                        foreach (var txt in _header)
                        {
                            colWidth = offset[i + 1];
                            var txt1 = txt;
                            var font = CustomFont.TextFont;
                            var sionTxt1 = g.MeasureString(txt1, font).Width;
                            var txtHeigh = g.MeasureString(txt1, font).Height;
                            // Centres the text in its column, then shifts it 10 pixels left;
                            // column left 100, width 80, text width 30 gives 2 + 100 + 40 - 15 -
                            // 10 = 117.
                            var XTxt = padLeftRow + rctHeader.Left + colWidth / 2 - sionTxt1 / 2 - 10;
                            var YTxt = rctHeader.Top + rctHeader.Height / 2 - txtHeigh / 2;

                            g.DrawString(txt, font, b, new PointF(XTxt, YTxt));

                            rctHeader.Offset(colWidth, 0);
                            i++;
                        }
                    }
                }
                else
                {
                    // Background alternates by sub-row index.
                    using (SolidBrush sb = new SolidBrush(sIdx % 2 == 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
                    {
                        g.FillRectangle(sb, rct.X + padLeft / 2, rct.Y, rct.Width - padLeft, rct.Height);
                    }
                    using (SolidBrush b = new SolidBrush(Color.White))
                    {
                        var font = CustomFont.TextFont;
                        // One character is measured to get a single line height shared by every
                        // cell in the row.
                        var txtHeigh = g.MeasureString("华", font).Height;
                        var YTxt = rctHeader.Top + rctHeader.Height / 2 - txtHeigh / 2;
                        int i = 1;
                        colWidth = offset[i];
                        // Value cells use the form's left padding as their offset, while header
                        // cells use padLeftRow.
                        DrwConditionRow(ConditionsList[sIdx].Symbol, base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);
                        i++;
                        colWidth = offset[i];
                        DrwConditionRow(ConditionsList[sIdx].StockName, base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);
                        i++;
                        if (BarType == BarFactory.BarType.FuturesBar)
                        {
                            // Only futures rows have this extra direction cell, third as in the
                            // futures headers; the cells after it move one column right.
                            colWidth = offset[i];
                            DrwConditionRow(ConditionsList[sIdx].Side, base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);
                            i++;
                        }
                        colWidth = offset[i];
                        DrwConditionRow(ConditionsList[sIdx].AvgPrice, base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);

                        i++;
                        colWidth = offset[i];
                        DrwConditionRow(ConditionsList[sIdx].CostPrice.ToString(), base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);

                        i++;
                        colWidth = offset[i];
                        var amount = ConditionsList[sIdx].Amount;
                        DrwConditionRow(amount.ToString(), base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);

                        i++;
                        colWidth = offset[i];
                        DrwConditionRow(ConditionsList[sIdx].Fee, base.Padding.Left, YTxt, colWidth, ref rctHeader, font, b, g);

                        i++;
                        colWidth = offset[i];
                        // Balance holds the profit already formatted with N2 group separators; it
                        // is parsed back so its sign can choose the up or down colour.
                        decimal balance = decimal.Parse(ConditionsList[sIdx].Balance);
                        using (var sbtextcolor = new SolidBrush(this._tradersTable.GetUpDownColor(balance, this._tradersTable.magTable.ForeColor)))
                        {
                            DrwConditionRow(balance.ToString(), base.Padding.Left, YTxt, colWidth, ref rctHeader, font, sbtextcolor, g);
                        }
                    }

                    //表格边线
                    using (var pen = new Pen(Color.FromArgb(59, 57, 57), 1))
                    {
                        // Left and right edges are drawn on each row so they join into continuous
                        // side borders.
                        g.DrawLine(pen,
                            new PointF(rct.X + padLeft / 2 - 1, rctHeader.Y - 1), new PointF(rct.X + padLeft / 2 - 1, rctHeader.Y + rctHeader.Height));
                        g.DrawLine(pen,
                            new PointF(rct.Right - padLeft / 2, rctHeader.Y - 1), new PointF(rct.Right - padLeft / 2, rctHeader.Y + rctHeader.Height));
                        // The bottom edge is drawn only on the row whose index equals the stored
                        // count minus one; a count of 3 closes the table after sIdx 2.
                        if (_tradersTable.magTable.SecondTableDic.Keys.Contains(rIdx) && _tradersTable.magTable.SecondTableDic[rIdx] - 1 == sIdx) //最后一行
                            g.DrawLine(pen, new PointF(rct.X + padLeft / 2, rctHeader.Y + rctHeader.Height), new PointF(rct.Right - padLeft / 2, rctHeader.Y + rctHeader.Height));

                    }
                }
            };

            // Colours column 2 by the sign of the day's net profit and column 7 by the position
            // profit; every other column is light grey. Both values are N2-formatted text parsed
            // back here.
            _tradersTable.magTable.CustomCellColor = (row, col, trader) =>
            {
                switch (col)
                {
                    case 2:
                        return _tradersTable.GetUpDownColor(decimal.Parse(trader.NetPl));
                    case 7:
                        return _tradersTable.GetUpDownColor(decimal.Parse(trader.positionProfit));
                    default: return Color.FromArgb(241, 241, 241);
                }
            };

            // Page changes clear the expansion state and request the new page.
            this._pagination.PageChanged += this._pagination_PageChanged;

            // Runs the full market reset and the first SetBar for the requested type.
            BarType = barType;

            AppEvent.HsTodayTradeOverviewChanged += this.HsTodayTradeOverview_Changed;
            AppEvent.HsTodayDealerTradeChanged += this.HsTodayDealerTrade_Changed;
            AppEvent.HsDealerPositionChanged += this.HsDealerPosition_Changed;
            // Flags the service as having this window open; FormClosing clears it.
            this.hsOmsTrade.isOpenTrade = true;
            // Both requests run in the background; the handlers subscribed above rebuild the table
            // and bar from the service's fields.
            this.GetTodayDealerTrade();
            this.GetHsTodayTradeOverview();
        }

        /// <summary>
        /// Sends the overview request, for the HK market, on the thread pool; as an async void
        /// method the caller continues without waiting for it.
        /// </summary>
        private async void GetHsTodayTradeOverview()
        {
            await Task.Run(() =>
            {
                this.hsOmsTrade.GetHsTodayTradeOverview(MarketType.HK);
            });
        }

        /// <summary>
        /// Refills the summary bar from hsOmsTrade; the event arguments are not used.
        /// </summary>
        private void HsTodayTradeOverview_Changed(MarketType marketType, string status)
        {
            this.SetBar();
        }
        
        /// <summary>
        /// Does nothing until the service holds a trade map; otherwise copies its total page count
        /// into the pager and rebuilds the rows. RefreshTable reads its inputs from hsOmsTrade, so
        /// null is passed for both parameters.
        /// </summary>
        private async void HsTodayDealerTrade_Changed(MarketType marketType, string status)
        {
            if (this.hsOmsTrade.mapHsTodayDealerTrade == null) return;
            _pagination.LastPage = this.hsOmsTrade.mapHsTodayDealerTrade.totalPages;
            this.RefreshTable(null, null);
        }

        /// <summary>
        /// A position update rebuilds the whole table, since positions are merged into the trader
        /// rows there.
        /// </summary>
        private void HsDealerPosition_Changed(MarketType marketType, string status)
        {
            this.RefreshTable(null, null);
        }

        /// <summary>
        /// Draws one cell centred in a column of width colWidth, less a 10 pixel shift, then moves
        /// rect right by colWidth through the ref parameter so the next call starts at the next
        /// column. padLeft 0, rect.Left 50, colWidth 60 and text width 20 give x = 50 + 30 - 10 -
        /// 10 = 60.
        /// </summary>
        private void DrwConditionRow(string txt, int padLeft, float txtY, float colWidth, ref RectangleF rect, Font f, Brush b, Graphics g)
        {
            var txtWidth = g.MeasureString(txt, f).Width;
            var XTxt = padLeft + rect.Left + colWidth / 2 - txtWidth / 2 - 10;
            g.DrawString(txt, f, b, new PointF(XTxt, txtY));

            rect.Offset(colWidth, 0);
        }

        /// <summary>
        /// Reads the target type from the button's Tag text and assigns it only when it differs, so
        /// clicking the active market does not reset the view. Tag text that does not parse leaves
        /// everything unchanged.
        /// </summary>
        private void SwitchType_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            global::GALMEZA.Control.Bar.BarFactory.BarType barType = this.BarType;

            if (Enum.TryParse<global::GALMEZA.Control.Bar.BarFactory.BarType>(btn.Tag.ToString(), out barType))
            {
                if (this.BarType == barType) return;
                else
                {
                    this.BarType = barType;
                }
            }
        }

        #region override
        /// <summary>
        /// Keeps the summary bar's width tracking the form: a 1000 pixel wide form gives a 986
        /// pixel bar, and the initial 786 matches the 800 pixel minimum width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            _baseBarRct = new Rectangle(8, 60, this.Width - 14, 112);
        }

        /// <summary>
        /// Presses inside either market button's client rectangle are kept from the base form;
        /// every other press reaches it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!_barBtn.BtnFutures.ClientRectangle.Contains(e.Location))
            {
                if (!_barBtn.BtnHkStocks.ClientRectangle.Contains(e.Location))
                {
                    base.OnMouseDown(e);
                }
            }

        }

        #endregion override

        #region evnet
        /// <summary>
        /// Opens the details window from a button whose Tag has at least two '-'-separated parts. A
        /// Tag of "A-B" passes "A" and "B", extra parts are ignored, and a Tag without '-' does
        /// nothing.
        /// </summary>
        private void TraderDetailsAll_Click(object sender, EventArgs e)
        {
            var ctrl = sender as DrwButton;
            if (ctrl == null) return;

            var country = ctrl.Tag?.ToString();
            if (string.IsNullOrEmpty(country)) return;

            string[] arr = country.Split('-');
            if (arr == null || arr.Length < 2) return;

            FormTraderDetails.NewAndShow(arr[0], arr[1], this._tradersTable.MarketType);
        }

        private void StockDetailsAll_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles one trader's sub-table. The row comes from the Tag text before any comma, which
        /// AddOperateBtn sets to the row index. A row already in SecondTableDic is removed and
        /// collapsed. Otherwise the row is opened with its cached position count, or left alone if
        /// the trader has nothing cached.
        /// </summary>
        private void Expand_Click(object sender, EventArgs e)
        {
            DrwButton btnExpand = sender as DrwButton;
            int row = Convert.ToInt32(btnExpand.Tag.ToString().Split(',')[0]);
            bool b = true;
            foreach (int key in _tradersTable.magTable.SecondTableDic.Keys)
            {
                if (key == row)
                {
                    _tradersTable.magTable.SecondTableDic.TryRemove(key, out _);
                    b = false;
                    break;
                }
            }
            // The account is read from whichever row is currently at that index in the table's
            // data source.
            var account = _tradersTable.magTable.DataSource.ToList()[row].AccountDealer;
            if (b)
            {
                if (!_dicTrader2Position.ContainsKey(account)) return;
                _tradersTable.magTable.SecondTableDic[row] = _dicTrader2Position[account].Count;
                // The expanded icon marks the open row; CalcScrollHeight now counts its sub-rows.
                _tradersTable.DicExpandBtn[account.ToString()].Icon = _imgDetail_S;
            }
            else
            {
                _tradersTable.DicExpandBtn[account.ToString()].Icon = _imgDetail;
                // Collapsing also requests the current page again, so the rows are rebuilt from
                // fresh data.
                this.GetTodayDealerTrade();
            }
            // The number of drawn rows changed, so the scroll height function is set again.
            ResetScrollY();
        }

        /// <summary>
        /// Requests the current page of HK dealer trades, pageSize rows, on the thread pool;
        /// RefreshTable later reads the results from hsOmsTrade.
        /// </summary>
        private async void GetTodayDealerTrade()
        {
            await Task.Run(() =>
                {
                    this.hsOmsTrade.GetHsTodayDealerTrade(MarketType.HK, this._currentPage, pageSize);
                });
        }

        /// <summary>
        /// Flips _isExpand and applies it to every trader. Expanding opens a sub-table for each
        /// cached trader at its row in _tableSource and requests fresh data. Collapsing clears all
        /// sub-tables and resets every expand icon. The sender must be a DrwButton, since its text
        /// switches between the two labels.
        /// </summary>
        private void ExpandAll_Click(object sender, EventArgs e)
        {
            DrwButton btnExpand = sender as DrwButton;
            _isExpand = !_isExpand;

            if (_isExpand)
            {
                foreach (var item in _dicTrader2Position)
                {
                    // The row is found by account number, not by order in the cache.
                    int idx = _tableSource.FindIndex(a => a.AccountDealer == item.Key);
                    _tradersTable.magTable.SecondTableDic[idx] = item.Value.Count;
                    _tradersTable.DicExpandBtn[item.Key.ToString()].Icon = _imgDetail_S;
                }
                this.GetTodayDealerTrade();
                btnExpand.Text = "全部收起";
            }
            else
            {
                _tradersTable.magTable.SecondTableDic.Clear();
                foreach (DrwButton btn in _tradersTable.DicExpandBtn.Values)
                {
                    btn.Icon = _imgDetail;
                }
                btnExpand.Text = "全部展开";
            }
            ResetScrollY();
            _tradersTable.magTable.Invalidate();
        }

        /// <summary>
        /// 刷新交易员详情列表
        /// </summary>
        /// <param name="hsTodayDealerTrades"></param>
        /// <param name="hsDealerPositions"></param>
        private void RefreshTable(List<HsTodayDealerTrade> hsTodayDealerTrades, List<HsDealerPosition> hsDealerPositions)
        {
            try
            {
                // lockRefreshTable is held for the whole rebuild; DickLocker is taken inside it
                // only for the swap.
                lock (this.lockRefreshTable)
                {
                    //服务器未发送相关数据包数据，不解析
                    if (this.hsOmsTrade.mapHsTodayDealerTrade == null) return;

                    hsTodayDealerTrades = this.hsOmsTrade.hsTodayDealerTrade;
                    hsDealerPositions = this.hsOmsTrade.hsDealerPosition;
                    if (hsTodayDealerTrades == null || hsDealerPositions == null) return;

                    int rowIdx = 0;
                    _tradersTable.SetBossInfo();
                    // Page count is refreshed on every rebuild so the pager stays in step with the
                    // service.
                    this._pagination.LastPage = this.hsOmsTrade.mapHsTodayDealerTrade.totalPages;


                    List<TradersManage> manages = new List<TradersManage>();
                    foreach (HsTodayDealerTrade Tdt in hsTodayDealerTrades)
                    {
                        TradersManage traders = new TradersManage()
                        {
                            ListCondition = new List<PositionManage>(),
                        };
                        // 同一交易员组装ListCondition
                        bool isFirst = true;
                        // Positions are matched to the trader by dealerAccountId; a trader with
                        // none keeps an empty list.
                        foreach (HsDealerPosition Tdp in hsDealerPositions)
                        {
                            if (Tdp.dealerAccountId != Tdt.dealerAccountId) continue;
                            //第一次循环重新创建
                            if (isFirst)
                            {
                                traders.ListCondition = new List<PositionManage>();
                            }
                            PositionManage condition = new PositionManage();
                            condition.Amount = Tdp.longQty;
                            condition.Symbol = Tdp.stockCode;
                            condition.StockName = Tdp.stockName;
                            // A null cost price counts as 0.
                            decimal costPrice = Tdp.costPrice == null ? 0 : decimal.Parse(Tdp.costPrice);
                            condition.AvgPrice = Tdp.deliverPrice.ToString();

                            condition.CostPrice = costPrice;
                            condition.Balance = Tdp.positionProfit.ToString("N2");
                            condition.MarketValue = Tdp.costValue;
                            condition.Fee = Tdp.dealerDeliverFee.ToString("N2");//总费用
                            traders.ListCondition.Add(condition);

                            isFirst = false;
                        }

                        // HsDealerPosition(交易员的持仓)和交易员基本信息无关系；当采用交易员账户号关联
                        if (this.hsOmsTrade.hsAccountDealers != null)
                        {
                            // Name and account are filled only when the service holds its dealer
                            // account list; otherwise AccountDealer keeps its default value.
                            traders.AccountNName = Tdt.dealerBasicInfo;
                            traders.AccountDealer = Tdt.dealerAccount;
                        }

                        // Summary values are stored as formatted text: N2 for money, N0 for traded
                        // volume.
                        traders.NetPl = Tdt.dayNetProfit.ToString("N2");
                        traders.TradeCount = Tdt.dealerTradingCount;
                        traders.TotalVolume = Tdt.dealerTradingAmount.ToString("N0");
                        traders.TotalFee = Tdt.dealerTotalFee.ToString("N2");
                        traders.MarkerValue = Tdt.marketValue.ToString("N2");
                        traders.positionProfit = Tdt.positionProfit.ToString("N2");

                        // Rows are keyed by account: a later trade entry for the same account
                        // replaces the earlier row and keeps its place in the list.
                        int idx = manages.FindIndex(a => a.AccountDealer == traders.AccountDealer);
                        if (idx < 0)
                        {
                            manages.Add(traders);
                        }
                        else
                        {
                            manages[idx] = traders;
                        }

                        // A trader with positions gets an expand button and a cache entry; one
                        // whose positions are gone loses both, so its row can no longer expand.
                        if (traders.ListCondition.Count > 0)
                        {
                            if (!_tradersTable.DicExpandBtn.Keys.Contains(traders.AccountDealer.ToString()))
                            {
                                int rowtemp = rowIdx;
                                // The button is made once per account, and its Tag keeps the loop
                                // index counted when it was created.
                                this.AddOperateBtn(rowIdx, traders.AccountDealer.ToString());
                            }

                            if (_dicTrader2Position.Keys.Contains(traders.AccountDealer))
                                this._dicTrader2Position[traders.AccountDealer] = traders.ListCondition;
                            else
                                // 缓存TradersManage.ConditionsList
                                this._dicTrader2Position.Add(traders.AccountDealer, traders.ListCondition);
                        }
                        else
                        {
                            _tradersTable.DicExpandBtn.Remove(traders.AccountDealer.ToString());
                            _dicTrader2Position.Remove(traders.AccountDealer);
                        }

                        rowIdx++;
                    }

                    //删除当前行号
                    List<decimal> rowRemove = new List<decimal>();
                    // Accounts cached earlier but absent from this trade list are collected first
                    // and removed after the loop, which keeps the enumeration valid.
                    foreach (var item in _dicTrader2Position)
                    {
                        var temp = hsTodayDealerTrades.FindIndex(a => a.dealerAccount == item.Key);
                        if (temp < 0)
                        {
                            rowRemove.Add(item.Key);
                            if (_tradersTable.DicExpandBtn.Keys.Contains(item.Key.ToString()))
                            {
                                _tradersTable.DicExpandBtn[item.Key.ToString()].Click -= this.Expand_Click;
                                _tradersTable.DicExpandBtn.Remove(item.Key.ToString());
                            }

                            // The vanished trader's row is its row in the table as last shown.
                            int idx = _tableSource.FindIndex(a => a.AccountDealer == item.Key);
                            // TryRemove with a key not present, including -1 when the account is
                            // not in the table, changes nothing.
                            _tradersTable.magTable.SecondTableDic.TryRemove(idx, out _);
                        }
                    }
                    foreach (var key in rowRemove)
                    {

                        _dicTrader2Position.Remove(key);
                    }

                    // 统计详情列表行数
                    ConcurrentDictionary<int, int> dicSecondTableRow = _tradersTable.magTable.SecondTableDic;
                    if (dicSecondTableRow != null)
                    {
                        // Each open sub-table's count is refreshed from the new rows, so a trader
                        // who gained or lost positions stays open at the new size; the key is used
                        // as an index into manages.
                        for (int i = 0; i < dicSecondTableRow.Keys.Count; i++)
                        {
                            int key = dicSecondTableRow.Keys.ElementAt(i);
                            _tradersTable.magTable.SecondTableDic[key] = manages[key].ListCondition.Count;
                        }
                    }

                    lock (_tradersTable.magTable.DickLocker)
                    {
                        // The list is refilled in place so magTable.DataSource keeps pointing at
                        // it.
                        _tableSource.Clear();
                        _tableSource.AddRange(manages);
                        this.ResetScrollY();
                        _tradersTable.magTable.Invalidate();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and not rethrown, so the event handler that
                // called this carries on.
                Logger.Singleton.Warn($"刷新异常列表异常{e}");
            }
        }

        //生成详情行按钮
        private void AddDicPosition(TradersManage traders)
        {
            // Creates one detail button per position, labelled with the stock name and tagged
            // "symbol-name", grouped under the trader's account in ListStockNamBtn_Child. It then
            // caches the positions; a trader with no positions is skipped entirely.
            if (!traders.ListCondition.Any()) { return; }
            foreach (PositionManage condition in traders.ListCondition)
            {
                var BtnDetail = InitDetailsBtn();
                BtnDetail.Text = condition.StockName;
                BtnDetail.Tag = $"{condition.Symbol}-{condition.StockName}";

                //股票名称
                if (!_tradersTable.ListStockNamBtn_Child.Keys.Contains(traders.AccountDealer.ToString()))
                {
                    List<DrwButton> ll = new List<DrwButton>();
                    _tradersTable.ListStockNamBtn_Child.Add(traders.AccountDealer.ToString(), ll);
                }

                _tradersTable.ListStockNamBtn_Child[traders.AccountDealer.ToString()].Add(BtnDetail);
            }
            // 缓存TradersManage.ConditionsList
            _dicTrader2Position[traders.AccountDealer] = traders.ListCondition;
        }

        /// <summary>
        /// Undoes the constructor: clears the open flag on the service and unsubscribes the three
        /// AppEvent handlers, so the closed form is no longer refreshed, then calls the table's
        /// CloseEvent.
        /// </summary>
        private void FormTradersManage_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.hsOmsTrade.isOpenTrade = false;
            AppEvent.HsTodayTradeOverviewChanged -= this.HsTodayTradeOverview_Changed;
            AppEvent.HsTodayDealerTradeChanged -= this.HsTodayDealerTrade_Changed;
            AppEvent.HsDealerPositionChanged -= this.HsDealerPosition_Changed;
            _tradersTable.CloseEvent();
        }
        #endregion evnet

        #region 数据请求相关interface

        /// <summary>
        /// A new page drops all expansion state, the expand and detail buttons (unsubscribing their
        /// clicks) and the cached positions, then requests the page. The rows themselves stay until
        /// RefreshTable replaces them.
        /// </summary>
        private void _pagination_PageChanged(int page)
        {
            this._currentPage = page;
            _dicTrader2Position.Clear();
            _tradersTable.DicExpandBtn.Values.ToList().ForEach(x =>
            {
                x.Click -= this.Expand_Click;
            });
            _tradersTable.DicExpandBtn.Clear();

            _tradersTable.ListTraderBtn_Child.Values.ToList().ForEach(x =>
            {
                x.ForEach(y =>
                {
                    y.Click -= this.TraderDetailsAll_Click;
                });
            });
            _tradersTable.ListTraderBtn_Child.Clear();

            this._tradersTable.magTable.SecondTableDic.Clear();

            this.GetTodayDealerTrade();
        }
        #endregion 网络请求相关interface
        
        #region 精细化UI控件
        /// <summary>
        /// Detail buttons are transparent in every state and use the text font, so only their text
        /// shows over the row.
        /// </summary>
        private DrwButton InitDetailsBtn()
        {
            //Bg
            var BtnDetail = new DrwButton(this)
            {
                ForeColor = CustomColor.CrBtnBack,
                MouseEnteredFrColor = VTradeBoss.Theme.CustomColor.CrTxtBtnEnter,
            };
            BtnDetail.FocusedBgColor = BtnDetail.BackColor = BtnDetail.MouseEnteredBgColor = Color.Transparent;
            BtnDetail.FocusedFont = BtnDetail.Font = BtnDetail.MouseEnteredFont = CustomFont.TextFont;
            return BtnDetail;
        }

        /// <summary>
        /// 全部展开Btn
        /// </summary>
        /// <param name="row"></param>
        /// <param name="tradersAcc"></param>
        private void AddOperateBtn(int row, string tradersAcc)
        {
            // The Tag holds the row index as text, read back by Expand_Click; RefreshTable checks
            // that the account has no button yet before calling this.
            DrwButton btn = new DrwButton(this)
            {
                Tag = row.ToString(),
                Icon = _imgDetail,
            };
            btn.Click += this.Expand_Click;
            btn.FocusedBgColor = btn.BackColor = btn.MouseEnteredBgColor = Color.Transparent;

            this._tradersTable.DicExpandBtn.Add(tradersAcc, btn);
        }

        #endregion 精细化UI控件

        #region 辅助函数
        /// <summary>
        /// 设置仪表条
        /// </summary>
        private void SetBar()
        {
            // Without permission for the selected market, every bar figure is zeroed and the
            // overview is not read.
            if ((_barType == global::GALMEZA.Control.Bar.BarFactory.BarType.HnBar && !VTradeLogin.HKStockPermission)
                || (_barType == global::GALMEZA.Control.Bar.BarFactory.BarType.FuturesBar && !VTradeFuturesLogin.FuturesPermission))
            {
                _baseBar["交易员数"] = 0;
                _baseBar["日交易笔数"] = 0;
                _baseBar["日盈亏(已平仓)"] = 0;
                _baseBar["分配购买力"] = 0;
                _baseBar["日交易总量"] = 0;
                _baseBar["日盈亏(含持仓)"] = 0;
                return;
            }

            decimal tempVal;
            // With no overview yet, the bar keeps its current values.
            HsTodayTradeOverview hsTodayTradeOverview = hsOmsTrade.hsTodayTradeOverview;
            if (hsTodayTradeOverview != null)
            {
                _baseBar["交易员数"] = hsTodayTradeOverview.haveDealerCount;
                _baseBar["日交易笔数"] = hsTodayTradeOverview.tradingCount;
                // Each money figure is turned into text and parsed back; text that does not parse
                // shows 0.00. For futures, the daily volume field gets decimal.MinValue instead of
                // the overview value.
                _baseBar["日盈亏(已平仓)"] = decimal.TryParse(hsTodayTradeOverview.noPositionProfit.ToString(), out tempVal) ? tempVal : 0.00M;
                _baseBar["分配购买力"] = decimal.TryParse(hsTodayTradeOverview.allocatedBalance.ToString(), out tempVal) ? tempVal : 0.00M;
                if (_barType == global::GALMEZA.Control.Bar.BarFactory.BarType.HnBar)
                {
                    _baseBar["日交易总量"] = hsTodayTradeOverview.tradingAmount;
                }
                else
                {
                    _baseBar["日交易总量"] = decimal.MinValue;
                }
                _baseBar["日盈亏(含持仓)"] = decimal.TryParse(hsTodayTradeOverview.dayNetProfit.ToString(), out tempVal) ? tempVal : 0.00M;
            }
        }
        #endregion 辅助函数

        #region 数据刷新函数

        /// <summary>
        /// Paints the form in fixed bands: summary background from y 30 (146 high), market buttons
        /// at (8, 35), summary bar in _baseBarRct, expand-all at y 186, table from y 220 to 35
        /// pixels above the bottom, pagination in the last 32 pixels. A client area 484 high gives
        /// a 229 pixel table and pagination at y 452.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            float width = base.ClientRectangle.Width, height = base.ClientRectangle.Height;
            int padLeftandRight = 4;

            using (var brush0 = new SolidBrush(CustomColor.CrSummaryBack))
            {
                g.FillRectangle(brush0, padLeftandRight, 30, width - padLeftandRight * 2, 146);
            }
            //画市场类型
            this._barBtn.Draw(g, new Rectangle(8, 35, 136, 26));
            using (var sb = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(sb, this._baseBarRct);
            }
            _baseBar.Draw(g, this._baseBarRct);
            _btnExpandAll.Draw(g, new Rectangle(12, 186, 90, 24));

            // The scroll height function is set again on each paint, so it reflects the current
            // rows and open sub-tables.
            ResetScrollY();
            _tradersTable.Draw(g, new Rectangle(padLeftandRight, 220, (int)width - padLeftandRight * 2, (int)height - 255));

            _pagination.Draw(g, new Rectangle(padLeftandRight, (int)height - 32, (int)width - padLeftandRight * 2, 20));
        }

        //设置滚动条总高度
        private float CalcScrollHeight()
        {
            // Total height is RowHeight times the main rows plus, for each open sub-table, its
            // position rows and one header row. 10 rows with two open sub-tables of 3 and 2
            // positions and RowHeight 30 give 30 * (10 + 5 + 2) = 510.
            int a = 0;
            if (_tradersTable.magTable.DataSource != null)
            {
                int b = 0;
                int count = 0;
                if (_tradersTable.magTable.SecondTableDic != null)
                {
                    foreach (var item in _tradersTable.magTable.SecondTableDic.Values)
                    {
                        b += item;
                        count++;
                    }
                }
                a = _tradersTable.magTable.RowHeight * (_tradersTable.magTable.DataSource.Count() + b + count);

            }
            return a;
        }

        /// <summary>
        /// Hands the scroll bar CalcScrollHeight as its height function; an exception while
        /// assigning it is logged as an error, not thrown.
        /// </summary>
        private void ResetScrollY()
        {
            //设置滚动条高度
            try
            {
                _tradersTable.magTable.ScrollY.CalcHeight = CalcScrollHeight;
            }
            catch (Exception e)
            {
                Logger.Singleton.Error($"设置滚动条异常:{e}");
            }
        }
        #endregion
    }
}
