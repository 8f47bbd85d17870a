/*
 * Shows Hong Kong stock positions as a drawn table with one row per stock, where each row can open
 * into per-trader sub-rows, above a summary bar of daily totals. The constructor subscribes to
 * AppEvent events and starts background requests on the shared HsOmsTrade service. When an event
 * fires, its handler copies the service's lists into form state: row data goes into
 * hsPositionManageData1s, and trader rows are grouped by stock code into dicSecondDataDic.
 * ExcuteExpand then rebuilds drwTable.SecondTableDic, which maps each row index to the number of
 * sub-rows shown, and the table is repainted. Expansion state comes from two sources that work
 * together: the expand-all flag _isExpand, and singleExpandClicks, which holds rows toggled by
 * hand. All painting happens in AddBackground, at fixed positions.
 */
using GALMEZA.Common;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VTradeBoss.Theme;
using GALMEZA.Service.VTrade;

namespace VTradeBoss.Forms
{
    //持仓管理
    public class FormPositionManage2 : DefForm
    {
        /// <summary>
        /// Stock codes whose rows were toggled with their own icon. ExcuteExpand leaves the counts
        /// of these rows alone in both modes. ExpandAll_Click clears the list on every mode switch,
        /// so after a switch every row follows the new mode.
        /// </summary>
        List<string> singleExpandClicks = new List<string>();

        /// <summary>
        /// Row icons: _imgDetail marks a collapsed row, and _imgDetail_S marks a row whose
        /// SecondTableDic count is above zero.
        /// </summary>
        private readonly Image _imgDetail;
        private readonly Image _imgDetail_S;

        /// <summary>
        /// Expand-all mode, flipped only by ExpandAll_Click and read by ExcuteExpand.
        /// </summary>
        bool _isExpand = false;
        /// <summary>
        /// Page number sent with pageSize to GetHsTodayDealerTrade; the constructor sets it to 1.
        /// </summary>
        private int _currentPage;
        private int _lastPage;
        private int pageSize = 20;

        /// <summary>
        /// Keyed by first-level row index, not by stock code. HsPositionManageData1_Changed adds an
        /// entry for every index up to the longest list seen and never removes one. After the list
        /// changes, a button therefore serves whatever stock now sits at its index.
        /// </summary>
        ConcurrentDictionary<int, DrwButton> dicSecondTableExpandButtons = new ConcurrentDictionary<int, DrwButton>();
        ConcurrentDictionary<int, DrwButton> dicSecondTableButtons = new ConcurrentDictionary<int, DrwButton>();
        /// <summary>
        /// Labels of the sub-table header line, drawn by DrwTable_SecondTableExpand when sIdx is
        /// -1.
        /// </summary>
        string[] _header = {
            "交易账号",  "平均进价", "持仓股数", "总费用", "浮动盈亏"
        };
        /// <summary>
        /// Every trader row of a stock, long and short together. Filtering by the sign of longQty
        /// happens later, in drawing, ExcuteExpand and the row click.
        /// </summary>
        ConcurrentDictionary<string, List<HsPositionManageData2>> dicSecondDataDic = new ConcurrentDictionary<string, List<HsPositionManageData2>>();

        private readonly Pagination _pagination;
        private readonly DrwButton _btnExpandAll;
        private readonly BarBtn _barBtn;
        private DrwButton _btnCurType;

        /// <summary>
        /// Summary bar area. SetBar repaints only this rectangle, and AddBackground fills a
        /// backdrop 4 px wider on each side and 30 px taller above it, which holds the bar buttons
        /// drawn at y 34.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 60, 884, 112);
        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_POSITION_BOSS;
        private BaseBar _baseBar;

        private DrwTable<HsPositionManageData1> drwTable;
        /// <summary>
        /// Shared service that owns the position and overview lists and raises the AppEvent events
        /// this form listens to.
        /// </summary>
        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();
        /// <summary>
        /// Last day net profit written to the bar. SetBar rewrites and repaints that field only
        /// when the new value differs. Because this starts at 0, an incoming 0 is not written
        /// through that branch.
        /// </summary>
        private decimal dayNetProfitPre;
        /// <summary>
        /// The one list object bound to drwTable.DataSource. HsPositionManageData1_Changed replaces
        /// its contents in place rather than assigning a new list, so the binding keeps pointing at
        /// current data.
        /// </summary>
        private List<HsPositionManageData1> hsPositionManageData1s = new List<HsPositionManageData1>();

        private IContainer components = null;

