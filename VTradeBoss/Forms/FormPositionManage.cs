/*
 * Shows a position management window for one market at a time, either HK stocks or futures: a
 * summary bar of today's trading figures, and a table of positions in which each row can expand
 * into per-trader sub-rows. Fetch requests go to the HsOmsTrade singleton on pool threads.
 * AppEvent change handlers then call SetBar or RefreshTable, which read the singleton's latest
 * lists. RefreshTable rebuilds the row list, the per-symbol expand buttons and the
 * symbol-to-traders map under lockRefreshTable. The expand handlers and the BarType setter take
 * the same lock, because they read and reset that shared state on the UI thread.
 */
using GALMEZA.Common;
using GALMEZA.Control.Bar;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using VTradeBoss.Component;
using VTradeBoss.Properties;
using VTradeBoss.Theme;

using Logger = GALMEZA.Common.Logs.Logger;

namespace VTradeBoss.Forms
{
    class FormPositionManage : DefForm
    {
        /// <summary>
        /// Summary bar for the current market. It is replaced by BarFactory.MainBar each time
        /// BarType changes, and its labelled values are written by SetBar.
        /// </summary>
        private BaseBar _baseBar;
        private BarBtn _barBtn;
        /// <summary>
        /// _btnCurType tracks the focused market button so that a switch can unfocus it before
        /// focusing the new one.
        /// </summary>
        private DrwButton _btnCurType, _btnExpandAll;
        private CmptPositionManage _positionTable;
        /// <summary>
        /// This same list instance is bound as the table's DataSource, so refreshes replace its
        /// contents in place rather than assigning a new list.
        /// </summary>
        private List<PositionManage> _tableSource;

        public BarFactory.BarType BarType
        {
            get => _barType;
            set
            {
                // Only HkStocks and Futures are handled below; any other value keeps the previous
                // focused button, market and header titles.
                _barType = value;
                switch (BarType)
                {
                    case BarFactory.BarType.HkStocks:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        // MarketType is set here so that the fetch calls made afterwards, which
                        // read _positionTable.MarketType, ask for the newly chosen market.
                        _positionTable.MarketType = MarketType.HK;
                        // Titles drawn in the header row of each expanded sub-table; the futures
                        // set has one more column, for position cost.
                        _header = new string[] { "交易账号", "平均进价", "持仓股数", "总费用", "浮动盈亏" };
                        break;
                    case BarFactory.BarType.Futures:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        _positionTable.MarketType = MarketType.Futures;
                        _header = new string[] { "交易账号", "平均进价", "持仓数量", "持仓成本", "总费用", "浮动盈亏" };
                        break;
                }
                _baseBar = BarFactory.MainBar(BarType);

                _positionTable.SetTableTitle();

                // Handlers are detached before the dictionaries are cleared. Otherwise the
                // discarded buttons would keep this form's handlers attached. The rows are rebuilt
                // for the new market by the next RefreshTable, whose lock is taken here too.
                lock (lockRefreshTable)
                lock (_positionTable.magTable.DickLocker)
                {
                    _positionTable.DicExpandBtn.ToList().ForEach(x => x.Value.Click -= ExpandBtn_Click);
                    _positionTable.DicExpandBtn.Clear();
                    _positionTable.ListStockNamBtn_Child.Values.ToList().ForEach(x => x.ForEach(y => y.Click -= StockDetailsAll_Click));
                    _positionTable.ListStockNamBtn_Child.Clear();
                    _positionTable.ListStockSymBtn_Child.Values.ToList().ForEach(x => x.ForEach(y => y.Click -= StockDetailsAll_Click));
                    _positionTable.ListStockSymBtn_Child.Clear();

                    _tableSource.Clear();

                }

                // _isExpand is forced to true so that the toggle inside BtnExpandAll_Click flips
                // it to false. That collapses every row, resets the button label and requests
                // fresh trader data for the new market.
                _isExpand = true;
                BtnExpandAll_Click(_btnExpandAll, new EventArgs());

                SetBar();
            }
        }
        BarFactory.BarType _barType = BarFactory.BarType.HkStocks;

        Rectangle _baseBarRct = new Rectangle(8, 60, 884, 112);
        private readonly object lockerForTableSourace = new object();

        /// <summary>
        /// Maps a Symbol+Side key to that position's trader list. RefreshTable fills it, and the
        /// expand handlers use each list's Count as the number of sub-rows to open.
        /// </summary>
        readonly Dictionary<string, List<TradersManage>> _dicStock2Trader;

