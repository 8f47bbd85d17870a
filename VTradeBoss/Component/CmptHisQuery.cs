/*
 * Shows one of three paged history tables (traders, stocks or contracts, and individual trades)
 * for a chosen market and start date. It pulls rows from the shared HsOmsTrade instance. A page
 * change or date change calls RefreshSource, which asks HsOmsTrade for the active table's page and
 * then binds whatever map HsOmsTrade currently holds. The AppEvent handlers bind again when
 * HsOmsTrade reports new data. HisType picks which table and paginator are drawn and enabled, and
 * MarketType decides the column captions, the "--" cells and the balance help text.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Common;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using VTradeBoss.Theme;

#endregion

namespace VTradeBoss.Component
{
    public class CmptHisQuery : AModule
    {
        #region property
        /// <summary>
        /// Backing field for MarketType; it starts at the enum's default value, which is what the
        /// constructor's first dealer request uses.
        /// </summary>
        private MarketType _marketType;
        /// <summary>
        /// Setting the market drops every table's rows and swaps the balance help text between the
        /// HK window and the other one. It needs helpBalanceC, so it works only after the
        /// constructor has created that button. It does not fetch; a later RefreshSource does.
        /// </summary>
        public MarketType MarketType
        {
            get => _marketType;
            set
            {
                _marketType = value;
                ClearDataSource();
                this.helpBalanceC.Message = (value == MarketType.HK) ? "从当月第一天08:00至当月最后一天16:30\r\n包含交易费用的净盈亏值。" : "从当月第一天08:00至次月第一天08:00\r\n包含交易费用的净盈亏值。";
            }
        }

        /// <summary>
        /// The numeric values of these members are fixed, so ints stored or compared elsewhere keep
        /// their meaning.
        /// </summary>
        public enum HisDetailsType
        {
            Trader = 0,
            Stock = 1,
            Turnover = 2
        }

        private HisDetailsType _hisType;
        /// <summary>
        /// Switching views sets the caption text and enables only the matching paginator. That
        /// paginator goes back to page 1 only if its table holds no rows, so returning to a view
        /// that already has data keeps its page. For Stock, a market other than HK or Futures
        /// leaves the previous caption in place.
        /// </summary>
        public HisDetailsType HisType
        {
            get => _hisType;
            set
            {
                _hisType = value;
                switch (value)
                {
                    case HisDetailsType.Trader:
                        this._tableTxt = "交易员明细";
                        SetPageVisible(this.CrPageTraders);
                        if (TableTraders.DataSource == null)
                        {
                            this.CrPageTraders.CurrentPage = 1;
                        }
                        break;
                    case HisDetailsType.Stock:
                        switch (MarketType)
                        {
                            case MarketType.HK:
                                this._tableTxt = "股票明细";
                                break;
                            case MarketType.Futures:
                                this._tableTxt = "合约明细";
                                break;
                            default:
                                break;
                        }                        
                        SetPageVisible(this.CrPageStock);
                        if (TableStock.DataSource == null)
                        {
                            this.CrPageStock.CurrentPage = 1;
                        }
                        break;
                    case HisDetailsType.Turnover:
                        this._tableTxt = "成交明细";
                        SetPageVisible(this.CrPageTurnover);
                        if (TableDeliver.DataSource == null)
                        {
                            this.CrPageTurnover.CurrentPage = 1;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Appended to a column caption to form the key that DrawTableCustomTitleWithColText uses
        /// to look up a help button. For example, caption "净盈亏" with DateTimeType 1 gives key
        /// "净盈亏1".
        /// </summary>
        public Int32 DateTimeType
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// Both dates start at construction time. Only _dtStart's date part, formatted yyyy-MM-dd,
        /// is sent with the requests in RefreshSource.
        /// </summary>
        private DateTime _dtStart = DateTime.Now, _dtEnd = DateTime.Now;

        private string _tableTxt = "交易员明细";
        /// <summary>
        /// The help buttons here are drawn on every Draw call, whichever table is active.
        /// </summary>
        private List<DrwHelpButton> helpButtonList = new List<DrwHelpButton>();
        /// <summary>
        /// A single shared instance: requests go out through it, and the Bind methods read its
        /// mapHsHis* fields back.
        /// </summary>
        private readonly HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        //交易员
        private readonly CmptHisQuery_Table<HsHisDealerDetail> TableTraders;
        /// <summary>
        /// Each table has its own paginator, so each view keeps its own current page and last page.
        /// </summary>
        private readonly Pagination CrPageTraders;

        //股票/合约
        internal readonly CmptHisQuery_Table<HsHisStockDetail> TableStock;
        private readonly Pagination CrPageStock;

        //成交明细
        private readonly CmptHisQuery_Table<HsHisDeliverDetail> TableDeliver;
        private readonly Pagination CrPageTurnover;
        /// <summary>
        /// Field initializers such as pageSize = 20 run before this body, so the request at the end
        /// already uses 20. Order matters here: paginators are enabled before the columns are
        /// added, and the columns must be added before any drawing or caption changes that index
        /// them.
        /// </summary>
        public CmptHisQuery(Control control) : base(control)
        {
            TableTraders = new CmptHisQuery_Table<HsHisDealerDetail>(control);
            TableStock = new CmptHisQuery_Table<HsHisStockDetail>(control);
            TableDeliver = new CmptHisQuery_Table<HsHisDeliverDetail>(control);

            CrPageTraders = new Pagination(control);
            CrPageStock = new Pagination(control);
            CrPageTurnover = new Pagination(control);
            // Pagination text is set to white for all three pagers at once.
            CrPageTraders.ForeColor = CrPageStock.ForeColor = CrPageTurnover.ForeColor = Color.White;

            // All three pagers share one handler. It refetches only for HisType, so a page event
            // from a hidden pager refreshes the active view instead.
            CrPageTraders.PageChanged += CrPage_PageChanged;
            CrPageStock.PageChanged += CrPage_PageChanged;
            CrPageTurnover.PageChanged += CrPage_PageChanged;
            // The default view is Trader, which matches the initial values of _hisType and
            // _tableTxt.
            SetPageVisible(CrPageTraders);

            #region table columns
            // The column order sets the indexes used below: 0 is the trader, 2 is the trade total,
            // which is blanked for futures.
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerBasicInfo", "交易员", 88, 88) { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerTradingCount", "交易笔数", 48, 48));
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dealerTradingAmount", "交易总量", 58, 88) { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("dayNetProfit", "日盈亏", 58, 58) { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("averageProfitAndLoss", "日盈亏均值", 58, 58) { IsDrawCustom = true });
            TableTraders.Columns.Add(new DrwTable<HsHisDealerDetail>.ColumnHeader("totalRateOfProfit", "收益率", 58, 58));
            //股票
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("stockCode", "股票代码", 58, 88) { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("stockName", "股票名称", 58, 58) { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("deliverQty", "交易总笔数", 58, 88));
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("deliverAmount", "交易总量", 58, 58) { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("profitAndLoss", "日盈亏", 58, 58) { IsDrawCustom = true });
            TableStock.Columns.Add(new DrwTable<HsHisStockDetail>.ColumnHeader("averageProfitAndLoss", "日盈亏均值", 58, 58) { IsDrawCustom = true });
                                                                                                                                                        //成交明细
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverTimeStr", "成交时间", 88, 88));

            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("dealerName", "交易员", 158, 158) { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("stockCode", "股票代码", 88, 88) { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("stockName", "股票名称", 58, 58) { IsDrawCustom = true });
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("side", "方向", 48, 58));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverQty", "成交量", 58, 58));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverPrice", "成交均价", 58, 58));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("deliverBalance", "成交金额", 58, 58));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("totalFee", "总费用", 58, 58));
            TableDeliver.Columns.Add(new DrwTable<HsHisDeliverDetail>.ColumnHeader("totalAmount", "结算总额", 58, 58));
            #endregion
            // The tooltip strings are a caption plus a number, the same pattern as the
            // caption-plus-DateTimeType key used when drawing headers.
            DrwHelpButton helpProfitAverage = new DrwHelpButton(control) { Message = "净盈亏均值=当日净盈亏 ÷ 交易笔数" };
            helpProfitAverage.SetToolTip("净盈亏均值" + 0);
            DrwHelpButton helpProfitOrder = new DrwHelpButton(control) { Message = "盈利单均值=当日净盈亏为正的平仓单总值 ÷ 净盈亏为正的平仓单数" };
            helpProfitOrder.SetToolTip("盈利单均值" + 0);
            DrwHelpButton helpLoss = new DrwHelpButton(control) { Message = "亏损单均值=当日净盈亏为负的平仓单总值  ÷ 净盈亏为负的平仓单数" };
            helpLoss.SetToolTip("亏损单均值" + 0);
            // The HK text is used here at first. The MarketType setter replaces it whenever the
            // market changes.
            this.helpBalanceC = new DrwHelpButton(control) { Message = "从当月第一天08:00至当月最后一天16:30\r\n包含交易费用的净盈亏值。" };
            helpBalanceC.SetToolTip("净盈亏" + 1);
            helpButtonList.Add(helpProfitAverage);
            helpButtonList.Add(helpProfitOrder);
            helpButtonList.Add(helpLoss);
            helpButtonList.Add(this.helpBalanceC);

            // Only the trader and stock tables get custom headers, which can carry a help button.
            // The trade table keeps its default header drawing.
            TableTraders.CustomTitle = (colIndex, rect, g) =>
            {
                DrawTableCustomTitleWithColText(TableTraders, colIndex, g, rect);
            };
            TableStock.CustomTitle = (colIndex, rect, g) =>
            {
                DrawTableCustomTitleWithColText(TableStock, colIndex, g, rect);
            };

            TableTraders.CellMouseClick += (s, e) =>
            {
                if (e.ColumnIndex == 0 && CrPageTraders.Enable)
                {
                }
            };
            // Cells the user can hover, trader column 0 in this table, are drawn with a button
            // background while this view's pager is enabled, and in the hover color under the
            // mouse. Color.Empty is returned for every other cell.
            TableTraders.CustomCellColor = (row, col, model) =>
            {
                if (col == 0 && CrPageTraders.Enable)
                {
                    if (TableTraders.MouseEnterColIdx == col && TableTraders.MouseEnterIdx == row)
                    {
                        return CustomColor.CrTxtBtnEnter;
                    }
                    return CustomColor.CrBtnBack;
                }
                return Color.Empty;
            };
            // For futures, column 2 (trade total) shows "--". Any other cell gets an empty string.
            TableTraders.CustomDrawCell = (row, col, select, rect, isMouseEnter, g) =>
            {
                string txt = string.Empty;
                if (this.MarketType == MarketType.Futures)
                {
                    if (col == 2)
                    {
                        txt = "--";
                    }
                }
                return txt;
            };

            TableStock.CellMouseClick += (s, e) =>
            {
                if (e.ColumnIndex <= 1 && CrPageStock.Enable)
                {
                }
            };
            // The same hover coloring as the trader table, applied to stock columns 0 and 1, the
            // code and the name.
            TableStock.CustomCellColor = (row, col, model) =>
            {
                if (col <= 1 && CrPageStock.Enable)
                {
                    if (TableStock.MouseEnterColIdx == col && TableStock.MouseEnterIdx == row)
                    {
                        return CustomColor.CrTxtBtnEnter;
                    }
                    return CustomColor.CrBtnBack;
                }
                return Color.Empty;
            };
            // For futures, column 3 (deliverAmount) shows "--".
            TableStock.CustomDrawCell = (row, col, select, rect, isMouseEnter, g) =>
            {
                string txt = string.Empty;
                if (this.MarketType == MarketType.Futures)
                {
                    if (col == 3)
                    {
                        txt = "--";
                    }
                }
                return txt;
            };
            TableDeliver.CellMouseClick += (s, e) =>
            {
            };
            // In the trade table, columns 1 to 3 (trader, code, name) get the hover coloring.
            TableDeliver.CustomCellColor = (row, col, model) =>
            {
                if (col >= 1 && col <= 3 && CrPageTurnover.Enable)
                {
                    if (TableDeliver.MouseEnterColIdx == col && TableDeliver.MouseEnterIdx == row)
                    {
                        return CustomColor.CrTxtBtnEnter;
                    }
                    return CustomColor.CrBtnBack;
                }
                return Color.Empty;
            };
            // Scroll bars are turned on here. The mouse handlers below then show or hide them as
            // the pointer enters or leaves the host control.
            TableTraders.SetScrollBar(true);
            TableStock.SetScrollBar(true);
            TableDeliver.SetScrollBar(true);

            control.MouseEnter += Control_MouseEnter;
            control.MouseLeave += Control_MouseLeave;

            // Whichever code raises these events, a handler only rebinds from HsOmsTrade's current
            // maps. It ignores the market and status arguments.
            AppEvent.HsHisDealerDetailChanged += HsHisDealerDetail_Changed;
            AppEvent.HsHisDeliverDetailChanged += HsHisDeliverDetail_Changed;
            AppEvent.HsHisStockDetailChanged += HsHisStockDetail_Changed;
            // The first load asks for page 1 of trader details with a null date. MarketType is
            // still its default value at this point.
            hsOmsTrade.GetHsHisDealerDetail(this.MarketType, 1, pageSize, null);
        }

        /// <summary>
        /// Rows requested per page. ChangedDate's size argument is stored, but this value is what
        /// every request sends.
        /// </summary>
        private int pageSize = 20;

        private void HsHisDealerDetail_Changed(MarketType marketType, String status)
        {
            this.BindHsHisDealerDetail();
        }

        /// <summary>
        /// Copies the latest page of rows and the total page count into the table and its pager.
        /// Nothing changes while HsOmsTrade's map is still null, for example before any response
        /// has come back.
        /// </summary>
        public void BindHsHisDealerDetail()
        {
            if (hsOmsTrade.mapHsHisDealerDetail != null)
            {
                this.TableTraders.DataSource = hsOmsTrade.mapHsHisDealerDetail.hsHisDealerDetails;
                this.CrPageTraders.LastPage = hsOmsTrade.mapHsHisDealerDetail.totalPages;
            }
        }

        private void HsHisDeliverDetail_Changed(MarketType marketType, String status)
        {
            this.BindHsHisDeliverDetail();
        }

        /// <summary>
        /// Binds trade rows and the page count in the same way, leaving both untouched while the
        /// map is null.
        /// </summary>
        public void BindHsHisDeliverDetail()
        {
            if (hsOmsTrade.mapHsHisDeliverDetail != null)
            {
                this.TableDeliver.DataSource = hsOmsTrade.mapHsHisDeliverDetail.hsHisDeliverDetails;
                this.CrPageTurnover.LastPage = hsOmsTrade.mapHsHisDeliverDetail.totalPages;
            }
        }

        private void HsHisStockDetail_Changed(MarketType marketType, String status)
        {
            this.BindHsHisStockDetail();
        }

        /// <summary>
        /// Binds the stock or contract rows and their page count in the same way, leaving both
        /// untouched while the map is null.
        /// </summary>
        public void BindHsHisStockDetail()
        {
            if (hsOmsTrade.mapHsHisStockDetail != null)
            {
                this.TableStock.DataSource = hsOmsTrade.mapHsHisStockDetail.hsHisStockDetails;
                this.CrPageStock.LastPage = hsOmsTrade.mapHsHisStockDetail.totalPages;
            }
        }

        /// <summary>
        /// Draws a header caption and, if a help button is registered under caption+DateTimeType,
        /// that button's icon just to the right of the text. Headers without a registered button
        /// get only the caption.
        /// </summary>
        private void DrawTableCustomTitleWithColText<TData>(DrwTable<TData> table, int colIndex, Graphics g, RectangleF rect)
        {
            var cols = table.Columns;
            if (colIndex < 0 || colIndex > cols.Count)
            {
                return;
            }

            var col = cols[colIndex];
            var solidBrush = new SolidBrush(table.HeaderColor);
            var strFormat = col.StringFormat ?? table.StringFormat;
            var font = table.HeaderFont;

            // For example, caption "净盈亏" with DateTimeType 1 looks up "净盈亏1", which matches the
            // string passed to helpBalanceC.SetToolTip.
            var key = String.Format("{0}{1}", col.Text, this.DateTimeType);
            DrwHelpButton button;
            if (DrwHelpButton.TryGetButton(table.Control, key, out button))
            {
                //绘制文字           
                SizeF size = g.MeasureString(col.Text, font, (int)rect.Width, strFormat);
                float widthLeft = rect.X;
                // Worked example: rect X=100, Width=88, measured text width 40 gives widthHave =
                // 88 - 40 - 10 = 38, and the text start = 100 + (38 - icon width) / 2. The button
                // then sits at that start + 40 + DockWidth.
                float widthHave = rect.Width - size.Width - 10; //10:文字往左偏移
                float width = widthLeft + ((widthHave - DrwHelpButton.IconSize.Width) / 2);
                RectangleF textRect = new RectangleF(width, rect.Top, size.Width, size.Height);
                // The caption itself is drawn across the full header rect with the column's
                // format. textRect is used only to place the button.
                g.DrawString(col.Text, table.HeaderFont, solidBrush, rect, strFormat);

                //绘制按钮
                width = width + textRect.Width + DrwHelpButton.DockWidth;
                // Centers the icon vertically in the header. The float coordinates are truncated
                // to int for the button rectangle.
                float height = rect.Y + ((rect.Height - DrwHelpButton.IconSize.Height) / 2);
                button.Draw(g, new Rectangle((int)width, (int)height, DrwHelpButton.IconSize.Width, DrwHelpButton.IconSize.Height));
                return;
            }
            g.DrawString(col.Text, table.HeaderFont, solidBrush, rect, strFormat);
        }

        /// <summary>
        /// Scroll bars on all three tables are hidden when the pointer leaves the host control and
        /// shown again on enter, including tables not currently displayed.
        /// </summary>
        private void Control_MouseLeave(object sender, EventArgs e)
        {
            TableTraders.ShowScrollBar = false;
            TableTraders.showTableScrollBar();

            TableStock.ShowScrollBar = false;
            TableStock.showTableScrollBar();

            TableDeliver.ShowScrollBar = false;
            TableDeliver.showTableScrollBar();
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            TableTraders.ShowScrollBar = true;
            TableTraders.showTableScrollBar();

            TableStock.ShowScrollBar = true;
            TableStock.showTableScrollBar();

            TableDeliver.ShowScrollBar = true;
            TableDeliver.showTableScrollBar();
        }

        /// <summary>
        /// The page number itself is ignored. RefreshSource reads CurrentPage from the pager that
        /// belongs to the active view.
        /// </summary>
        private void CrPage_PageChanged(Int32 page)
        {
            this.RefreshSource();
        }

        /// <summary>
        /// Layout example: rect (0,0,400,300) gives a table area of (6,8,387,260) and a pager strip
        /// of (6,272,387,15), which leaves 13 px below the pager.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            Rectangle rectTable = new Rectangle(rect.X + 6, rect.Y + 8, rect.Width - 13, rect.Height - 40);
            Rectangle rectPage = new Rectangle(rect.X + 6, rect.Bottom - 28, rect.Width - 13, 15);
            // The help buttons get an empty rectangle here. Their visible icons are drawn by
            // DrawTableCustomTitleWithColText with real bounds.
            foreach (var button in helpButtonList)
            {
                button.Draw(g, Rectangle.Empty);
            }
            // Only the active view's table and pager are painted. The other two keep their data
            // but are not drawn.
            switch (this.HisType)
            {
                case HisDetailsType.Trader:
                    TableTraders.Draw(g, rectTable);
                    CrPageTraders.Draw(g, rectPage);
                    break;
                case HisDetailsType.Stock:
                    TableStock.Draw(g, rectTable);
                    CrPageStock.Draw(g, rectPage);
                    break;
                case HisDetailsType.Turnover:
                    TableDeliver.Draw(g, rectTable);
                    CrPageTurnover.Draw(g, rectPage);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts at 0, so the first ChangedDate call with the default size 32 always counts as a
        /// change.
        /// </summary>
        private int _size = 0;
        /// <summary>
        /// Refetches only when the start, end or size differs from the stored values. Both
        /// DateTimes are compared exactly, time of day included. The page argument is not used;
        /// paging comes from the pagers.
        /// </summary>
        public void ChangedDate(DateTime dtStart, DateTime dtEnd, int page, Int32 size = 32)
        {
            if (this._dtStart != dtStart || this._dtEnd != dtEnd || this._size != size)
            {
                this._dtStart = dtStart;
                this._dtEnd = dtEnd;
                this._size = size;
                ClearDataSource();
                this.RefreshSource();
            }
        }

        /// <summary>
        /// Clears all three tables but resets the page number only on the active view's pager. The
        /// other pagers are reset when HisType later switches to them and finds their table empty.
        /// </summary>
        private void ClearDataSource()
        {
            TableTraders.DataSource = null;
            TableStock.DataSource = null;
            TableDeliver.DataSource = null;
            switch (this.HisType)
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
                default:
                    break;
            }
        }
        /// <summary>
        /// Created in the constructor and kept as a field so the MarketType setter can change its
        /// message.
        /// </summary>
        private DrwHelpButton helpBalanceC;
        /// <summary>
        /// Only the active view is requested. For Trader and Turnover the bind runs right after the
        /// request. For Stock it runs before the request, so a response shows up through
        /// HsHisStockDetailChanged. Captions are then relabeled for the current market.
        /// </summary>
        public void RefreshSource()
        {
            switch (this.HisType)
            {
                case HisDetailsType.Trader:
                    // The page comes from the view's own pager, and the date is the start day as
                    // yyyy-MM-dd.
                    hsOmsTrade.GetHsHisDealerDetail(this.MarketType, CrPageTraders.CurrentPage, pageSize, _dtStart.ToString("yyyy-MM-dd"));
                    BindHsHisDealerDetail();
                    break;
                case HisDetailsType.Stock:
                    this.BindHsHisStockDetail();
                    hsOmsTrade.GetHsHisStockDetail(this.MarketType, CrPageStock.CurrentPage, pageSize, _dtStart.ToString("yyyy-MM-dd"));

                    break;
                case HisDetailsType.Turnover:
                    hsOmsTrade.GetHsHisDeliverDetail(this.MarketType, CrPageTurnover.CurrentPage, pageSize, _dtStart.ToString("yyyy-MM-dd"));
                    BindHsHisDeliverDetail();
                    break;
                default:
                    break;
            }

            // Column captions are rewritten on every refresh by index, so these indexes must stay
            // in line with the constructor's column order.
            switch (this.MarketType)
            {
                case MarketType.HK:
                    this.TableStock.Columns[0].Text = "股票代码";
                    this.TableStock.Columns[1].Text = "股票名称";

                    this.TableDeliver.Columns[0].Text = "成交时间";
                    this.TableDeliver.Columns[2].Text = "股票代码";
                    this.TableDeliver.Columns[3].Text = "股票名称";
                    // Index 7 is the deliverBalance column. For futures it is captioned with the
                    // futures label set below.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Enables exactly one pager and disables the other two. The Enable flag also gates the
        /// hover coloring in the CustomCellColor handlers. A pager that is not one of the three
        /// changes nothing.
        /// </summary>
        private void SetPageVisible(Pagination pageVisi)
        {
            if (pageVisi == CrPageTraders)
            {
                CrPageTraders.Enable = true;
                CrPageStock.Enable = false;
                CrPageTurnover.Enable = false;
            }
            else if (pageVisi == CrPageStock)
            {
                CrPageStock.Enable = true;
                CrPageTraders.Enable = false;
                CrPageTurnover.Enable = false;
            }
            else if (pageVisi == CrPageTurnover)
            {
                CrPageTurnover.Enable = true;
                CrPageTraders.Enable = false;
                CrPageStock.Enable = false;
            }
        }
    }
}