        /// <summary>
        /// Order matters here: drwTable is built by InitDrawTable before the event subscriptions,
        /// because every handler touches it. The requests run on background threads and may answer
        /// before DataSource is set on the last line. That is harmless, because the handlers fill
        /// the same list object that line binds.
        /// </summary>
        public FormPositionManage2()
        {
            // The factory is constructed with this form before MainBar is called; the instance
            // itself is not kept.
            new BarFactory(this);
            _baseBar = BarFactory.MainBar(_barType);
            _barBtn = new BarBtn(this);
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_POSITION_BOSS;
            _btnCurType = _barBtn.BtnHkStocks;
            _btnCurType.Focused = true;

            Text = @"持仓管理";
            MinimumSize = ClientSize = new Size(900, 430);
            BackColor = Color.FromArgb(27, 27, 27);
            GroupId = '*';
            Icon = System.Drawing.Icon.FromHandle(Properties.Resources.icon_Traders.GetHicon());

            FormClosing += FormPositionManage_FormClosing;
            _currentPage = 1;
            _isExpand = false;
            _imgDetail = Properties.Resources.icon_condition_manage_detail_small;
            _imgDetail_S = Properties.Resources.icon_condition_manage_detail_small_s;
            _pagination = new Pagination(this);
            _btnExpandAll = new DrwButton(this)
            {
                Text = "全部展开",
                ForeColor = CustomColor.CrBtnFore,
                IsFillet = false,
                BackColor = CustomColor.CrBtnBack,
                MouseEnteredFont = CustomFont.BtnFontBold,
                FocusedFont = CustomFont.BtnFontBold,
                Font = CustomFont.BtnFontBold,
            };
            // Setting FocusedBgColor to the normal back color keeps the button's look unchanged
            // when it has focus.
            _btnExpandAll.BackColor = _btnExpandAll.FocusedBgColor = CustomColor.CrBtnBack; _btnExpandAll.Click += ExpandAll_Click;
            InitDrawTable();
            this.MouseLeave += Form_MouseLeave;
            this.MouseEnter += Form_MouseEnter;
            this.FormClosed += Form_Closed;
            // Each subscription is undone in Form_Closed; the overview handler is also removed
            // earlier, in FormPositionManage_FormClosing.
            AppEvent.HsPositionManageData1Changed += HsPositionManageData1_Changed;
            AppEvent.HsPositionManageData2Changed += HsPositionManageData2_Changed;
            AppEvent.HsTodayTradeOverviewChanged += HsTodayTradeOverview_Changed;
            // Flag on the shared service that is true while this form is open and cleared in
            // FormPositionManage_FormClosing.
            hsOmsTrade.isOpenPosition = true;
            // Fire-and-forget requests; the data reaches the form only through the three handlers
            // subscribed above.
            GetHsPositionManageData1();
            GetHsPositionManageData2();
            GetHsTodayTradeOverview();
            drwTable.DataSource = hsPositionManageData1s;
        }
        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            // The overview handler was already removed during FormClosing. Removing a delegate
            // that is not subscribed does nothing, so the repeat is harmless.
            AppEvent.HsPositionManageData1Changed -= HsPositionManageData1_Changed;
            AppEvent.HsPositionManageData2Changed -= HsPositionManageData2_Changed;
            AppEvent.HsTodayTradeOverviewChanged -= HsTodayTradeOverview_Changed;
            this.FormClosed -= Form_Closed;
        }
        /// <summary>
        /// 持仓列表-展开修改
        /// </summary>
        /// <param name="marketType"></param>
        /// <param name="status"></param>
        private void HsPositionManageData2_Changed(MarketType marketType, string status)
        {
            // Grouping is done under the service's updatePositionObj lock, so the list is not read
            // while other code holding that lock changes it. ExcuteExpand and the repaint run
            // after the lock is released.
            lock (hsOmsTrade.updatePositionObj)
            {
                List<HsPositionManageData2> datalist = hsOmsTrade.hsPositionManageData2s;

                // Example: rows with codes A, A, B give two groups, A with two rows and B with
                // one. A code missing from the new list keeps its previous group in
                // dicSecondDataDic.
                foreach (string stockCode in datalist.Select(a => a.stockCode).Distinct())
                {
                    List<HsPositionManageData2> hsPositionManageData2s = datalist.Where(a => a.stockCode.Equals(stockCode)).ToList();

                    if (dicSecondDataDic.TryGetValue(stockCode, out List<HsPositionManageData2> oldList))
                    {
                        // TryUpdate replaces the group only if it still holds oldList. If another
                        // writer changed it in between, this update is skipped.
                        dicSecondDataDic.TryUpdate(stockCode, hsPositionManageData2s, oldList);
                    }
                    else
                    {
                        dicSecondDataDic.TryAdd(stockCode, hsPositionManageData2s);
                    }
                }
            }

            // In expand-all mode the sub-row counts come from these new groups, so they are
            // recomputed here.
            ExcuteExpand();

            drwTable.Invalidate();
        }
        /// <summary>
        /// 持仓列表更新
        /// </summary>
        /// <param name="marketType"></param>
        /// <param name="status"></param>
        private void HsPositionManageData1_Changed(MarketType marketType, string status)
        {
            if (hsOmsTrade.hsPositionManageData1s == null)
            {
                return;
            }

            // Kept in a local that shadows the field; the field is refilled from it further down.
            List<HsPositionManageData1> hsPositionManageData1s = hsOmsTrade.hsPositionManageData1s;

            if (hsPositionManageData1s != null)
            {
                for (int i = 0; i < hsPositionManageData1s.Count; i++)
                {
                    // The id set on each button is the row index that ImageExpandButton_Click uses
                    // to find its stock.
                    if (!dicSecondTableButtons.ContainsKey(i))
                    {
                        var button = new DrwButton(this)
                        {
                            Icon = _imgDetail,
                            FocusedBgColor = Color.Transparent,
                            MouseEnteredBgColor = Color.Transparent,
                            BackColor = Color.Transparent,
                            id = i,
                        };
                        dicSecondTableButtons.TryAdd(i, button);
                    }

                    if (!dicSecondTableExpandButtons.ContainsKey(i))
                    {
                        DrwButton button = new DrwButton(this)
                        {
                            Icon = _imgDetail_S,
                            FocusedBgColor = Color.Transparent,
                            MouseEnteredBgColor = Color.Transparent,
                            BackColor = Color.Transparent,
                            id = i,
                        };
                        // Only the expand-icon buttons get a click handler.
                        button.Click += ImageExpandButton_Click;

                        dicSecondTableExpandButtons.TryAdd(i, button);
                    }
                }
            }

            // Clear and AddRange run under drwTable.DickLocker, so code taking the same lock never
            // sees the list half-filled.
            lock (drwTable.DickLocker)
            {
                if (this.hsPositionManageData1s != null)
                {
                    this.hsPositionManageData1s.Clear();
                    this.hsPositionManageData1s.AddRange(hsPositionManageData1s);
                }
            }

            // Row indexes may have shifted, so SecondTableDic is recomputed against the new order.
            ExcuteExpand();

            drwTable.Invalidate();
        }