        /// <summary>
        /// Whether the expand-all button is currently in its expanded state; each click of that
        /// button inverts it.
        /// </summary>
        bool _isExpand;

        /// <summary>
        /// _imgDetail is the icon for a collapsed row's expand button and _imgDetailS the icon for
        /// an expanded one.
        /// </summary>
        readonly Image _imgDetail = Resources.icon_condition_manage_detail_small;
        readonly Image _imgDetailS = Resources.icon_condition_manage_detail_small_s;

        string[] _header;

        public FormPositionManage(BarFactory.BarType barType)
        {
            #region window parameter
            Text = "持仓管理";
            MinimumSize = new Size(900, 430);
            // The starting client size equals the minimum, so the summary bar's initial width of
            // 884 in _baseBarRct matches 900 minus 8 pixels of margin on each side.
            ClientSize = MinimumSize;
            BackColor = Color.FromArgb(27, 27, 27);
            GroupId = '*';
            Icon = System.Drawing.Icon.FromHandle(Properties.Resources.icon_position.GetHicon());
            #endregion

            #region 事件

            FormClosing += FormClosingHandler;

            #endregion 事件

            #region control

            new BarFactory(this);

            _barBtn = new BarBtn(this);
            _btnCurType = _barBtn.BtnHkStocks;

            _barBtn.BtnHkStocks.Focused = true;
            // Each market button carries its BarType in Tag; SwitchType_Click parses it back to
            // choose the market.
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.HkStocks;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            _barBtn.BtnFutures.Tag = BarFactory.BarType.Futures;
            _barBtn.BtnFutures.Click += SwitchType_Click;

            _btnExpandAll = new DrwButton(this)
            {
                Text = "全部展开",
                IsFillet = false,
                ForeColor = CustomColor.CrBtnFore
            };
            _btnExpandAll.BackColor = _btnExpandAll.FocusedBgColor = CustomColor.CrBtnBack;
            _btnExpandAll.Font = _btnExpandAll.MouseEnteredFont = _btnExpandAll.FocusedFont = CustomFont.BtnFontBold;
            _btnExpandAll.Click += BtnExpandAll_Click;

            #endregion

            _tableSource = new List<PositionManage>();
            _dicStock2Trader = new Dictionary<string, List<TradersManage>>();

            _positionTable = new CmptPositionManage(this);
            _positionTable.magTable.Columns[0].IsDrawCustom = true;
            _positionTable.magTable.DataSource = _tableSource;
            // Only column 0 is custom drawn. It paints the row's expand button as a 15 by 15 icon
            // inset 5 pixels, and returns an empty string so that no text is drawn in the cell.
            _positionTable.magTable.CustomDrawCell = (row, col, conditionMag, rctDrw, b, g) =>
                {
                    switch (col)
                    {
                        case 0:
                            string symbolTxt = $"{conditionMag.Symbol}{conditionMag.Side}";
                            // A row can be painted before RefreshTable has created its button;
                            // such a row is drawn with no icon.
                            if (!_positionTable.DicExpandBtn.ContainsKey(symbolTxt))
                                return string.Empty;
                            _positionTable.DicExpandBtn[symbolTxt].Draw(g, Rectangle.Round(new RectangleF(rctDrw.X + 5, rctDrw.Y + 5, 15, 15)));
                            break;
                    }
                    return string.Empty;
                };
            // Draws one line of an expanded row's sub-table. rIdx is the parent row, sIdx is -1
            // for the sub-table's header line and otherwise the trader's index, and offset holds
            // the table's column widths used to place each value.
            _positionTable.magTable.SecondTableExpand = (rIdx, sIdx, rct, offset, g) =>
                {
                    if (_tableSource == null || _tableSource.Count == 0)
                        return;
                    int pading = 10;
                    List<TradersManage> managess = _tableSource[rIdx].tradersManage;

                    // subRct is the row's rectangle inset 10 pixels on each side. It is shifted
                    // right by one column width after each value, so each value lands in the next
                    // column.
                    RectangleF subRct = new RectangleF(rct.X + pading, rct.Y, rct.Width - pading * 2, rct.Height);

                    int padLeft = 2;
                    if (sIdx == -1)
                    {

                        // A border with rounded left corners frames the header line, drawn one
                        // pixel outside the filled background.
                        using (GraphicsPath roundRectPath = DrawUtil.DrawRoundRect(rct.X + pading / 2 - 1, rct.Y - 1, rct.Width - pading + 1, rct.Height, 2, DrawUtil.RoundPos.Left))
                        {
                            if (roundRectPath != null)
                            {
                                using (Pen pen = new Pen(Color.FromArgb(59, 57, 57)))
                                {
                                    g.DrawPath(pen, roundRectPath);
                                }
                            }
                        }

                        int col = 0;
                        using (SolidBrush brBack = new SolidBrush(CustomColor.CrSubListHeader))
                        {
                            g.FillRectangle(brBack, rct.X + pading / 2, rct.Y, rct.Width - pading - 1, rct.Height);
                        }


                        using (SolidBrush brHeader = new SolidBrush(CustomColor.CrSummaryValue))
                        {
                            foreach (string item in _header)
                            {
                                Font f = CustomFont.TextFont;
                                SizeF sizeTxt = g.MeasureString(item, f);
                                float x;
                                // The first title, the account column, is centred on offset[1].
                                // Later titles are placed using half of offset[col + 3], counted
                                // from a rectangle that keeps advancing by column widths.
                                if (col == 0)
                                {
                                    x = padLeft + subRct.Left + offset[col + 1] - sizeTxt.Width / 2 - 10;
                                    subRct.Offset(offset[col + 1], 0);
                                }
                                else
                                {
                                    x = padLeft + subRct.Left + offset[col + 3] / 2 - sizeTxt.Width / 2 - 10;
                                }
                                float y = subRct.Top + subRct.Height / 2 - sizeTxt.Height / 2;
                                g.DrawString(item, f, brHeader, new PointF(x, y));
                                subRct.Offset(offset[col + 3], 0);
                                col++;
                                // After each title, col moves past any zero-width columns so that
                                // the next title is not placed in a hidden column.
                                for (; col < offset.Count && offset[col] == 0; col++) ;
                            }
                        }
                    }
                    else
                    {
                        // Trader lines alternate their background colour by index parity, so sIdx
                        // 0, 2, 4 share one colour and 1, 3 the other.
                        using (SolidBrush brBack = new SolidBrush(sIdx % 2 == 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
                        {
                            g.FillRectangle(brBack, rct.X + pading / 2, rct.Y, rct.Width - pading, rct.Height);
                        }

                        using (SolidBrush brRow = new SolidBrush(Color.White))
                        {
                            Font f = CustomFont.TextFont;
                            // The height of a single CJK glyph gives the line height used to
                            // centre every value vertically.
                            float cellH = g.MeasureString("华", f).Height;
                            float y = subRct.Top + subRct.Height / 2 - cellH / 2;

                            var x = LocationX(managess[sIdx].AccountDealer.ToString(), padLeft, subRct, offset[0] + offset[1], f, g, true);
                            subRct.Offset(offset[1], 0);

                            x = LocationX(managess[sIdx].Alias.ToString(), padLeft, subRct, offset[0], f, g, true);
                            g.DrawString(managess[sIdx].Alias.ToString(), CustomFont.TextFont, brRow, new PointF(x, y));
                            subRct.Offset(offset[4], 0);

                            x = LocationX(managess[sIdx].AvgPrice, padLeft, subRct, offset[4], f, g, true);
                            g.DrawString(managess[sIdx].AvgPrice, CustomFont.TextFont, brRow, new PointF(x, y));
                            subRct.Offset(offset[5], 0);
                            x = LocationX((managess[sIdx].Amount).ToString(), padLeft, subRct, offset[5], f, g, true);
                            g.DrawString((managess[sIdx].Amount).ToString(), CustomFont.TextFont, brRow, new PointF(x, y));
                            subRct.Offset(offset[6], 0);
                            // Futures lines add a position-cost column before the fee, so the fee
                            // and balance move one column to the right compared with HK stocks.
                            switch (BarType)
                            {
                                case BarFactory.BarType.Futures:
                                    x = LocationX(managess[sIdx].CostPrice.ToString(), padLeft, subRct, offset[5], f, g, true);
                                    g.DrawString(managess[sIdx].CostPrice.ToString(), CustomFont.TextFont, brRow, new PointF(x, y));
                                    subRct.Offset(offset[5], 0);

                                    x = LocationX(managess[sIdx].Fee, padLeft, subRct, offset[6], f, g, true);
                                    g.DrawString(managess[sIdx].Fee, CustomFont.TextFont, brRow, new PointF(x, y));
                                    subRct.Offset(offset[6], 0);

                                    x = LocationX(managess[sIdx].Balance.ToString(), padLeft, subRct, offset[7], f, g, true);
                                    // The balance is drawn in GetUpDownColor's colour for its
                                    // sign, with white as the fallback colour. It is parsed with
                                    // decimal.Parse, so it must be a numeric string.
                                    using (SolidBrush brSide = new SolidBrush(_positionTable.GetUpDownColor(decimal.Parse(managess[sIdx].Balance.ToString()), Color.White)))
                                    {
                                        g.DrawString(managess[sIdx].Balance.ToString(), CustomFont.TextFont, brSide, new PointF(x, y));
                                    }
                                    break;
                                default:
                                    x = LocationX(managess[sIdx].Fee, padLeft, subRct, offset[6], f, g, true);
                                    g.DrawString(managess[sIdx].Fee, CustomFont.TextFont, brRow, new PointF(x, y));
                                    subRct.Offset(offset[7], 0);

                                    x = LocationX(managess[sIdx].Balance.ToString(), padLeft, subRct, offset[7], f, g, true);
                                    using (SolidBrush brSide = new SolidBrush(_positionTable.GetUpDownColor(decimal.Parse(managess[sIdx].Balance.ToString()), Color.White)))
                                    {
                                        g.DrawString(managess[sIdx].Balance.ToString(), CustomFont.TextFont, brSide, new PointF(x, y));
                                    }
                                    break;
                            }
                        }
                        using (Pen pen = new Pen(Color.FromArgb(59, 57, 57), 1f))
                        {
                            g.DrawLine(pen, new PointF(rct.X + pading / 2 - 1, subRct.Y - 1), new PointF(rct.X + pading / 2 - 1, subRct.Y + subRct.Height));
                            g.DrawLine(pen, new PointF(rct.Right - pading / 2, subRct.Y - 1), new PointF(rct.Right - pading / 2, subRct.Y + subRct.Height));
                            // SecondTableDic[rIdx] holds the parent's sub-row count, so only the
                            // last trader line draws the closing bottom border. For example, with
                            // 3 traders only sIdx 2 draws it.
                            if (_positionTable.magTable.SecondTableDic.Keys.Contains(rIdx) && (_positionTable.magTable.SecondTableDic[rIdx] - 1) == sIdx)
                            {
                                g.DrawLine(pen, new PointF(rct.X + pading / 2, subRct.Y + subRct.Height), new PointF(rct.Right - pading / 2, subRct.Y + subRct.Height));
                            }
                        }
                    }
                };
            // Column 7 shows the position balance and is coloured by its sign; all other cells use
            // a fixed light grey.
            _positionTable.magTable.CustomCellColor = (row, col, stock) =>
                {
                    switch (col)
                    {
                        case 7:
                            return _positionTable.GetUpDownColor(decimal.Parse(stock.Balance));
                        default:
                            return Color.FromArgb(241, 241, 241);
                    }
                };

            // The setter runs its full switch here: it focuses the button, sets the market and
            // header, builds the bar and collapses all rows.
            BarType = barType;
            // The subscriptions are made before the three fetches start, so no change event raised
            // afterwards is missed.
            AppEvent.HsTodayTradeOverviewChanged += HsTodayTradeOverview_Changed;
            AppEvent.HsPositionManageData1Changed += HsPositionManageData1_Changed;
            AppEvent.HsPositionManageData2Changed += HsPositionManageData2_Changed;
            hsOmsTrade.isOpenPosition = true;
            GetHsPositionManageData1();
            GetHsPositionManageData2();
            GetHsTodayTradeOverview();
        }

        /// <summary>
        /// Each fetch runs on a pool thread so the UI thread is not blocked. The form's view is
        /// updated later, by the matching AppEvent handler.
        /// </summary>
        private async void GetHsTodayTradeOverview()
        {
            await Task.Run(() => hsOmsTrade.GetHsTodayTradeOverview(_positionTable.MarketType));
        }

        private async void GetHsPositionManageData1()
        {
            await Task.Run(() => hsOmsTrade.GetHsPositionManageData1(_positionTable.MarketType));
        }

        private async void GetHsPositionManageData2()
        {
            await Task.Run(() => hsOmsTrade.GetHsPositionManageData2(_positionTable.MarketType));
        }

        private void HsTodayTradeOverview_Changed(GALMEZA.Service.Model.MarketType marketType, string status)
        {
            SetBar();
        }

        /// <summary>
        /// Data1 changes rebuild the table on a pool thread, while Data2 changes rebuild it on the
        /// thread that raised the event. Both paths are serialized by lockRefreshTable.
        /// </summary>
        private async void HsPositionManageData1_Changed(MarketType marketType, string status)
        {
            await Task.Run(() => RefreshTable(null, null));
        }

        private void HsPositionManageData2_Changed(MarketType marketType, string status)
        {
            RefreshTable(null, null);
        }

        private void SwitchType_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            // Tag holds a BarType value, so its ToString text parses back to the same enum member.
            if (Enum.TryParse(btn?.Tag.ToString(), out BarFactory.BarType barType))
            {
                // Clicking the market that is already shown returns here, so the rows are not
                // cleared and refetched for no change.
                if (BarType == barType)
                {
                    return;
                }
                BarType = barType;
            }
        }

        /// <summary>
        /// Serializes RefreshTable, which can run on a pool thread, with the UI handlers that read
        /// or reset the rows, the expand buttons and _dicStock2Trader.
        /// </summary>
        object lockRefreshTable = new object();
        HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        private void FormClosingHandler(object sender, EventArgs e)
        {
            // AppEvent events are static, so the handlers are removed on closing; otherwise the
            // closed form would stay referenced and keep receiving refreshes.
            hsOmsTrade.isOpenPosition = false;
            AppEvent.HsTodayTradeOverviewChanged -= HsTodayTradeOverview_Changed;
            AppEvent.HsPositionManageData1Changed -= HsPositionManageData1_Changed;
            AppEvent.HsPositionManageData2Changed -= HsPositionManageData2_Changed;
            _positionTable.CloseEvent();
        }

        private void BtnExpandAll_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            // Called both by the button and by the BarType setter; the setter passes _btnExpandAll
            // as sender so that the label update below still has a button.
            _isExpand = !_isExpand;
            // RefreshTable rebuilds these dictionaries off the UI thread, under the same lock.
            lock (lockRefreshTable)
            {
                if (_isExpand)
                {
                    // Expanding opens every row that has a trader list. Each Symbol+Side key is
                    // found in the current rows, and that row's sub-row count is set to the number
                    // of traders. Keys with no matching row are skipped.
                    foreach (var item in _dicStock2Trader)
                    {
                        int row = _tableSource.FindIndex(a =>
                        a.Symbol + a.Side == item.Key);
                        if (row >= 0)
                        {
                            _positionTable.magTable.SecondTableDic[row] = item.Value.Count;
                            _positionTable.DicExpandBtn[item.Key].Icon = _imgDetailS;
                        }
                    }
                    GetHsPositionManageData1();
                    btn.Text = "全部收起";
                }
                else
                {
                    // Collapsing empties the whole expansion map and resets every button icon,
                    // whether or not the row was open.
                    _positionTable.magTable.SecondTableDic.Clear();
                    foreach (var item in _positionTable.DicExpandBtn.Values)
                    {
                        item.Icon = _imgDetail;
                    }
                    btn.Text = "全部展开";
                    GetHsPositionManageData2();
                }
            }
            // The scroll height depends on how many sub-rows are open, so it is recalculated after
            // every expand or collapse.
            ResetScrollY();
            _positionTable.magTable.Invalidate();
        }

