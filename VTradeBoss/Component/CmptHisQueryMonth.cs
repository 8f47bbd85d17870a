/*
 * Shows one of three paged monthly history tables (traders, stocks or contracts, and deals), each
 * paired with its own pager. HisType picks the active table and pager, enables only that pager,
 * and Draw paints only that pair. RefreshSource asks the shared HsOmsTrade instance for the active
 * page of the month in _dtStart and binds the result. It then relabels the headers for the current
 * market. Changing the market or the date range clears all tables and resets the active pager to
 * page 1. Any pager's page change reloads through RefreshSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.Map;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;
using GALMEZA.Control.Pagination;
using VTradeBoss.Theme;

namespace VTradeBoss.Component
{
    public class CmptHisQueryMonth : AModule
    {
        /// <summary>
        /// Holds every help button created in the constructor; Draw calls Draw on each one, with an
        /// empty rectangle, on every paint.
        /// </summary>
        private readonly List<DrwHelpButton> helpButtonList = new List<DrwHelpButton>(); //添加帮助按钮  
        /// <summary>
        /// Read by RefreshSource to pick the query market and the header labels, and by the
        /// CustomDrawCell lambdas to replace futures volume cells with "--".
        /// </summary>
        private MarketType _marketType;
        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();
        /// <summary>
        /// Caption of the current table; the HisType setter rewrites it on each switch.
        /// </summary>
        private string _tableTxt;
        /// <summary>
        /// Each table is paired with the pager below it; CustomCellColor for a table checks that
        /// pager's Enable, so highlighting follows the active view.
        /// </summary>
        private readonly CmptHisQuery_Table<HsHisDealerDetail> TableTraders;
        private readonly Pagination CrPageTraders;
        internal readonly CmptHisQuery_Table<HsHisStockDetail> TableStock;
        private readonly Pagination CrPageStock;
        private readonly CmptHisQuery_Table<HsHisDeliverDetail> TableDeliver;
        private readonly Pagination CrPageTurnover;
        /// <summary>
        /// Only ChangedDate compares and stores this; a different size forces a clear and reload
        /// there.
        /// </summary>
        private int _size;
        /// <summary>
        /// Kept as a field so the MarketType setter can rewrite its message when the market
        /// changes.
        /// </summary>
        private DrwHelpButton helpBalanceC;
        /// <summary>
        /// RefreshSource formats only the year and month of _dtStart ("yyyy-MM"), so any day within
        /// a month yields the same query.
        /// </summary>
        private DateTime _dtStart = DateTime.Now;
        private DateTime _dtEnd = DateTime.Now;
        // 分页大小
        private int pageSize = 20;
        /// <summary>
        /// Setting the market only clears the data and updates help text; nothing is fetched until
        /// RefreshSource runs or HisType is set.
        /// </summary>
        public MarketType MarketType  //切换显示不同的数据
        {
            get
            {
                return _marketType;
            }

            set
            {
                _marketType = value;
                //切换数据源前先清空
                ClearDataSource();

                // For HK the net profit window ends at 16:30 on the month's last day; for any
                // other market it runs to 08:00 on the first day of the next month.
                helpBalanceC.Message = value == MarketType.HK
                    ? "从当月第一天08:00至当月最后一天16:30\r\n包含交易费用的净盈亏值。"
                    : "从当月第一天08:00至次月第一天08:00\r\n包含交易费用的净盈亏值。";
            }
        }
        /// <summary>
        /// Switching view sets the caption, enables only the matching pager, and then reloads,
        /// except in the Turnover case.
        /// </summary>
        public HisDetailsType HisType
        {
            get
            {
                return _hisType;
            }

            set
            {
                _hisType = value;
                // A table whose DataSource is null, because it was cleared or never loaded,
                // restarts at page 1. A table that still holds data keeps its page when the user
                // comes back to it.
                switch (value)
                {
                    case HisDetailsType.Trader:
                        _tableTxt = "交易员明细";
                        SetPageVisible(CrPageTraders);
                        if (TableTraders.DataSource == null)
                        {
                            CrPageTraders.CurrentPage = 1;
                        }
                        RefreshSource();
                        break;
                    case HisDetailsType.Stock:
                        // Only HK and Futures set a stock caption; any other market leaves the
                        // previous caption in place.
                        switch (MarketType)
                        {
                            case MarketType.HK:
                                _tableTxt = "股票明细";
                                break;
                            case MarketType.Futures:
                                _tableTxt = "合约明细";
                                break;
                        }
                        SetPageVisible(CrPageStock);
                        if (TableStock.DataSource == null)
                        {
                            CrPageStock.CurrentPage = 1;
                        }
                        RefreshSource();
                        break;
                    // This branch does not call RefreshSource; the deal table is filled through
                    // BindHsHisDeliverDetail.
                    case HisDetailsType.Turnover:
                        _tableTxt = "成交明细";
                        SetPageVisible(CrPageTurnover);
                        if (TableDeliver.DataSource == null)
                        {
                            CrPageTurnover.CurrentPage = 1;
                        } 
                        break;
                }
            }
        }
        /// <summary>
        /// Appended to a column's header text to form the help-button lookup key in
        /// DrawTableCustomTitleWithColText. For example, header "收益率" with value 0 gives the key
        /// "收益率0".
        /// </summary>
        public int DateTimeType { get; set; }
        /// <summary>
        /// All three tables and pagers draw on the same host control, and all three pagers share
        /// one PageChanged handler. The trader pager starts enabled, matching the default HisType
        /// of Trader (0).
        /// </summary>
        public CmptHisQueryMonth(Control control) : base(control)
        {
            _tableTxt = "交易员明细";
            this.TableTraders = new CmptHisQuery_Table<HsHisDealerDetail>(control);
            this.TableStock = new CmptHisQuery_Table<HsHisStockDetail>(control);
            this.TableDeliver = new CmptHisQuery_Table<HsHisDeliverDetail>(control);
            this.CrPageTraders = new Pagination(control);
            this.CrPageStock = new Pagination(control);
            this.CrPageTurnover = new Pagination(control);
            // A chained assignment that sets all three pagers' text to white.
            this.CrPageStock.ForeColor = this.CrPageTurnover.ForeColor = this.CrPageTraders.ForeColor = Color.White;
            this.CrPageTraders.PageChanged += CrPage_PageChanged;
            this.CrPageStock.PageChanged += CrPage_PageChanged;
            this.CrPageTurnover.PageChanged += CrPage_PageChanged;
            SetPageVisible(CrPageTraders);
            #region 编辑交易员表的表头
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerBasicInfo", "交易员", 88F, 88F)
            { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerTradingCount", "交易笔数", 48F, 48F));
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerTradingAmount", "交易总量", 58F, 88F)
            { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dayNetProfit", "月盈亏", 58F, 58F)
            { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("averageProfitAndLoss", "月盈亏均值", 58F, 58F)
            { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("totalRateOfProfit", "收益率", 58F, 58F));
            #endregion
            #region 编辑股票/合约表的表头
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("stockCode", "股票代码", 58F, 88F)
            { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("stockName", "股票名称", 58F, 58F)
            { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("deliverQty", "交易总笔数", 58F, 88F));
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("deliverAmount", "交易总量", 58F, 58F)
            { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("profitAndLoss", "月盈亏", 58F, 58F)
            { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("averageProfitAndLoss", "月盈亏均值", 58F, 58F)
            { IsDrawCustom = true });
            #endregion
            #region 编辑成交明细表的表头
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverTimeStr", "成交时间", 88F, 88F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("dealerName", "交易员", 158F, 158F)
            { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("stockCode", "股票代码", 88F, 88F)
            { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("stockName", "股票名称", 58F, 58F)
            { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("side", "方向", 48F, 58F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverQty", "成交量", 58F, 58F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverPrice", "成交均价", 58F, 58F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverBalance", "成交金额", 58F, 58F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("totalFee", "总费用", 58F, 58F));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("totalAmount", "结算总额", 58F, 58F));
            #endregion
            #region 帮助按钮
            // Each tooltip string is the header text followed by a 0 or 1 suffix, the same shape
            // as the key built from column text plus DateTimeType.
            var helpProfitAverage = new DrwHelpButton(control) { Message = "净盈亏均值=当日净盈亏 ÷ 交易笔数" };
            helpProfitAverage.SetToolTip("净盈亏均值0");
            var helpProfitOrder = new DrwHelpButton(control) { Message = "盈利单均值=当日净盈亏为正的平仓单总值 ÷ 净盈亏为正的平仓单数" };
            helpProfitOrder.SetToolTip("盈利单均值0");
            var helpLoss = new DrwHelpButton(control) { Message = "亏损单均值=当日净盈亏为负的平仓单总值  ÷ 净盈亏为负的平仓单数" };
            helpLoss.SetToolTip("亏损单均值0");
            helpBalanceC = new DrwHelpButton(control) { Message = "从当月第一天08:00至当月最后一天16:30\r\n包含交易费用的净盈亏值。" };
            helpBalanceC.SetToolTip("净盈亏1");
            this.helpButtonList.Add(helpProfitAverage);
            this.helpButtonList.Add(helpProfitOrder);
            this.helpButtonList.Add(helpLoss);
            this.helpButtonList.Add(helpBalanceC);
            // Only the trader and stock tables route header drawing through the help-button
            // helper; the deal table keeps its default header drawing.
            this.TableTraders.CustomTitle = (colIndex, rect, g) => this.DrawTableCustomTitleWithColText(this.TableTraders, colIndex, g, rect);
            this.TableStock.CustomTitle = (colIndex, rect, g) => this.DrawTableCustomTitleWithColText(this.TableStock, colIndex, g, rect);
            
            #endregion
            #region 点击切换页面
            this.TableTraders.CellMouseClick += (s, e) =>
            {
            };
            // While the trader pager is enabled, column 0 (trader) gets a button-like background,
            // and the hovered cell gets the enter color. Color.Empty leaves other cells at the
            // table's default.
            this.TableTraders.CustomCellColor = (row, col, model) =>
            {
                if (col == 0 && this.CrPageTraders.Enable)
                {
                    return this.TableTraders.MouseEnterColIdx == col && this.TableTraders.MouseEnterIdx == row ?
                        Theme.CustomColor.CrTxtBtnEnter : Theme.CustomColor.CrBtnBack;//加背景色
                }
                else return System.Drawing.Color.Empty;
            };
            // Returns override text for a cell; for futures, column 2 (交易总量) shows "--", otherwise
            // an empty string.
            this.TableTraders.CustomDrawCell = (row, col, select, rect, isMouseEnter, g) =>
            {
                string retVal = String.Empty;

                if (MarketType == MarketType.Futures)
                {
                    if (col == 2)
                    {
                        retVal = "--";
                    }
                }
                return retVal;
            };
            this.TableStock.CellMouseClick += (s, e) =>
            {
            };
            // Columns 0 and 1 (code and name) are styled as buttons while the stock pager is
            // enabled.
            this.TableStock.CustomCellColor = (row, col, model) =>
            {
                if (col <= 1 && this.CrPageStock.Enable)
                {
                    return this.TableStock.MouseEnterColIdx == col && this.TableStock.MouseEnterIdx == row ?
                        Theme.CustomColor.CrTxtBtnEnter : Theme.CustomColor.CrBtnBack;
                }
                else return System.Drawing.Color.Empty;
            };
            // For futures, column 3 (交易总量) shows "--"; every other cell gets an empty string.
            this.TableStock.CustomDrawCell = (row, col, select, rect, isMouseEnter, g) =>
            {
                return MarketType == MarketType.Futures && col == 3 ?
                    "--" : string.Empty;
            };
            this.TableDeliver.CellMouseClick += (s, e) =>
            {
            };
            // Columns 1 to 3 (trader, code, name) are styled as buttons while the deal pager is
            // enabled.
            this.TableDeliver.CustomCellColor = (row, col, model) =>
            {
                if (col >= 1 && col <= 3 && this.CrPageTurnover.Enable)
                {
                    return this.TableDeliver.MouseEnterColIdx == col && this.TableDeliver.MouseEnterIdx == row ?
                        Theme.CustomColor.CrTxtBtnEnter : Theme.CustomColor.CrBtnBack;
                }
                else return System.Drawing.Color.Empty;
            };
            #endregion
            this.TableTraders.SetScrollBar(true);
            this.TableStock.SetScrollBar(true);
            this.TableDeliver.SetScrollBar(true);

            // Hovering the host control shows the scrollbars of all three tables; leaving it hides
            // them.
            control.MouseEnter += this.Control_MouseEnter;
            control.MouseLeave += this.Control_MouseLeave;
        }

        /// <summary>
        /// A null map leaves the current rows and LastPage untouched; otherwise the rows are
        /// replaced and the pager's last page comes from totalPages.
        /// </summary>
        public void BindHsHisDealerDetail(MapHsHisDealerDetail mapHsHisDealerDetail)//股 交易员明细
        {
            if (mapHsHisDealerDetail != null)
            {
                this.TableTraders.DataSource = mapHsHisDealerDetail.hsHisDealerDetails;
                this.CrPageTraders.LastPage = mapHsHisDealerDetail.totalPages;
            }
        }

        /// <summary>
        /// Reads the map stored on the shared HsOmsTrade instance rather than taking it as a
        /// parameter.
        /// </summary>
        public void BindHsHisDeliverDetail()//股 总成交统计
        {
            if (this.hsOmsTrade.mapHsHisDeliverDetail != null)
            {
                this.TableDeliver.DataSource = this.hsOmsTrade.mapHsHisDeliverDetail.hsHisDeliverDetails;
                this.CrPageTurnover.LastPage = this.hsOmsTrade.mapHsHisDeliverDetail.totalPages;
            }
        }

        public void BindHsHisStockDetail(MapHsHisStockDetail mapHsHisStockDetail)//股 股票明细
        {
            if (mapHsHisStockDetail != null)
            {
                this.TableStock.DataSource = mapHsHisStockDetail.hsHisStockDetails;
                this.CrPageStock.LastPage = mapHsHisStockDetail.totalPages;
            }
        }

        //清空或添加表头的帮助按钮
        private void DrawTableCustomTitleWithColText<TData>(DrwTable<TData> table, int colIndex, Graphics g, RectangleF rect)
        {
            // An out-of-range column index draws nothing. When no help button is found under the
            // key, only the header text is drawn.
            var columns = table.Columns;
            if (colIndex < 0 || colIndex >= columns.Count)
            {
                return;
            }

            var column = columns[colIndex];
            using (var brush = new SolidBrush(table.HeaderColor))
            {
                // A per-column StringFormat takes precedence over the table's format.
                var format = column.StringFormat ?? table.StringFormat;
                var font = table.HeaderFont;
                // Lookup key is header text plus DateTimeType; for example, "月盈亏" with value 1
                // becomes "月盈亏1".
                var label = string.Format("{0}{1}", column.Text, DateTimeType);
                if (DrwHelpButton.TryGetButton(table.Control, label, out var helpButton))
                {
                    var textSize = g.MeasureString(column.Text, font, (int)rect.Width, format);
                    var left = rect.X;
                    // disX is the width left after the text and a 10 px margin. Half of what
                    // remains after the icon width is used as the left offset, so text and icon
                    // sit together as a centered block.
                    var disX = rect.Width - textSize.Width - 10f;
                    var x = left + (disX - DrwHelpButton.IconSize.Width) / 2;
                    RectangleF textBox = new RectangleF(x, rect.Top, textSize.Width, textSize.Height);
                    // The text is drawn into the full header rectangle with its format, while
                    // textBox is used only to place the icon after the measured text width plus
                    // DockWidth.
                    g.DrawString(column.Text, table.HeaderFont, brush, rect, format);
                    x = x + textBox.Width + DrwHelpButton.DockWidth;
                    var disY = rect.Y;
                    // The icon is centered vertically in the header rectangle.
                    var y = disY + (rect.Height - DrwHelpButton.IconSize.Height) / 2;
                    helpButton.Draw(g, new Rectangle((int)x, (int)y, DrwHelpButton.IconSize.Width, DrwHelpButton.IconSize.Height));
                }
                else
                {
                    g.DrawString(column.Text, table.HeaderFont, brush, rect, format);
                }
            }
        }

        //控件鼠标离开事件 划上去显示滚动条
        private void Control_MouseLeave(object sender, EventArgs e)
        {

            this.TableTraders.ShowScrollBar = false;
            this.TableTraders.showTableScrollBar();

            this.TableStock.ShowScrollBar = false;
            this.TableStock.showTableScrollBar();

            this.TableDeliver.ShowScrollBar = false;
            this.TableDeliver.showTableScrollBar();
        }

        //控件鼠标进入事件
        private void Control_MouseEnter(object sender, EventArgs e)
        {
            this.TableTraders.ShowScrollBar = true;
            this.TableTraders.showTableScrollBar();

            this.TableStock.ShowScrollBar = true;
            this.TableStock.showTableScrollBar();

            this.TableDeliver.ShowScrollBar = true;
            this.TableDeliver.showTableScrollBar();
        }

        //里面涉及分页的都要加上点击刷新数据源方法
        private void CrPage_PageChanged(int page)
        {
            // The page argument is not read; RefreshSource takes CurrentPage from the active
            // pager, so only the visible table reloads.
            this.RefreshSource();
        }

        //主体绘制部分
        public override void Draw(Graphics g, Rectangle rect)
        {
            // Worked example: for a 400×300 area at the origin, the table gets (6, 8, 387, 260)
            // and the pager strip gets (6, 272, 387, 15) below it.
            Rectangle rectTable = new Rectangle(rect.X + 6, rect.Y + 8, rect.Width - 13, rect.Height - 40);
            Rectangle rectPage = new Rectangle(rect.X + 6, rect.Bottom - 28, rect.Width - 13, 15);
            foreach (var helpButton in this.helpButtonList)
            {
                helpButton.Draw(g, Rectangle.Empty);
            }
            // Only the active table and its pager are painted; the other two keep their data but
            // stay hidden.
            switch (HisType)
            {
                case HisDetailsType.Trader:
                    this.TableTraders.Draw(g, rectTable);
                    this.CrPageTraders.Draw(g, rectPage);
                    break;
                case HisDetailsType.Stock:
                    this.TableStock.Draw(g, rectTable);
                    this.CrPageStock.Draw(g, rectPage);
                    break;
                case HisDetailsType.Turnover:
                    this.TableDeliver.Draw(g, rectTable);
                    this.CrPageTurnover.Draw(g, rectPage);
                    break;
            }
        }

        //切换日期时刷新表格的数据源
        public void ChangedDate(DateTime dtStart, DateTime dtEnd, int page, int size = 32)
        {
            // Same start, end and size do nothing, so repeated calls with unchanged values do not
            // refetch.
            if (this._dtStart != dtStart || this._dtEnd != dtEnd || this._size != size)
            {
                this._dtStart = dtStart;
                this._dtEnd = dtEnd;
                this._size = size;

                // Clearing first resets the active pager to page 1 before the reload uses
                // CurrentPage.
                this.ClearDataSource();
                this.RefreshSource();
            }
        }

        //清除数据源
        private void ClearDataSource()
        {
            // All three tables are emptied but only the active pager is reset here. The other
            // pagers go back to page 1 later in the HisType setter, because their DataSource is
            // now null.
            this.TableTraders.DataSource = null;
            this.TableStock.DataSource = null;
            this.TableDeliver.DataSource = null;
            switch (HisType)
            {
                case HisDetailsType.Trader:
                    this.CrPageTraders.CurrentPage = 1;
                    break;
                case HisDetailsType.Stock:
                    this.CrPageStock.CurrentPage = 1;
                    break;
                case HisDetailsType.Turnover:
                    this.CrPageTurnover.CurrentPage = 1;
                    break;
            }
        }

        //刷新数据源  分页点击切换的时候,市场切换的时候都要刷新数据源
        public void RefreshSource()
        {
            // The Trader and Stock views query the page the pager holds, at 20 rows per page, for
            // the month of _dtStart; _dtEnd is not part of either query.
            switch (this.HisType)
            {
                case HisDetailsType.Trader:

                    MapHsHisDealerDetail hsHisDealerDetail = this.hsOmsTrade.GetHsHisDealerDetailMonth(
                        this.MarketType, this.CrPageTraders.CurrentPage, this.pageSize,
                           _dtStart.ToString("yyyy-MM"));
                        this.BindHsHisDealerDetail(hsHisDealerDetail);
                    break;
                case HisDetailsType.Stock:
                    MapHsHisStockDetail hsHisStockDetail = this.hsOmsTrade.GetHsHisStockDetailMonth(
                        this.MarketType, this.CrPageStock.CurrentPage, this.pageSize,
                          _dtStart.ToString("yyyy-MM"));
                        this.BindHsHisStockDetail(hsHisStockDetail);
                    break;
                case HisDetailsType.Turnover:
                    break;
            }

            // Header text depends on the market and is rewritten on every refresh. The indexes map
            // to stock code and name, and to deal time, code, name and amount (column 7). Other
            // markets keep whatever labels were set before.
            switch (this.MarketType)
            {
                case MarketType.HK:
                    this.TableStock.Columns[0].Text = "股票代码";
                    this.TableStock.Columns[1].Text = "股票名称";
                    this.TableDeliver.Columns[0].Text = "成交时间";
                    this.TableDeliver.Columns[2].Text = "股票代码";
                    this.TableDeliver.Columns[3].Text = "股票名称";
                    this.TableDeliver.Columns[7].Text = "成交金额";

                    break;
                case MarketType.Futures:
                    this.TableStock.Columns[0].Text = "合约";
                    this.TableStock.Columns[1].Text = "名称";
                    this.TableDeliver.Columns[0].Text = "订单时间";
                    this.TableDeliver.Columns[2].Text = "合约";
                    this.TableDeliver.Columns[3].Text = "名称";
                    this.TableDeliver.Columns[7].Text = "价值";

                    break;
            }
        }

        /// <summary>
        /// Defaults to Trader (0), matching the pager the constructor enables.
        /// </summary>
        private HisDetailsType _hisType;

        public enum HisDetailsType
        {
            Trader = 0,
            Stock = 1,
            Turnover = 2
        }

        //设置翻页按钮的显隐
        private void SetPageVisible(Pagination pageVisi)
        {
            // Enables exactly one pager and disables the other two. A pager not among the three
            // changes nothing.
            if (pageVisi == this.CrPageTraders)
            {
                this.CrPageTraders.Enable = true;
                this.CrPageStock.Enable = false;
                this.CrPageTurnover.Enable = false;
            }
            else if (pageVisi == this.CrPageStock)
            {
                this.CrPageStock.Enable = true;
                this.CrPageTraders.Enable = false;
                this.CrPageTurnover.Enable = false;
            }
            else if (pageVisi == this.CrPageTurnover)
            {
                this.CrPageTurnover.Enable = true;
                this.CrPageTraders.Enable = false;
                this.CrPageStock.Enable = false;
            }
        }

    }
}
