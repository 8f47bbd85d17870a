/*
 * Shows a paged table of each dealer's Hong Kong stock trading figures for the day, with a summary
 * bar above it and a position sub-table that can be expanded under each dealer row. The
 * constructor wires the bar, table, pagination and expand-all button, subscribes to AppEvent
 * notifications, and starts background requests through the shared HsOmsTrade instance. Replies
 * come back as events: the trade-list handler copies the page into the bound list, the position
 * handler rebuilds the per-dealer position cache, and both then reapply expansion state and
 * repaint. Expansion state lives in drwTable.SecondTableDic, which maps a row index to its visible
 * sub-row count (0 means collapsed) and is read by the cell, sub-row and scroll-height code.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using GALMEZA.Common;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Properties;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// 交易员管理
    /// </summary>
    public class FormTradersManage2 : DefForm
    {
        /// <summary>
        /// Dealer account ids whose rows were toggled one by one; ExcuteExpand skips these so a
        /// data refresh does not override a manual toggle, and the list is cleared by expand-all
        /// and by page changes.
        /// </summary>
        private List<int> singleExpandClicks = new List<int>();
        /// <summary>
        /// Rows requested per page; passed to GetHsTodayDealerTrade together with _currentPage.
        /// </summary>
        private int pageSize = 20;
        /// <summary>
        /// 正股市场
        /// </summary>
        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        private Image _imgDetail;
        private Image _imgDetail_S;
        /// <summary>
        /// Area of the summary bar; AddBackground fills and draws it at this fixed position.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 60, 786, 112);
        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_TRADRSMANAGE_BOSS;
        private bool _isExpand;
        private int _currentPage;
        private int _lastPage;
        /// <summary>
        /// Expand/collapse icon buttons keyed by row index on the current page, not by dealer, so
        /// the same button serves whichever dealer occupies that row.
        /// </summary>
        private ConcurrentDictionary<int, DrwButton> dicSecondTableExpandButtons;
        private ConcurrentDictionary<int, DrwButton> dicSecondTableButtons;
        /// <summary>
        /// Bound once to drwTable.DataSource; it is cleared and refilled in place, never replaced,
        /// so the binding keeps seeing current data.
        /// </summary>
        private List<HsTodayDealerTrade> hsTodayDealerTrades = new List<HsTodayDealerTrade>();
        /// <summary>
        /// Position lists for the dealers on the current page, keyed by dealerAccountId; filled by
        /// UpdateOrAddSecondDataDic and emptied on page change.
        /// </summary>
        private readonly ConcurrentDictionary<int, List<HsDealerPosition>> dicSecondDataDic;
        /// <summary>
        /// 子表头
        /// </summary>
        private readonly string[] _header = new string[] { "股票代码", "股票名称", "平均进价", "持仓成本", "持仓股数", "总费用", "浮动盈亏" };
        private object excuteExpandObj = new object();
        private object UpdateOrAddSecondDataDicObj = new object();

        /// <summary>
        /// 页脚
        /// </summary>
        private Pagination _pagination = null;
        private DrwButton _btnExpandAll = null;
        private BarBtn _barBtn;
        private DrwButton _btnCurType;
        private BaseBar _baseBar;
        #region  DrwTable属性
        /// <summary>
        /// 表格：交易员统计信息
        /// </summary>
        private DrwTable<HsTodayDealerTrade> drwTable;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormTradersManage2()
        {
            // The BarFactory must exist before MainBar is asked for the bar of this type.
            new BarFactory(this);
            _baseBar = BarFactory.MainBar(_barType);
            _barBtn = new BarBtn(this);
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_TRADRSMANAGE_BOSS;


            _btnCurType = _barBtn.BtnHkStocks;
            _btnCurType.Focused = true;


            Text = "交易员管理";
            MinimumSize = new Size(800, 484);
            BackColor = Color.FromArgb(27, 27, 27);
            GroupId = '*';
            Icon = Icon.FromHandle(Resources.icon_Traders.GetHicon());
            FormClosing += FormTradersManage_FormClosing;
            // Pages count from 1, and this value is sent as-is in the page request.
            _currentPage = 1;//当前页从1开始
            _isExpand = false;
            _imgDetail = Resources.icon_condition_manage_detail_small;
            _imgDetail_S = Resources.icon_condition_manage_detail_small_s;

            _pagination = new Pagination(this);
            // Moving to another page resets expansion and reloads the data.
            _pagination.PageChanged += _pagination_PageChanged;
            dicSecondTableExpandButtons = new ConcurrentDictionary<int, DrwButton>();
            dicSecondTableButtons = new ConcurrentDictionary<int, DrwButton>();

            dicSecondDataDic = new ConcurrentDictionary<int, List<HsDealerPosition>>();

            _btnExpandAll = new DrwButton(this)
            {
                Text = "全部展开",
                ForeColor = CustomColor.CrBtnFore,
                IsFillet = false
            };
            _btnExpandAll.BackColor = _btnExpandAll.FocusedBgColor = CustomColor.CrBtnBack;
            _btnExpandAll.Font = _btnExpandAll.MouseEnteredFont = _btnExpandAll.FocusedFont = CustomFont.BtnFontBold;
            // Toggles expansion for every row on the page at once.
            _btnExpandAll.Click += ExpandAll_Click;

            InitDrawTable();

            MouseLeave += Form_MouseLeave;
            MouseEnter += Form_MouseEnter;

            // Handlers are attached before the requests below start, so a reply that arrives
            // quickly is still handled; FormClosing detaches them again.
            AppEvent.HsTodayTradeOverviewChanged += HsTodayTradeOverview_Changed;
            AppEvent.HsTodayDealerTradeChanged += HsTodayDealerTrade_Changed;
            AppEvent.HsDealerPositionChanged += HsDealerPosition_Changed;

            // Raised while this form is open and lowered again in FormClosing.
            hsOmsTrade.isOpenTrade = true;
            // Binding happens before the requests so their results land in the list the table
            // already draws.
            drwTable.DataSource = hsTodayDealerTrades;
            hsOmsTrade.GetHsDealerPosition(MarketType.HK);
            GetTodayDealerTrade();
            GetHsTodayTradeOverview();
        }

        void _pagination_PageChanged(int page)
        {
            // Order matters: expansion is reset against the old rows first, then the new page is
            // requested; positions for the new page return through the data events that call
            // UpdateOrAddSecondDataDic.
            _currentPage = page;
            this.singleExpandClicks.Clear();
            this.dicSecondDataDic.Clear();
            this._isExpand = false;
            this.ExcuteExpandOperate();
            GetTodayDealerTrade();
        }

        /// <summary>
        /// 绘制表格
        /// </summary>
        private void InitDrawTable()
        {
            // SecondTableDic starts empty; rows get entries only when ExcuteExpand or a row button
            // sets them.
            drwTable = new DrwTable<HsTodayDealerTrade>(this)
            {
                SecondTableDic = new ConcurrentDictionary<int, int>(),
                ShowWholeFirst = true,
                RowHeight = 23,
                HeaderColor = CustomColor.CrSummaryValue,
                HeaderFont = CustomFont.HeaderFont,
                CellPadding = new Padding(2, 2, 2, 2),
                HeaderBackColor = ColorTranslator.FromHtml("#0F1B36"),
                ItemBackColor = ColorTranslator.FromHtml("#0F1B36"),
                IsDrawHGrid = true,
                IsDrawVGrid = true,
                ForeColor = CustomColor.CrTableValue,
                Font = CustomFont.TextFont,
                CustomItemBackColor = (row, stock) =>
                {
                    // Rows alternate background by index parity, so row 0 takes the even color and
                    // row 1 the odd one.
                    return row % 2 != 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven;
                }
            };
            drwTable.NeedScrollBar = true;
            drwTable.ScrollY.ScrollWidth = 10;
            drwTable.SetScrollBar(true);
            //表头列格式
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("0", "", 15, 15) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("dealerBasicInfo", "交易账号", 105, 105) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("dayNetProfit", "总盈亏", 58, 58) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("dealerTotalFee", "总费用", 58, 58) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("dealerTradingCount", "交易笔数", 58, 58) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("dealerTradingAmount", "交易总量", 58, 58) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("marketValue", "市值", 58, 58) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsTodayDealerTrade>.ColumnHeader("positionProfit", "浮动盈亏", 58, 58) { IsDrawCustom = true });
            drwTable.Columns[0].IsDrawCustom = true;
            // Colors the profit columns by sign; see DrwTable_CustomCellColor.
            drwTable.CustomCellColor += DrwTable_CustomCellColor;
            drwTable.CustomDrawCell = (row, col, conditionMag, rctDrw, b, g) =>
            {
                switch (col)
                {
                    // The icon is drawn at a fixed 15x15 square, X = 12 and 5 pixels down,
                    // whatever the cell bounds are.
                    case 0:
                        rctDrw.Width = 15;
                        rctDrw.Height = 15;
                        rctDrw.X = 12;
                        rctDrw.Y += 5;
                        DrwButton buttons;
                        // A row is drawn without its button until the trade-list handler has
                        // created one for that index and the row has an entry in SecondTableDic.
                        dicSecondTableExpandButtons.TryGetValue(row, out buttons);
                        if (buttons != null && drwTable.SecondTableDic.ContainsKey(row))
                        {
                            // A positive sub-row count means expanded, which picks the "_S" icon;
                            // 0 picks the plain one.
                            if (drwTable.SecondTableDic[row] > 0)
                            {
                                buttons.Icon = _imgDetail_S;
                            }
                            else
                            {
                                buttons.Icon = _imgDetail;
                            }
                            buttons.Draw(g, Rectangle.Round(rctDrw));
                        }

                        break;
                    case 4:
                        break;

                }
                // Returning an empty string makes the table draw no text in custom-drawn cells.
                return string.Empty;
            };

            // Called by the table for each sub-row under an expanded row, with sIdx -1 for the
            // sub-table header.
            drwTable.SecondTableExpand += DrwTable_SecondTableExpand;
        }
        private void Form_MouseLeave(object sender, EventArgs e)
        {
            // The scroll bar is shown only while the pointer is inside the form.
            drwTable.ShowScrollBar = false;
            drwTable.showTableScrollBar();
        }

        private void Form_MouseEnter(object sender, EventArgs e)
        {
            drwTable.ShowScrollBar = true;
            drwTable.showTableScrollBar();
        }

        /// <summary>
        /// rIdx is the main row, sIdx the sub-row (-1 for the header), rct its bounds, and offset
        /// the column widths, with offset[k + 1] used for the k-th sub-table column, so it needs at
        /// least eight entries. Sub-rows are drawn only when the dealer at rIdx has a non-empty
        /// cached position list.
        /// </summary>
        void DrwTable_SecondTableExpand(int rIdx, int sIdx, RectangleF rct, List<float> offset, Graphics g)
        {
            if (this.hsTodayDealerTrades == null || this.hsTodayDealerTrades.Count == 0)
            {
                return;
            }
            // The row index is turned into a dealer id because the position cache is keyed by
            // dealer, not by row.
            int dealerAccountId = this.hsTodayDealerTrades[rIdx].dealerAccountId;
            if (!this.dicSecondDataDic.Keys.Contains(dealerAccountId))
            {
                return;
            }
            var leftOffset = 6;
            var listSubData = this.dicSecondDataDic[dealerAccountId];
            if (listSubData == null || listSubData.Count < 1)
            {
                return;
            }
            // Text is laid out in a band inset 10 pixels on each side of the row; each column call
            // moves this rectangle right by its width.
            RectangleF rctSub = new RectangleF(rct.X + 10, rct.Y, rct.Width - 10 * 2, rct.Height);
            const int padLeft = 2;

            float w = offset[0];
            if (sIdx == -1)//表头
            {
                // The header draws a border path rounded only at the bottom-right, one pixel
                // outside the band.
                var path1 = DrawUtil.DrawRoundRect(rct.X + leftOffset / 2.0f - 1, rct.Y - 1, rct.Width - leftOffset + 1, rctSub.Height, 2, DrawUtil.RoundPos.BottomRight);
                if (path1 != null)
                {
                    using (var pen = new Pen(Color.FromArgb(59, 57, 57)))
                    {
                        g.DrawPath(pen, path1);
                    }
                }
                int k = 0;
                using (var b = new SolidBrush(CustomColor.CrSubListHeader))
                {
                    // Fills a fixed 23-pixel header band, which matches the table's RowHeight.
                    g.FillRectangle(b, rct.X + leftOffset / 2f, rct.Y, rct.Width - leftOffset, 23);
                }
                using (var b = new SolidBrush(CustomColor.CrSummaryValue))
                {
                    foreach (var s in _header)
                    {
                        w = offset[k + 1];
                        var txt = s;
                        var f = CustomFont.TextFont;
                        var size = g.MeasureString(txt, f);
                        var txtWidth = size.Width;
                        var height = size.Height;
                        // Centers the label in its column, then shifts it 10 pixels left to
                        // balance the 10-pixel inset of rctSub.
                        var x = padLeft + rctSub.Left + w / 2 - txtWidth / 2 - 10;
                        var y = rctSub.Top + rctSub.Height / 2 - height / 2;
                        g.DrawString(s, f, b, new PointF(x, y));
                        rctSub.Offset(w, 0);

                        k++;
                    }
                }
            }
            else
            {
                // The first sub-row (sIdx 0) takes the odd-row color, so sub-rows alternate
                // independently of the main rows.
                using (SolidBrush b = new SolidBrush(sIdx % 2 == 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
                {
                    g.FillRectangle(b, rct.X + leftOffset / 2, rct.Y, rct.Width - leftOffset, rct.Height);
                }

                using (SolidBrush b = new SolidBrush(Color.White))
                {
                    var f = CustomFont.TextFont;
                    // One glyph's height is enough to center the single line of text vertically.
                    var height = g.MeasureString("华", f).Height;
                    float top = rctSub.Top + rctSub.Height / 2 - height / 2;
                    //代码
                    int colIdx = 1;
                    w = offset[colIdx];
                    // The form's Padding.Left is passed as the left pad here, while the header
                    // uses the constant padLeft.
                    DrwConditionRow(listSubData[sIdx].stockCode, Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //名称
                    w = offset[colIdx];
                    DrwConditionRow(listSubData[sIdx].stockName, Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //平均进价
                    w = offset[colIdx];
                    DrwConditionRow(listSubData[sIdx].deliverPrice.ToString(), Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //持仓成本
                    w = offset[colIdx];
                    DrwConditionRow(listSubData[sIdx].costPrice.ToString(), Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //持仓股数
                    w = offset[colIdx];
                    var longQty = listSubData[sIdx].longQty;
                    DrwConditionRow(longQty.ToString(), Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //总费用
                    w = offset[colIdx];
                    DrwConditionRow(listSubData[sIdx].dealerDeliverFee.ToString(), Padding.Left, top, w, ref rctSub, f, b, g);
                    colIdx = colIdx + 1;
                    //浮动盈亏
                    w = offset[colIdx];
                    // positionProfit goes through its string form into a decimal so the sign test
                    // and the text share the same value.
                    decimal underlyingProfit = decimal.Parse(listSubData[sIdx].positionProfit.ToString());
                    // Zero profit falls back to the table's fore color instead of the neutral
                    // value color.
                    using (SolidBrush a = new SolidBrush(GetUpDownColor(underlyingProfit, this.drwTable.ForeColor)))
                    {
                        DrwConditionRow(underlyingProfit.ToString(), Padding.Left, top, w, ref rctSub, f, a, g);
                    }
                }

                // Only the horizontal offsets changed rctSub, so its Y and Height are still the
                // row's and the side borders span the full sub-row.
                using (var pen = new Pen((Color.FromArgb(59, 57, 57)), 1))
                {
                    g.DrawLine(pen, new PointF(rct.X + leftOffset / 2 - 1, rctSub.Y - 1), new PointF(rct.X + leftOffset / 2 - 1, rctSub.Y + rctSub.Height));
                    g.DrawLine(pen, new PointF(rct.Right - leftOffset / 2, rctSub.Y - 1), new PointF(rct.Right - leftOffset / 2, rctSub.Y + rctSub.Height));
                    // The bottom border closes the sub-table on its last row only: with 3
                    // sub-rows, SecondTableDic[rIdx] is 3 and the line is drawn at sIdx 2.
                    if (this.drwTable.SecondTableDic.Keys.Contains(rIdx) && (this.drwTable.SecondTableDic[rIdx] - 1) == sIdx)
                    {
                        g.DrawLine(pen, new PointF(rct.X + leftOffset / 2, rctSub.Y + rctSub.Height), new PointF(rct.Right - leftOffset / 2, rctSub.Y + rctSub.Height));
                    }
                }
            }
        }

        // 绘制。

        private void DrwConditionRow(string txt, int padLeft, float txtY, float colWidth, ref RectangleF rect, Font f, Brush b, Graphics g)
        {
            // Draws one centered cell and moves rect right by colWidth through ref, which is how
            // consecutive calls step across the columns.
            var size = g.MeasureString(txt, f);
            var txtWidth = size.Width;
            var x = padLeft + rect.Left + colWidth / 2 - txtWidth / 2 - 10;
            g.DrawString(txt, f, b, new PointF(x, txtY));
            rect.Offset(colWidth, 0);
        }

        /// <summary>
        /// 交易员统计 列表 表格自定义颜色
        /// </summary>
        /// <param name="row">列表当前行索引</param>
        /// <param name="col">列表当前列索引</param>
        /// <param name="hsTodayDealerTrade">HsTodayDealerTrade类型参数</param>
        /// <returns></returns>
        private Color DrwTable_CustomCellColor(int row, int col, HsTodayDealerTrade hsTodayDealerTrade)
        {
            // Column 2 is total profit and column 7 floating profit, matching the column list in
            // InitDrawTable; every other column gets a fixed light grey.
            switch (col)
            {
                case 2:
                    return GetUpDownColor(hsTodayDealerTrade.dayNetProfit);
                case 7:
                    return GetUpDownColor(hsTodayDealerTrade.positionProfit);
                default:
                    return Color.FromArgb(241, 241, 241);
            }
        }

        /// <summary>
        /// 设置数据. 数值大小返回颜色值 白 红 绿 
        /// </summary>
        /// <param name="num">解析json的数值</param>
        public Color GetUpDownColor(decimal num)
        {
            // Positive values get the rise color, negative ones the down color, and zero the
            // neutral table value color.
            if (num > 0)
            {
                return CustomColor.CrRise;
            }
            else if (num < 0)
            {
                return CustomColor.CrTableValueDown;
            }
            else
            {
                return CustomColor.CrTableValue;
            }
        }

        /// <summary>
        /// 设置数据. 数值大小返回颜色值 白 红 绿 加持（交易员名单表格底色与浮动盈亏字段底色一致）
        /// </summary>
        /// <param name="num">解析json的数值</param>
        /// <param name="flat">背景色，第一列和最后展开箭头列用的背景色，可根据具体需求传递对应颜色参数</param>
        public Color GetUpDownColor(decimal num, Color flat)
        {
            // Same sign rule as the one-argument overload, except zero returns the caller's color.
            if (num > 0)
            {
                return CustomColor.CrRise;
            }
            else if (num < 0)
            {
                return CustomColor.CrTableValueDown;
            }
            else
            {
                return flat;
            }
        }

        /// <summary>
        /// The request runs on the thread pool and its result is not returned here; it arrives
        /// through HsTodayDealerTrade_Changed. The page requested is _currentPage as read when the
        /// task runs.
        /// </summary>
        private async void GetTodayDealerTrade()
        {
            await Task.Run(() =>
            {
                hsOmsTrade.GetHsTodayDealerTrade(MarketType.HK, _currentPage, pageSize);
            });
        }

        /// <summary>
        /// The result arrives through HsTodayTradeOverview_Changed, which refreshes the summary
        /// bar.
        /// </summary>
        private async void GetHsTodayTradeOverview()
        {
            await Task.Run(() =>
            {
                hsOmsTrade.GetHsTodayTradeOverview(MarketType.HK);
            });
        }
        private void ExcuteExpand()
        {
            // Runs under the table's lock so SecondTableDic and the row list are not changed while
            // the table reads them.
            lock (this.drwTable.DickLocker)
            {
                if (this._isExpand)
                {
                    // Expanded mode: each cached dealer found on the current page gets its full
                    // position count. For example, dealer 1001 at row 3 with 4 positions sets
                    // SecondTableDic[3] to 4, and dealers missing from the page are ignored.
                    foreach (var item in this.dicSecondDataDic)
                    {
                        if (this.hsTodayDealerTrades == null)
                        {
                            return;
                        }
                        var index = this.hsTodayDealerTrades.FindIndex(a => { return a.dealerAccountId == item.Key; });
                        if (index >= 0)
                        {
                            // Rows toggled by hand keep their own state.
                            if (singleExpandClicks.Contains(item.Key))
                            {
                                continue;
                            }
                            this.drwTable.SecondTableDic[index] = item.Value.Count;
                        }
                    }
                }
                else
                {
                    if (this.hsTodayDealerTrades == null)
                    {
                        return;
                    }
                    // Collapsed mode sets every row to 0 except the hand-toggled ones.
                    for (int i = 0; i < this.hsTodayDealerTrades.Count; i++)
                    {
                        if (singleExpandClicks.Contains(hsTodayDealerTrades[i].dealerAccountId))
                        {
                            continue;
                        }
                        this.drwTable.SecondTableDic[i] = 0;
                    }
                }
            }
        }


        private void SetBar()
        {
            // Without HK stock permission all six summary figures are shown as 0 and the overview
            // is not read.
            if (!VTradeLogin.HKStockPermission)
            {
                _baseBar["交易员数"] = 0;
                _baseBar["日交易笔数"] = 0;
                _baseBar["日盈亏(已平仓)"] = 0;
                _baseBar["分配购买力"] = 0;
                _baseBar["日交易总量"] = 0;
                _baseBar["日盈亏(含持仓)"] = 0;
                return;
            }
            //数量
            var overview = hsOmsTrade.hsTodayTradeOverview;
            // If no overview has arrived yet, the bar keeps its previous values.
            if (overview != null)
            {
                _baseBar["交易员数"] = overview.haveDealerCount;
                _baseBar["日交易笔数"] = overview.tradingCount;
                // The three profit and balance figures go through their text form and fall back to
                // 0.00 if that text is not a decimal.
                _baseBar["日盈亏(已平仓)"] = decimal.TryParse(overview.noPositionProfit.ToString(), out decimal noPositionProfit) ? noPositionProfit : 0.00m;
                _baseBar["分配购买力"] = decimal.TryParse(overview.allocatedBalance.ToString(), out decimal allocatedBalance) ? allocatedBalance : 0.00m;
                _baseBar["日交易总量"] = overview.tradingAmount;
                _baseBar["日盈亏(含持仓)"] = decimal.TryParse(overview.dayNetProfit.ToString(), out decimal dayNetProfit) ? dayNetProfit : 0.00m;
            }
        }

        /// <summary>
        /// 设置表格滚动数据
        /// </summary>
        private void ResetScrollY()
        {
            try
            {
                // Hands the table a callback, not a number, so the height is worked out again from
                // the current expansion each time the table asks.
                drwTable.ScrollY.CalcHeight = CalcScrollHeight;
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error($"设置滚动条异常:{ex}");
            }
        }

        private void ExpandAll_Click(object sender, EventArgs e)
        {
            // Flips the shared mode that ExcuteExpand reads.
            _isExpand = !_isExpand;
            ExcuteExpandOperate();
        }

        private void ExcuteExpandOperate()
        {
            // Clearing the hand-toggled list first lets expand-all or collapse-all override every
            // row, manual toggles included.
            this.singleExpandClicks.Clear();
            this.ExcuteExpand();
            if (_isExpand)
            {
                // The button label names the action the next click will take.
                _btnExpandAll.Text = "全部收起";
            }
            else
            {
                _btnExpandAll.Text = "全部展开";
            }
            ResetScrollY();
            this.drwTable.Invalidate();
        }

        #region  事件自定义
        /// <summary>
        /// Undoes the constructor's subscriptions and the isOpenTrade flag so the shared trade
        /// service stops calling into a closed form.
        /// </summary>
        private void FormTradersManage_FormClosing(object sender, FormClosingEventArgs e)
        {
            hsOmsTrade.isOpenTrade = false;
            AppEvent.HsTodayTradeOverviewChanged -= HsTodayTradeOverview_Changed;
            AppEvent.HsTodayDealerTradeChanged -= HsTodayDealerTrade_Changed;
            AppEvent.HsDealerPositionChanged -= HsDealerPosition_Changed;
        }
        #endregion
        #region 全局事件

        private void HsTodayTradeOverview_Changed(MarketType marketType, string status)
        {
            SetBar();
        }

        private async void HsTodayDealerTrade_Changed(MarketType marketType, string status)
        {
            if (hsOmsTrade.mapHsTodayDealerTrade == null)
            {
                return;
            }

            // The pager's last page comes from the total page count in the reply.
            _pagination.LastPage = hsOmsTrade.mapHsTodayDealerTrade.totalPages;

            var data = hsOmsTrade.hsTodayDealerTrade;
            //初始化链接控件到字典
            if (data != null)
            {
                // Buttons are created once per row index and reused on later pages; a page with
                // more rows than any page before it adds only the missing indexes.
                for (int i = 0; i < data.Count; i++)
                {
                    if (!dicSecondTableButtons.ContainsKey(i))
                    {
                        DrwButton drwButton = new DrwButton(this)
                        {
                            Icon = this._imgDetail,
                            MouseEnteredBgColor = Color.Transparent,
                            FocusedBgColor = Color.Transparent,
                            BackColor = Color.Transparent,
                            id = i
                        };

                        this.dicSecondTableButtons.TryAdd(i, drwButton);
                    }
                    if (!dicSecondTableExpandButtons.ContainsKey(i))
                    {
                        DrwButton drwButton = new DrwButton(this)
                        {
                            Icon = this._imgDetail_S,
                            MouseEnteredBgColor = Color.Transparent,
                            FocusedBgColor = Color.Transparent,
                            BackColor = Color.Transparent,
                            id = i
                        };
                        // Only the expand buttons receive a click handler; their id is the row
                        // index read back in ImageExpandButton_Click.
                        drwButton.Click += ImageExpandButton_Click;
                        this.dicSecondTableExpandButtons.TryAdd(i, drwButton);
                    }
                }
            }

            // The list is refilled in place under the table's lock so drawing never sees a
            // half-filled page.
            lock (drwTable.DickLocker)
            {
                if (this.hsTodayDealerTrades != null)
                {
                    this.hsTodayDealerTrades.Clear();
                    this.hsTodayDealerTrades.AddRange(data);
                }

            }
            // The position cache is rebuilt for the new page's dealers before expansion is
            // reapplied, since ExcuteExpand reads the cache counts.
            UpdateOrAddSecondDataDic();
            ExcuteExpand();

            drwTable.Invalidate();
        }
        // 展开button点击事件
        private void ImageExpandButton_Click(object sender, EventArgs e)
        {
            // The button id is a row index on the current page, used to find the dealer it belongs
            // to.
            DrwButton btn = sender as DrwButton;
            int idx = btn.id;
            var dealerAccountId = this.hsTodayDealerTrades[btn.id].dealerAccountId;
            // Also requests a fresh copy of the current page; its reply runs ExcuteExpand, which
            // leaves this row alone because of singleExpandClicks.
            GetTodayDealerTrade();
            if (idx >= 0)//扩展
            {
                int secondTableCount = this.drwTable.SecondTableDic[idx];
                // The count comes straight from the service's full position list rather than the
                // per-page cache.
                var listSubData = hsOmsTrade.hsDealerPosition.Where(a => { return a.dealerAccountId.Equals(dealerAccountId); }).ToList();
                // The dealer id is added on every click, so it can appear more than once; Contains
                // still works and the list is cleared on expand-all or page change.
                this.singleExpandClicks.Add(dealerAccountId);
                // Collapsed rows expand to show every position; expanded rows collapse to 0.
                if (secondTableCount == 0)
                {
                    this.drwTable.SecondTableDic[idx] = listSubData.Count;
                }
                else
                {
                    this.drwTable.SecondTableDic[idx] = 0;
                }
            }
            // The row count changed, so the scroll height is recalculated before the repaint.
            ResetScrollY();

            drwTable.Invalidate();
        }
        private void HsDealerPosition_Changed(MarketType marketType, string status)
        {
            UpdateOrAddSecondDataDic();
            ExcuteExpand();

            drwTable.Invalidate();
        }

        private void UpdateOrAddSecondDataDic()
        {
            // Locks on the service's own object, so the position and trade lists are not replaced
            // while they are read.
            lock (hsOmsTrade.updateDealerObj)
            {
                var hsDealerPositions = hsOmsTrade.hsDealerPosition;
                if (hsDealerPositions == null)
                {
                    return;
                }
                if (hsOmsTrade.hsTodayDealerTrade == null)
                {
                    return;
                }
                // Only dealers on the current page are cached; distinct ids avoid repeat work when
                // a dealer appears twice.
                var dealerAccountIds = hsOmsTrade.hsTodayDealerTrade?.Select(a => a.dealerAccountId).Distinct();
                foreach (var dealerAccountId in dealerAccountIds)
                {
                    var listSubData = hsDealerPositions.Where(a => { return a.dealerAccountId.Equals(dealerAccountId); }).ToList();

                    List<HsDealerPosition> oldSubData;
                    // An existing entry is replaced with the freshly filtered list, and a new
                    // dealer is added; entries for dealers no longer listed stay until a page
                    // change clears the cache.
                    if (this.dicSecondDataDic.TryGetValue(dealerAccountId, out oldSubData))
                    {
                        this.dicSecondDataDic.TryUpdate(dealerAccountId, listSubData, oldSubData);
                    }
                    else
                    {
                        this.dicSecondDataDic.TryAdd(dealerAccountId, listSubData);
                    }
                }

            }
        }
        #endregion
        #region 控件事件
        /// <summary>
        /// Lays everything out at fixed offsets from the top and scales only the table and pager
        /// with the client size; for a client height of 450 the table is 195 pixels tall and the
        /// pager starts at 418.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            try
            {
                var w = this.ClientRectangle.Width;
                var h = this.ClientRectangle.Height;
                using (SolidBrush bg = new SolidBrush(CustomColor.CrSummaryBack))
                {
                    // A 146-pixel summary band from y 30 sits behind the market buttons and the
                    // summary bar.
                    g.FillRectangle(bg, 4, 30, w - 8, 146);
                }

                _barBtn.Draw(g, new Rectangle(8, 35, 136, 26));
                using (SolidBrush bg2 = new SolidBrush(CustomColor.CrBarBack))
                {
                    g.FillRectangle(bg2, _baseBarRct);
                }
                _baseBar.Draw(g, _baseBarRct);

                _btnExpandAll.Draw(g, new Rectangle(12, 186, 90, 24));

                // The table fills the space between the expand-all button row and the pager.
                drwTable.Draw(g, new Rectangle(4, 220, w - 8, h - 255));

                _pagination.Draw(g, new Rectangle(4, h - 32, w - 8, 20));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Releases the designer container when one was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "FormTradersManage2";
        }
        #endregion

        /// <summary>
        /// 设置滚动条显示高度
        /// </summary>
        float CalcScrollHeight()
        {
            // Height is RowHeight times main rows plus sub-rows plus one header row for each
            // expanded row. For example, 20 rows with two expanded rows of 3 and 2 positions give
            // 23 × (20 + 5 + 2) = 621.
            int td = 0;
            if (drwTable.DataSource != null)
            {
                int expCount = 0;
                int expCount1 = 0;
                if (drwTable.SecondTableDic != null && drwTable.SecondTableDic.Values != null)
                {
                    foreach (var item in drwTable.SecondTableDic.Values)
                    {
                        // A zero entry is a collapsed row and adds neither sub-rows nor a header.
                        if (item != 0)
                        {
                            expCount = expCount + item;
                            expCount1++;
                        }
                    }
                }
                td = (drwTable.RowHeight * (drwTable.DataSource.Count() + expCount + expCount1))
                  ;
            }
            // 0 is returned when no data source is bound.
            return td;
        }

    }
}