        private void ExpandBtn_Click(object sender, EventArgs e)
        {
            lock (lockRefreshTable)
            {
                DrwButton btn = sender as DrwButton;
                // Tag holds the row index. AddOperateBtn stores it as a string and RefreshTable
                // later replaces it with the current index as an int; both forms yield the number
                // here.
                int rIdx = int.Parse(btn.Tag.ToString().Split(',')[0]);
                bool first = true;
                // If the row is already open, its entry is removed and first becomes false, which
                // makes this click a collapse; otherwise the click expands the row.
                foreach (var item in _positionTable.magTable.SecondTableDic.Keys)
                {
                    if (item == rIdx)
                    {
                        _positionTable.magTable.SecondTableDic.TryRemove(item, out _);
                        first = false;
                        break;
                    }
                }

                // The key is rebuilt from the bound row, so it matches the keys used in
                // DicExpandBtn and _dicStock2Trader.
                string key = $"{(_positionTable.magTable.DataSource.ToList()[rIdx]).Symbol}{(_positionTable.magTable.DataSource.ToList()[rIdx]).Side}";
                if (first)
                {
                    // A row with no trader list stays closed, and the method returns before the
                    // button is repainted.
                    if (!_dicStock2Trader.ContainsKey(key))
                    {
                        return;
                    }
                    _positionTable.magTable.SecondTableDic[rIdx] = _dicStock2Trader[key].Count;
                    _positionTable.DicExpandBtn[key].Icon = _imgDetailS;
                }
                else
                {
                    _positionTable.DicExpandBtn[key].Icon = _imgDetail;
                    GetHsPositionManageData2();
                }
                _positionTable.DicExpandBtn[key].Invalidate();
                ResetScrollY();
            }
        }