        /// <summary>
        /// 请求持仓列表
        /// </summary>
        async void GetHsPositionManageData1()
        {
            // The call's return is not used. The form reads the service's lists when the matching
            // AppEvent event fires.
            await Task.Run(() =>
            {
                hsOmsTrade.GetHsPositionManageData1(MarketType.HK);
            });
        }
        /// <summary>
        /// 请求持仓列表-展开修改
        /// </summary>
        async void GetHsPositionManageData2()
        {
            await Task.Run(() =>
            {
                hsOmsTrade.GetHsPositionManageData2(MarketType.HK);
            });
        }

        #region #第一层的表

        private void InitDrawTable()
        {
            // SecondTableDic maps a first-level row index to its visible sub-row count; a missing
            // key or 0 means the row is collapsed.
            drwTable = new DrwTable<HsPositionManageData1>(this)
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
                CustomItemBackColor = (row, stock) => row % 2 != 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven
            };

            drwTable.NeedScrollBar = true;
            drwTable.ScrollY.ScrollWidth = 10;
            drwTable.SetScrollBar(true);


            // Column order is relied on by index. Column 0 is the expand icon drawn in
            // CustomDrawCell, and column 7 is the profit colored by DrwTable_CustomCellColor.
            // Inserting a column shifts both.
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("", "", 15, 15) { IsDrawCustom = true });
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("stockCode", "股票代码", 58, 58));
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("stockName", "股票名称", 58, 58));
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("avegePrice", "平均进价", 58, 58));
            // Kept in a variable so the help tooltip below can be attached to this header.
            DrwTable<HsPositionManageData1>.ColumnHeader positionCostCol = new DrwTable<HsPositionManageData1>.ColumnHeader("positionCost", "持仓成本", 58, 58);
            drwTable.Columns.Add(positionCostCol);
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("longQty", "持仓股数", 58, 58));
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("dealerDeliverFee", "总费用", 58, 58));
            drwTable.Columns.Add(new DrwTable<HsPositionManageData1>.ColumnHeader("positionProfit", "浮动盈亏", 58, 58) { IsDrawCustom = true });

            // Attaches an explanatory tooltip to the position-cost header; DrwTable_CustomTitle
            // draws the help mark in the header.
            new DrwHelpButton(this)
            {
                Message = "在计入买入费用后，这只标的的最终价格。"

            }.SetToolTip(positionCostCol);

            drwTable.CustomTitle = DrwTable_CustomTitle;
            drwTable.Columns[0].IsDrawCustom = true;
            drwTable.CustomCellColor += DrwTable_CustomCellColor;

            // Always returns an empty string, so custom cells show no text. Column 0 draws the
            // expand icon at a fixed 15 by 15 box, x 12, 5 px below the cell top.
            drwTable.CustomDrawCell = (row, col, conditionMag, rctDrw, b, g) =>
            {
                switch (col)
                {
                    case 0:
                        rctDrw.Width = 15;
                        rctDrw.Height = 15;
                        rctDrw.X = 12;
                        rctDrw.Y = rctDrw.Y + 5;
                        // TryGetValue leaves button null when no button exists yet for this row
                        // index, and then nothing is drawn.
                        dicSecondTableExpandButtons.TryGetValue(row, out DrwButton button);
                        if (button != null)
                        {
                            // The icon is drawn only once SecondTableDic holds an entry for the
                            // row. In expand-all mode, rows whose stock has no trader group get no
                            // entry from ExcuteExpand and show no icon.
                            if (drwTable.SecondTableDic.ContainsKey(row))
                            {
                                if (drwTable.SecondTableDic[row] > 0)
                                {
                                    button.Icon = _imgDetail_S;
                                }
                                else
                                {
                                    button.Icon = _imgDetail;
                                }

                                button.Draw(g, Rectangle.Round(rctDrw));
                            }

                        }

                        break;
                    case 4:
                        break;
                }

                return string.Empty;
            };

            // Called by the table to draw the lines under an expanded row; see
            // DrwTable_SecondTableExpand for the parameters.
            drwTable.SecondTableExpand += DrwTable_SecondTableExpand;
        }

        /// <summary>
        /// Delegates header drawing to DrwHelpButton so the help mark appears on the position-cost
        /// column.
        /// </summary>
        private void DrwTable_CustomTitle(int colIndex, RectangleF rect, Graphics g)
        {
            DrwHelpButton.DrawTableCustomTitle(drwTable, colIndex, g, rect);
        }

        #endregion

        /// <summary>
        /// Hides the table scroll bar when the mouse leaves the form; Form_MouseEnter shows it
        /// again.
        /// </summary>
        private void Form_MouseLeave(object sender, EventArgs e)
        {
            drwTable.ShowScrollBar = false;
            drwTable.showTableScrollBar();

        }

        private void Form_MouseEnter(object sender, EventArgs e)
        {
            drwTable.ShowScrollBar = true;
            drwTable.showTableScrollBar();
        }

        #region #第二层的表
        /// <summary>
        /// Draws one line under first-level row rIdx. sIdx -1 draws the sub-table header, and 0 or
        /// more draws that trader row. offset holds the drawn widths of the first-level columns, by
        /// the same indexes as Columns. Returns without drawing when the row's stock has no group,
        /// or when the filtered group has no entry at sIdx.
        /// </summary>
        private void DrwTable_SecondTableExpand(int rIdx, int sIdx, RectangleF rct, List<float> offset, Graphics g)
        {
            if (hsPositionManageData1s == null || hsPositionManageData1s.Count == 0)
            {
                return;
            }

            string stockCode = hsPositionManageData1s[rIdx].stockCode;
            if (!dicSecondDataDic.Keys.Contains(stockCode))
            {
                return;
            }

            float offLeft = 6;
            List<HsPositionManageData2> datalist = dicSecondDataDic[stockCode];
            if (datalist == null || datalist.Count < 1)
            {
                return;
            }

            // The sign filter matches the row's direction. Example: a stock total of 300 shares
            // with traders at 500 and -200 shows only the 500 row. A total of 0 takes the negative
            // branch.
            if (hsPositionManageData1s[rIdx].longQty > 0)
            {
                datalist = datalist.Where(a => a.longQty > 0).ToList();
            }
            else
            {
                datalist = datalist.Where(a => a.longQty < 0).ToList();
            }

            // A row opened by hand keeps its count until it is toggled again, so after a refresh
            // with fewer traders the rows past the list stay empty.
            if (datalist == null || datalist.Count < 1 || sIdx >= datalist.Count)
            {
                return;
            }

            // rctItem is inset 10 px on each side and is moved right column by column as a drawing
            // cursor.
            RectangleF rctItem = new RectangleF(rct.X + 10, rct.Y, rct.Width - 20, rct.Height);
            int padLeft = 2;
            float setX = offset[0];
            if (sIdx == -1)
            {
                // Rounded border with only the bottom corners rounded, drawn around the header
                // line.
                var path = DrawUtil.DrawRoundRect(rct.X + offLeft / 2 - 1, rct.Y - 1, rct.Width - offLeft + 1, rct.Height, 2, DrawUtil.RoundPos.BottomAll);
                if (path != null)
                {
                    using (Pen bdPen = new Pen(Color.FromArgb(59, 57, 57), 1))
                    {
                        g.DrawPath(bdPen, path);
                    }
                }

                // i indexes both the label and the offset list.
                int i = 0;


                using (var brush = new SolidBrush(CustomColor.CrSubListHeader))//绘制背景
                {
                    g.FillRectangle(brush, new RectangleF(rct.X + offLeft / 2, rct.Y, rct.Width - offLeft - 1, rct.Height));
                }

                using (var brush = new SolidBrush(CustomColor.CrSummaryValue))
                {
                    foreach (var txt in _header)
                    {
                        var f = CustomFont.TextFont;
                        var len = g.MeasureString(txt, f).Width;
                        var th = g.MeasureString(txt, f).Height;
                        var tx = 0f;
                        // The first label is centered on x = left + offset[1], offset by padLeft -
                        // 10. The cursor then moves by offset[1] here and by offset[3] below.
                        if (i == 0)
                        {
                            tx = padLeft + rctItem.Left + offset[i + 1] - len / 2f - 10;
                            rctItem.Offset(offset[i + 1], 0);
                        }
                        else
                        {
                            // Every later label is centered inside width offset[i + 3], and the
                            // cursor then moves by that same width.
                            tx = padLeft + rctItem.Left + offset[i + 3] / 2f - len / 2 - 10;
                        }
                        var ty = rctItem.Top + rctItem.Height / 2f - th / 2f;
                        g.DrawString(txt, f, brush, new PointF(tx, ty));

                        rctItem.Offset(offset[i + 3], 0);

                        i++;
                        // Moves i past zero-width entries of offset, so i can grow by more than
                        // one per label.
                        for (; offset[i] == 0 && i < offset.Count; i++)
                        {
                            //去掉0的项，勿删
                        }
                    }
                }
            }
            else
            {
                // Sub-rows alternate by parity: even sIdx uses CrTrBackOdd and odd sIdx uses
                // CrTrBackEven.
                using (var brush = new SolidBrush(sIdx % 2 == 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
                {
                    g.FillRectangle(brush, new RectangleF(rct.X + offLeft / 2, rct.Y, rct.Width - offLeft, rct.Height));
                }

                using (var brush = new SolidBrush(Color.White))
                {
                    var f = CustomFont.TextFont;
                    // The height of one sample glyph is used to center each value vertically in
                    // the row.
                    var h = g.MeasureString("华", f).Height;
                    var drawH = rctItem.Top + rctItem.Height / 2f - h / 2f;

                    #region 
                    var drawText = datalist[sIdx].Account.ToString();
                    var left = LocationX(drawText, padLeft, rctItem, offset[0] + offset[1], f, g, true);

                    // The cursor moves past column 1. The trader info is then centered in width
                    // offset[0], measured from that point.
                    rctItem.Offset(offset[1], 0);
                    drawText = datalist[sIdx].dealerBasicInfo.ToString();
                    left = LocationX(drawText, padLeft, rctItem, offset[0], f, g, true);
                    g.DrawString(datalist[sIdx].dealerBasicInfo.ToString(), CustomFont.TextFont, brush, new PointF(left, drawH));

                    #endregion

                    // Each later value follows the same step: move the cursor by a column's width,
                    // then center the text in that width. "N3" gives three decimals with group
                    // separators.
                    rctItem.Offset(offset[4], 0);
                    drawText = datalist[sIdx].deliverPrice.ToString("N3");
                    left = LocationX(drawText, padLeft, rctItem, offset[4], f, g, true);
                    g.DrawString(datalist[sIdx].deliverPrice.ToString("N3"), CustomFont.TextFont, brush, new PointF(left, drawH));

                    rctItem.Offset(offset[5], 0);
                    drawText = datalist[sIdx].longQty.ToString();
                    left = LocationX(drawText, padLeft, rctItem, offset[5], f, g, true);
                    g.DrawString(datalist[sIdx].longQty.ToString(), CustomFont.TextFont, brush, new PointF(left, drawH));

                    rctItem.Offset(offset[6], 0);
                    drawText = datalist[sIdx].dealerDeliverFee.ToString();
                    left = LocationX(drawText, padLeft, rctItem, offset[6], f, g, true);
                    g.DrawString(datalist[sIdx].dealerDeliverFee.ToString(), CustomFont.TextFont, brush, new PointF(left, drawH));


                    rctItem.Offset(offset[7], 0);
                    drawText = datalist[sIdx].positionProfit.ToString();
                    // LocationX example: padLeft 2, cursor left 100, width 58 and text width 20
                    // give 2 + 100 + 29 - 10 - 10 = 111.
                    left = LocationX(drawText, padLeft, rctItem, offset[7], f, g, true);

                    // Profit uses the rise color when positive and the down color when negative;
                    // zero stays white.
                    using (var brushXe = new SolidBrush(GetUpDownColor(decimal.Parse(datalist[sIdx].positionProfit.ToString()), Color.White)))
                    {
                        g.DrawString(datalist[sIdx].positionProfit.ToString(), CustomFont.TextFont, brushXe, new PointF(left, drawH));

                    }




                }

                // Vertical borders on both sides of every sub-row.
                using (Pen pLine = new Pen(Color.FromArgb(59, 57, 57), 1))
                {
                    g.DrawLine(pLine, new PointF(rct.X + offLeft / 2 - 1, rctItem.Y - 1), new PointF(rct.X + offLeft / 2 - 1, rctItem.Y + rctItem.Height));
                    g.DrawLine(pLine, new PointF(rct.Right - offLeft / 2, rctItem.Y - 1), new PointF(rct.Right - offLeft / 2, rctItem.Y + rctItem.Height));

                    // The bottom border is drawn only under the last sub-row. Example: a count of
                    // 3 draws it under sIdx 2.
                    if (drwTable.SecondTableDic.Keys.Contains(rIdx) && drwTable.SecondTableDic[rIdx] - 1 == sIdx)
                    {
                        g.DrawLine(pLine, new PointF(rct.X + offLeft / 2, rctItem.Y + rctItem.Height), new PointF(rct.Right - offLeft / 2, rctItem.Y + rctItem.Height));
                    }
                }
            }

        }

        /// <summary>
        /// Returns the x that centers txt in a column of width colWidth starting at rect.Left,
        /// shifted by padLeft - 10.
        /// </summary>
        private float LocationX(string txt, int padLeft, RectangleF rect, float colWidth, Font f, Graphics g, bool firstCol)
        {

            var len = g.MeasureString(txt, f).Width;

            return padLeft + rect.Left + colWidth / 2 - len / 2 - 10;
        }

        /// <summary>
        /// The color of column 7 follows profit rounded to two decimals. Example: 0.004 becomes
        /// "0.00", which parses to 0 and gets the neutral color.
        /// </summary>
        private Color DrwTable_CustomCellColor(int row, int col, HsPositionManageData1 hsPositionManageData1)
        {
            if (col == 7)
            {
                return GetUpDownColor(decimal.Parse(hsPositionManageData1.positionProfit.ToString("N2")));
            }
            // Every other column uses a fixed light grey.
            return Color.FromArgb(241, 241, 241);
        }


        /// <summary>
        /// Sign-based color with CrTableValue for zero; the overload below lets the caller pick the
        /// zero color.
        /// </summary>
        public Color GetUpDownColor(decimal num)
        {
            if (num > 0)
                return CustomColor.CrRise;
            else if (num < 0)
                return CustomColor.CrTableValueDown;
            else
                return CustomColor.CrTableValue;
        }

        public Color GetUpDownColor(decimal num, Color flat)
        {
            if (num > 0)
                return CustomColor.CrRise;
            else if (num < 0)
                return CustomColor.CrTableValueDown;
            else
                return flat;
        }

        #endregion

        #region 查询逻辑

        /// <summary>
        /// Requests one page of today's dealer trades, using _currentPage and pageSize (20).
        /// ImageExpandButton_Click starts it.
        /// </summary>
        private async void GetTodayDealerTrade()
        {
            await Task.Run(() =>
            {
                this.hsOmsTrade.GetHsTodayDealerTrade(MarketType.HK, _currentPage, pageSize);
            });
        }



        /// <summary>
        /// Requests the daily overview; SetBar reads the result when HsTodayTradeOverviewChanged
        /// fires.
        /// </summary>
        private async void GetHsTodayTradeOverview()
        {
            await Task.Run(() =>
            {
                this.hsOmsTrade.GetHsTodayTradeOverview(MarketType.HK);
            });
        }
        /// <summary>
        /// Serializes ExcuteExpand calls from the event handlers and the click handlers.
        /// </summary>
        private object excuteExpandObj = new object();
        /// <summary>
        /// Rebuilds SecondTableDic from the expand mode. Rows listed in singleExpandClicks keep
        /// their counts. In expand-all mode, each row whose stock has a group gets the size of that
        /// group filtered by sign, which can be 0. Rows without a group are not touched. Otherwise
        /// every row not toggled by hand is set to 0.
        /// </summary>
        private void ExcuteExpand()
        {
            lock (excuteExpandObj)
            {
                if (_isExpand)
                {
                    foreach (var item in dicSecondDataDic)
                    {
                        if (hsPositionManageData1s == null)
                        {
                            return;
                        }

                        // Inner scan over all rows, so every row carrying this stock code is
                        // updated, not just the first.
                        for (int i = 0; i < hsPositionManageData1s.Count; i++)
                        {
                            if (hsPositionManageData1s[i].stockCode.Equals(item.Key))
                            {
                                var index = i;
                                if (!singleExpandClicks.Contains(item.Key))
                                {
                                    List<HsPositionManageData2> hsPositionManageData2s = item.Value;
                                    if (hsPositionManageData1s[index].longQty > 0)
                                    {
                                        hsPositionManageData2s = item.Value.Where(a => a.longQty > 0).ToList();
                                    }
                                    else
                                    {
                                        hsPositionManageData2s = item.Value.Where(a => a.longQty < 0).ToList();
                                    }

                                    if (hsPositionManageData2s != null)
                                    {
                                        drwTable.SecondTableDic[index] = hsPositionManageData2s.Count;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (hsPositionManageData1s == null)
                    {
                        return;
                    }
                    // With no hand toggles, every row index is reset to 0, which also gives every
                    // row an entry so its icon is drawn.
                    if (singleExpandClicks == null || singleExpandClicks.Count < 1)
                    {
                        for (int i = 0; i < hsPositionManageData1s.Count; i++)
                        {
                            drwTable.SecondTableDic[i] = 0;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < hsPositionManageData1s.Count; i++)
                        {
                            if (!singleExpandClicks.Contains(hsPositionManageData1s[i].stockCode))
                            {
                                drwTable.SecondTableDic[i] = 0;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Without Hong Kong stock permission, all six bar fields are set to 0 and the overview is
        /// ignored. Otherwise each field is copied, with unparsable values falling back to 0.00.
        /// Only a changed day net profit triggers a repaint of the bar area.
        /// </summary>
        private void SetBar()
        {
            if (!VTradeLogin.HKStockPermission)
            {
                _baseBar["交易员数"] = 0m;
                _baseBar["日交易笔数"] = 0m;
                _baseBar["日盈亏(已平仓)"] = 0m;
                _baseBar["分配购买力"] = 0m;
                _baseBar["日交易总量"] = 0m;
                _baseBar["日盈亏(含持仓)"] = 0m;
                return;
            }

            HsTodayTradeOverview hsTodayTradeOverview = this.hsOmsTrade.hsTodayTradeOverview;
            if (hsTodayTradeOverview != null)
            {
                _baseBar["交易员数"] = hsTodayTradeOverview.haveDealerCount;
                _baseBar["日交易笔数"] = hsTodayTradeOverview.tradingCount;
                // Passing the value through ToString and TryParse turns any text that is not a
                // number into 0.00 instead of throwing.
                _baseBar["日盈亏(已平仓)"] = decimal.TryParse(hsTodayTradeOverview.noPositionProfit.ToString(), out decimal noPositionprofit) ? noPositionprofit : 0.00m;
                _baseBar["分配购买力"] = decimal.TryParse(hsTodayTradeOverview.allocatedBalance.ToString(), out decimal allocatedBalance) ? allocatedBalance : 0.00m;
                _baseBar["日交易总量"] = hsTodayTradeOverview.tradingAmount;

                if (hsTodayTradeOverview.dayNetProfit != dayNetProfitPre)
                {
                    _baseBar["日盈亏(含持仓)"] = decimal.TryParse(hsTodayTradeOverview.dayNetProfit.ToString(), out decimal dayNetProfit) ? dayNetProfit : 0.00m;
                    dayNetProfitPre = hsTodayTradeOverview.dayNetProfit;

                    Invalidate(_baseBarRct);
                }
            }

        }

        /// <summary>
        /// Installs the function the vertical scroll bar uses to measure content height. Only the
        /// two click handlers call this. The delegate reads DataSource and SecondTableDic each time
        /// it runs, so later data changes are counted once it is installed.
        /// </summary>
        private void ResetScrollY()
        {
            try
            {
                drwTable.ScrollY.CalcHeight = delegate ()
                {
                    var h = 0;
                    if (drwTable.DataSource != null)
                    {
                        var singleExpandCount = 0;
                        var singleRowExpand = 0;
                        if (drwTable.SecondTableDic != null && drwTable.SecondTableDic.Values != null)
                        {
                            foreach (var rowRowCount in drwTable.SecondTableDic.Values)
                            {
                                if (rowRowCount > 0)
                                {
                                    singleExpandCount += rowRowCount;
                                    singleRowExpand += 1; //单个展开行数
                                }
                            }
                        }

                        // Each expanded row adds its sub-rows plus one header line. Example: 10
                        // rows, with two expanded at 3 and 2, give 23 × (10 + 5 + 2) = 391.
                        h = drwTable.RowHeight * (drwTable.DataSource.Count() + singleExpandCount + singleRowExpand);
                    }

                    return h;
                };
            }
            catch (Exception ex)
            {

                Logger.Singleton.Error(string.Format("设置滚动条异常:{0}", ex));
            }
        }

        #region 按钮点击


        /// <summary>
        /// Toggles expand-all mode for every row, swaps the button caption, then recomputes the
        /// scroll height and repaints.
        /// </summary>
        private void ExpandAll_Click(object sender, EventArgs e)
        {
            var button = sender as DrwButton;

            _isExpand = !_isExpand;
            singleExpandClicks.Clear();//当两种展开模式切换时，先清空数据
            ExcuteExpand();

            if (_isExpand)
            {
                button.Text = "全部收起";
            }
            else
            {
                button.Text = "全部展开";
            }
            ResetScrollY();
            drwTable.Invalidate();
        }

        private void FormPositionManage_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Clears the service flag set in the constructor. It also stops overview updates from
            // calling SetBar while the form closes.
            this.hsOmsTrade.isOpenPosition = false;
            AppEvent.HsTodayTradeOverviewChanged -= HsTodayTradeOverview_Changed;
        }

        /// <summary>
        /// Refreshes the summary bar from the service's latest overview.
        /// </summary>
        void HsTodayTradeOverview_Changed(MarketType marketType, string status)
        {
            SetBar();
        }


        /// <summary>
        /// Toggles the sub-rows of the clicked row. button.id is the row index. A collapsed row
        /// opens with the current count of its trader rows filtered by sign, and an open row
        /// collapses to 0.
        /// </summary>
        private void ImageExpandButton_Click(object sender, EventArgs e)
        {
            DrwButton button = sender as DrwButton;
            var id = button.id;

            var stockCode = hsPositionManageData1s[button.id].stockCode;

            GetTodayDealerTrade();
            if (id >= 0)
            {
                int currentRCount = drwTable.SecondTableDic[id];
                // Counts come straight from the service's list, not from dicSecondDataDic, so the
                // count reflects that list at the moment of the click.
                List<HsPositionManageData2> hsPositionManageData2s = hsOmsTrade.hsPositionManageData2s.Where(a => a.stockCode.Equals(stockCode)).ToList();
                if (hsPositionManageData1s[button.id].longQty > 0)
                {
                    hsPositionManageData2s = hsPositionManageData2s.Where(a => a.longQty > 0).ToList();
                }
                else
                {
                    hsPositionManageData2s = hsPositionManageData2s.Where(a => a.longQty < 0).ToList();
                }

                // Added on every click, so a code can appear more than once. Only Contains and
                // Clear are used on this list, and both still behave as expected.
                singleExpandClicks.Add(stockCode);

                if (currentRCount == 0)
                {
                    drwTable.SecondTableDic[id] = hsPositionManageData2s.Count;
                }
                else
                {
                    drwTable.SecondTableDic[id] = 0;
                }
            }

            ResetScrollY();
            drwTable.Invalidate();
        }

        #endregion

        #region 绘制底部
        /// <summary>
        /// Paints the form's content at fixed positions: the summary backdrop and bar buttons, the
        /// bar, the expand-all button at y 186, and the table from y 220 down to 5 px above the
        /// bottom. Any exception is caught and ignored, so the rest of that frame is skipped.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            try
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.SmoothingMode = SmoothingMode.HighQuality;

                using (var brush = new SolidBrush(CustomColor.CrSummaryBack))
                {
                    g.FillRectangle(brush, _baseBarRct.X - 4, _baseBarRct.Y - 30, _baseBarRct.Width + 8, _baseBarRct.Height + 34);
                }
                _barBtn.Draw(g, new Rectangle(8, 34, 136, 26));
                using (var brush = new SolidBrush(CustomColor.CrBarBack))
                {
                    g.FillRectangle(brush, _baseBarRct);
                }
                _baseBar.Draw(g, _baseBarRct);

                this._btnExpandAll.Draw(g, new Rectangle(12, 186, 90, 24));
                this.drwTable.Draw(g, new Rectangle(4, 220, Width - 8, ClientRectangle.Height - 225));
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        /// <summary>
        /// Disposes the components container only when disposing is true and the container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the container, font scaling, an 800 by 450 size and a title; the constructor sets
        /// its own size and title separately.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "FormPositionManage2";
        }
    }
}