        private void TraderDetailsAll_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            if (btn != null)
            {
                string[] idStr = btn.Tag.ToString().Split('-');
            }
        }

        private void StockDetailsAll_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            if (btn != null)
            {
                string[] idStr = btn.Tag.ToString().Split('-');
            }
        }

        private void RefreshTable(List<HsTodayDealerTrade> hsTodayDealerTradesd, List<HsDealerPosition> hsDealerPositionsdd)
        {
            try
            {
                lock (lockRefreshTable)
                {
                    // Both lists come from the singleton's most recent fetch. The method's own
                    // parameters are not read, and a missing list leaves the table as it is.
                    List<HsPositionManageData2> hsPositionManageData2s = hsOmsTrade.hsPositionManageData2s;
                    List<HsPositionManageData1> hsPositionManageData1s = hsOmsTrade.hsPositionManageData1s;
                    if (hsPositionManageData2s == null || hsPositionManageData1s == null)
                    {
                        return;
                    }
                    _positionTable.SetBossInfo();

                    // row counts source entries and is the index given to newly created expand
                    // buttons. Their Tag is corrected later to the index in ls.
                    int row = 0;
                    List<PositionManage> ls = new List<PositionManage>();
                    foreach (var item in hsPositionManageData1s)
                    {
                        PositionManage position = new PositionManage()
                        {
                            tradersManage = new List<TradersManage>()
                        };
                        position.Symbol = item.stockCode;
                        position.StockName = item.stockName;
                        position.CostPrice = item.positionCost;
                        position.AvgPrice = item.deliverPrice.ToString();
                        position.Fee = item.dealerDeliverFee.ToString();
                        position.Amount = item.longQty;
                        // Futures positions on the sell side take a negated balance from
                        // GetBalancePrice; every other position uses the fetched profit, formatted
                        // with two decimals.
                        if (_positionTable.MarketType == MarketType.Futures && position.Side == "卖")
                        {
                            position.Balance = (-_positionTable.GetBalancePrice(position.Symbol, Convert.ToDecimal(position.Balance), position.CostPrice, position.Amount)).ToString("N2");
                        }
                        else
                        {
                            position.Balance = item.positionProfit.ToString("N2");
                        }
                        position.tradersManage = new List<TradersManage>();
                        // Each trader entry is matched to the position by stock code alone, so one
                        // position collects every trader entry for that code.
                        foreach (var item1 in hsPositionManageData2s)
                        {
                            TradersManage tradersManage = new TradersManage();
                            if (item.stockCode.Equals(item1.stockCode))
                            {
                                tradersManage.Alias = item1.dealerBasicInfo;
                                tradersManage.Symbol = item1.stockCode;
                                tradersManage.StockName = item1.stockCode;
                                tradersManage.Amount = item1.longQty;
                                tradersManage.CostPrice = item1.positionCost;
                                tradersManage.AvgPrice = item1.deliverPrice.ToString("N3");
                                tradersManage.Balance = item1.positionProfit;
                                tradersManage.Fee = item1.dealerDeliverFee.ToString("N2");
                                position.tradersManage.Add(tradersManage);
                            }
                        }
                        // The position's fee is replaced by the sum of its traders' fees. For
                        // example, trader fees "1.50" and "2.25" give "3.75".
                        var cs = position.tradersManage.Where(s => s.Symbol == position.Symbol).ToList();
                        if (cs != null)
                            position.Fee = cs.Sum(a => Convert.ToDecimal(a.Fee)).ToString("0.00");
                        // Positions are keyed by Symbol+Side; a later source entry with the same
                        // key replaces the earlier one instead of adding a duplicate row.
                        int pidx = ls.FindIndex(a => a.Symbol == position.Symbol && a.Side == position.Side);
                        if (pidx < 0)
                        {
                            ls.Add(position);
                        }
                        else
                        {
                            ls[pidx] = position;
                        }
                        // DicExpandBtn.Add would throw on a duplicate key, so a button is created
                        // only for keys not yet registered.
                        if (!_positionTable.DicExpandBtn.Keys.Contains(position.Symbol + position.Side))
                        {
                            AddOperateBtn(row, position.Symbol + position.Side);
                        }
                        string key = $"{position.Symbol}{position.Side}";
                        if (_dicStock2Trader.ContainsKey(key))
                        {
                            _dicStock2Trader[key] = position.tradersManage;
                        }
                        else
                        {
                            _dicStock2Trader.Add(key, position.tradersManage);
                        }
                        row++;
                    }
                    // Keys of rows whose stock code has no entry in the current source list are
                    // collected here. Their expansion, trader list and button are dropped after
                    // the loop, because removing from ls while enumerating it would throw.
                    List<string> removeP = new List<string>();

                    foreach (var item in ls)
                    {
                        if (hsPositionManageData1s.FindIndex(a => a.stockCode == item.Symbol) < 0)
                        {
                            var n = ls.FindIndex(a => a.Symbol == item.Symbol && a.Side == item.Side);
                            removeP.Add($"{item.Symbol}{item.Side}");
                            _positionTable.magTable.SecondTableDic.TryRemove(n, out _);
                            if (_dicStock2Trader.Keys.Contains($"{item.Symbol}{item.Side}"))
                            {
                                _dicStock2Trader.Remove($"{item.Symbol}{item.Side}");
                            }
                        }
                    }
                    foreach (var item in removeP)
                    {
                        ls.Remove(ls.First(a => $"{a.Symbol}{a.Side}" == item));
                        _positionTable.DicExpandBtn[item].Click -= ExpandBtn_Click;
                        _positionTable.DicExpandBtn.Remove(item);
                    }
                    // Expanded entries are reconciled with the new rows. Entries whose row index
                    // is now past the end are removed, and counts that differ from the row's
                    // current trader count are corrected. The changes are applied after the loop
                    // so the map is not modified while it is being enumerated.
                    var removeitems = new List<int>();
                    var addItems = new Dictionary<int, int>();
                    foreach (var item in _positionTable.magTable.SecondTableDic)
                    {
                        if (ls.Count > item.Key)
                        {
                            var sec = ls[item.Key].tradersManage.Count;
                            if (sec != item.Value)
                            {
                                addItems.Add(item.Key, sec);
                            }
                        }
                        else
                        {
                            removeitems.Add(item.Key);
                        }
                    }
                    foreach (var item in removeitems)
                    {
                        _positionTable.magTable.SecondTableDic.TryRemove(item, out _);
                    }
                    foreach (var item in addItems)
                    {
                        _positionTable.magTable.SecondTableDic[item.Key] = item.Value;
                    }
                    // Each button's Tag is reset to its key's index in the new row list, so that a
                    // click maps to the right row; a key not found in ls gets -1.
                    foreach (var item in _positionTable.DicExpandBtn)
                    {
                        var n = ls.FindIndex(a => $"{a.Symbol}{a.Side}" == item.Key);
                        item.Value.Tag = n;
                    }

                    // The shared source list is swapped under the table's own lock, the same lock
                    // the BarType setter takes when it clears the list.
                    lock (_positionTable.magTable.DickLocker)
                    {
                        _tableSource.Clear();
                        _tableSource.AddRange(ls);
                    }
                    ResetScrollY();

                    _positionTable.magTable.Invalidate();
                }
            }
            catch (Exception x)
            {
                // A failure is logged and the previous rows stay bound, since _tableSource is only
                // changed at the end of the try block.
                Logger.Singleton.Warn($"删选持仓列表异常{x}");
            }
        }

        private void RefreshBalancePrice(string symbol)
        {
            foreach (var item in _tableSource)
            {
                if (item.Symbol == symbol)
                {
                    foreach (var item1 in item.tradersManage)
                    {
                    }
                    return;
                }

            }

        }


        /// <summary>
        /// Builds a text-style button with a transparent background in every state and the standard
        /// text font.
        /// </summary>
        DrwButton InitDetailsBtn()
        {
            DrwButton btn = new DrwButton(this)
            {
                ForeColor = CustomColor.CrBtnBack,
                MouseEnteredFrColor = CustomColor.CrTxtBtnEnter
            };
            btn.BackColor = btn.FocusedBgColor = btn.MouseEnteredBgColor = Color.Transparent;
            btn.Font = btn.FocusedFont = btn.MouseEnteredFont = CustomFont.TextFont;
            return btn;
        }

        /// <summary>
        /// Creates a row's expand button in the collapsed state. The button is registered under the
        /// Symbol+Side key that CustomDrawCell and the expand handlers look up.
        /// </summary>
        private void AddOperateBtn(int row, string symbolTxt)
        {
            DrwButton expandBtn = new DrwButton(this)
            {
                Tag = row.ToString(),
                Icon = _imgDetail
            };
            expandBtn.BackColor = expandBtn.FocusedBgColor = expandBtn.MouseEnteredBgColor = Color.Transparent;
            expandBtn.Click += ExpandBtn_Click;

            _positionTable.DicExpandBtn.Add(symbolTxt, expandBtn);
        }

        /// <summary>
        /// Returns the x position that centres the text in a column of width colWidth starting at
        /// rect.Left, shifted by padLeft and 10 pixels to the left. For example, padLeft 2, Left
        /// 100, width 80 and text width 30 give 2 + 100 + 40 - 15 - 10 = 117.
        /// </summary>
        private float LocationX(string txt, int padLeft, RectangleF rect, float colWidth, Font f, Graphics g, bool firstCol)
        {
            var w1 = g.MeasureString(txt, f).Width;
            return padLeft + rect.Left + colWidth / 2 - w1 / 2 - 10;
        }

        private void ResetScrollY()
        {
            try
            {
                // Total content height is RowHeight times the number of main rows, plus all open
                // sub-rows, plus one header line per open row. For example, 5 rows with two open
                // rows of 3 and 2 traders give 5 + 5 + 2 = 12 row heights.
                _positionTable.magTable.ScrollY.CalcHeight = () =>
                    {
                        int secondTableSum = 0, secondTableCount = 0;
                        if (_positionTable.magTable.SecondTableDic != null)
                        {
                            foreach (var item in _positionTable.magTable.SecondTableDic.Values)
                            {
                                secondTableSum += item;
                                secondTableCount++;
                            }
                        }

                        return _positionTable.magTable.DataSource == null ? 0 :
                            (_positionTable.magTable.RowHeight) *
                            (_positionTable.magTable.DataSource.Count() + secondTableSum + secondTableCount);
                    };
            }
            catch (Exception e)
            {
                Logger.Singleton.Error($"设置滚动条异常:{e}");
            }
        }

        private void SetBar()
        {
            // Without permission for the current market, all six summary values are shown as zero
            // and the overview data is ignored.
            if (BarType == BarFactory.BarType.HkStocks && !GALMEZA.Service.VTrade.VTradeLogin.HKStockPermission
                || BarType == BarFactory.BarType.Futures && !VTradeFuturesLogin.FuturesPermission)
            {
                _baseBar["交易员数"] = 0;
                _baseBar["日交易笔数"] = 0;
                _baseBar["日盈亏(已平仓)"] = 0;
                _baseBar["分配购买力"] = 0;
                _baseBar["日交易总量"] = 0;
                _baseBar["日盈亏(含持仓)"] = 0;
                return;
            }

            var todayTradeOverview = hsOmsTrade.hsTodayTradeOverview;
            // A null overview leaves the bar's previous values in place.
            if (todayTradeOverview != null)
            {
                _baseBar["交易员数"] = todayTradeOverview.haveDealerCount;
                _baseBar["日交易笔数"] = todayTradeOverview.tradingCount;
                // Profit and balance values go through their text form and fall back to 0.00 when
                // that text does not parse as a decimal.
                _baseBar["日盈亏(已平仓)"] = decimal.TryParse(todayTradeOverview.noPositionProfit.ToString(), out var sprofit)
                 ? sprofit : 0.00M;
                _baseBar["分配购买力"] = decimal.TryParse(todayTradeOverview.allocatedBalance.ToString(), out var sbalance)
                    ? sbalance : 0.00M;
                _baseBar["日交易总量"] = todayTradeOverview.tradingAmount;
                _baseBar["日盈亏(含持仓)"] = decimal.TryParse(todayTradeOverview.dayNetProfit.ToString(), out var sIncludeBalancePrice)
                    ? sIncludeBalancePrice : 0.00M;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The summary bar keeps an 8-pixel margin on each side, so its width follows the
            // form's width.
            _baseBarRct = new Rectangle(8, 60, Width - 16, 112);
        }

        protected override void AddBackground(Graphics g)
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (SolidBrush brSummaryBack = new SolidBrush(CustomColor.CrSummaryBack))
            {
                // The summary backdrop extends 30 pixels above the bar and 4 pixels past its
                // sides, so the market buttons drawn at y 34 to 60 sit on the same background.
                g.FillRectangle(brSummaryBack, _baseBarRct.X - 4, _baseBarRct.Y - 30, _baseBarRct.Width + 8, _baseBarRct.Height + 34);
            }
            _barBtn.Draw(g, new Rectangle(8, 34, 136, 26));

            using (SolidBrush brBarBack = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(brBarBack, _baseBarRct);
            }
            _baseBar.Draw(g, _baseBarRct);

            _btnExpandAll.Draw(g, new Rectangle(12, 186, 90, 24));
            // The scroll height is reset on every paint before the table draws, then the table
            // fills the area from y 220 down to 5 pixels above the bottom edge.
            ResetScrollY();
            _positionTable.Draw(g, new Rectangle(4, 220, Width - 8, ClientRectangle.Height - 225));
        }
    }
}
