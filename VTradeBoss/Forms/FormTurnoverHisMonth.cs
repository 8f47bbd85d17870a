/*
 * Shows monthly trade history for Hong Kong stocks or futures: a date strip, a row of summary
 * figures, detail tabs and a table. Setting BarType switches the market, rebuilds the summary bar
 * and reloads the current month. ChangedMonth stores the month, pushes its first and last instant
 * to the table and fetches that month's overview into the bar. Clicking the date text covers the
 * form with a dimmed snapshot that holds a month picker. InitYear fills the picker with twelve
 * monthly profit values. The constructor must create the market buttons, ConditionDetails and
 * TableHisQuery before assigning BarType, because the setter uses all of them.
 */
using GALMEZA.Common.Extends;
using GALMEZA.Common.Export;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Calendar;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VTradeBoss.Component;
using VTradeBoss.Properties;
using VTradeBoss.Theme;
using Control = System.Windows.Forms.Control;

namespace VTradeBoss.Forms
{
    public class FormTurnoverHisMonth : DefForm
    {
        /// <summary>
        /// The constructor overwrites this when it assigns BarType, so this value only matters
        /// before that assignment.
        /// </summary>
        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH;
        private BaseBar _baseBar;
        /// <summary>
        /// OnResize replaces this rectangle to follow the form width, and AddBackground paints the
        /// summary bar into it.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 92, 884, 112);

        public BarFactory.BarType BarType
        {
            get { return _barType; }
            set
            {
                // Only the two handled values change the highlighted button, the detail tab text
                // and the table market. Any other value still rebuilds the bar and reloads the
                // month.
                _barType = value;
                switch (value)
                {
                    case BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS:
                        // The old button loses its highlight before the field moves, so only one
                        // market button stays highlighted.
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        ConditionDetails.Text = "合约明细";
                        TableHisQuery.MarketType = MarketType.Futures;
                        break;
                    case BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        ConditionDetails.Text = "股票明细";
                        TableHisQuery.MarketType = MarketType.HK;
                        break;
                }

                // The bar is rebuilt for the new type before ChangedMonth, so SetBar writes into
                // the bar that AddBackground will draw.
                _baseBar = BarFactory.MainBar(BarType);
                ChangedMonth();
            }
        }

        /// <summary>
        ///     开始时间
        /// </summary>
        public DateTime StartTime => new DateTime(_dateTime.Year, _dateTime.Month, 1);

        /// <summary>
        ///     结束时间
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // The end is one second before the next month starts. In a 30-day month this is
                // 23:59:59 on day 30, and the AddMonths call handles year rollover.
                var time = StartTime;
                time = time.AddMonths(1);
                return time.AddSeconds(-1);
            }
        }

        /// <summary>
        /// This holds the current month. StartTime and EndTime read only its year and month, so the
        /// day and time are ignored.
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        private readonly HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        public FormTurnoverHisMonth(BarFactory.BarType barType)
        {
            BackColor = ColorCommon.CrFormBack;
            GroupId = '*';
            MinimumSize = new Size(900, 430);

            // AddBackground uses this size to place the picker point to the left of the date text.
            _pickerSize = new Size(260, 190);
            MonthSelectionPanel = new MonthSelectionPanel
            {
                SelectedYear = _dateTime.Year,
                SelectedMonth = _dateTime.Month,
                Anchor = AnchorStyles.None
            };
            // This panel stays hidden until the date text is clicked. OnCreateControl adds it to
            // Controls, not the constructor.
            _overlayPanel = new Control
            {
                Visible = false,
                Anchor = Anchor,
                BackgroundImageLayout = ImageLayout.Stretch
            };

            Text = "历史查询";
            Icon = Icon.FromHandle(Resources.icon_history.GetHicon());
            CrDateSimple = new DrwDate_Simple(this);
            CrDateSimple.IsMonthDateType = true;
            CrDateSimple.Format = "yyyy年MM月";
            // The date is normalised to day 1 before the month step, so the result is always a
            // first of month. Without it, AddMonths would clamp day 31 to a shorter month's last
            // day.
            CrDateSimple.NextClick = dt => new DateTime(dt.Year, dt.Month, 1).AddMonths(1);
            CrDateSimple.PreviousClick = dt => new DateTime(dt.Year, dt.Month, 1).AddMonths(-1);
            CrDateSimple.DataTextClick = () =>
            {
                // The form is captured as a bitmap and darkened with black at alpha 115. It then
                // serves as the overlay background, so the form looks dimmed behind the picker.
                var map = new Bitmap(Width, Height);
                DrawToBitmap(map, ClientRectangle);
                Graphics.FromImage(map).FillRectangle(new SolidBrush(Color.FromArgb(115, 0, 0, 0)), 0, 0, map.Width,
                    map.Height);

                _overlayPanel.Location = new Point(1, 1);
                _overlayPanel.Size = Size;
                _overlayPanel.BackgroundImage = map;
                // The year must be set before InitYear, because InitYear reads SelectedYear to
                // decide which year's profits to fetch.
                MonthSelectionPanel.SelectedYear = _dateTime.Year;
                InitYear(TableHisQuery.MarketType);
                MonthSelectionPanel.SelectedMonth = _dateTime.Month;
                // The picker is centred horizontally against the current width, 55 pixels from the
                // top.
                MonthSelectionPanel.Location = new Point(Width / 2 - MonthSelectionPanel.Width / 2, 55);
                _overlayPanel.Visible = true;

                if (FindForm() != null)
                {
                    // Resizing and maximising are disabled while the overlay is shown, because the
                    // overlay and its snapshot are sized to the form at the moment of the click.
                    FindForm().FormBorderStyle = FormBorderStyle.FixedSingle;
                    FindForm().MaximizeBox = false;
                }
            };

            _overlayPanel.Controls.Add(MonthSelectionPanel);
            // Clicking anywhere on the dimmed area closes the picker without changing the month
            // and restores resizing.
            _overlayPanel.Click += (sender, e) =>
            {
                _overlayPanel.Visible = false;

                if (FindForm() != null)
                {
                    FindForm().FormBorderStyle = FormBorderStyle.Sizable;
                    FindForm().MaximizeBox = true;
                }
            };

            // Changing the year refetches monthly profits, so the picker shows that year's values.
            MonthSelectionPanel.YearChanged += year => { InitYear(TableHisQuery.MarketType); };
            MonthSelectionPanel.MonthChanged += (year, month) =>
            {
                // The chosen month is loaded before the overlay closes, and the window border is
                // restored afterwards.
                ChangedMonth(new DateTime(year, month, 1));
                _overlayPanel.Visible = false;
                if (FindForm() != null)
                {
                    FindForm().FormBorderStyle = FormBorderStyle.Sizable;
                    FindForm().MaximizeBox = true;
                }
            };

            OverviewInfo = new Overview_His();
            GroupButton = new List<DrwButton>();

            var barFactory = new BarFactory(this);
            _barBtn = new BarBtn(this);
            // Each market button carries its BarType in Tag, and SwitchType_Click parses that Tag
            // back into the enum.
            _barBtn.BtnFutures.Tag = BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS;
            _barBtn.BtnFutures.Click += SwitchType_Click;
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            // This must be assigned before BarType is set, because the setter clears Focused on
            // it.
            _btnCurType = _barBtn.BtnHkStocks;

            TraderDetails = new DrwButton(this)
            {
                Text = "交易员明细",
                Tag = CmptHisQueryMonth.HisDetailsType.Trader
            };
            // No text is set here. The BarType setter fills it with the stock or contract label
            // for the market.
            ConditionDetails = new DrwButton(this)
            {
                Tag = CmptHisQueryMonth.HisDetailsType.Stock
            };
            InitBtn(TraderDetails);
            InitBtn(ConditionDetails);

            _btnExportToExcel = new DrwButton(this)
            {
                Text = "导出月成交数据",
                ForeColor = CustomColor.CrBtnBack,
                MouseEnteredFrColor = CustomColor.CrTxtBtnEnter,
                BackColor = Color.Transparent,
                MouseEnteredBgColor = Color.Transparent,
                Font = CustomFont.BtnFontBig
            };
            _btnExportToExcel.MouseEnteredFont = CustomFont.BtnFontBig;
            _btnExportToExcel.Click += _btnExportToExcel_Click;

            // This must exist before the BarType assignment below, because the setter and
            // ChangedMonth both use TableHisQuery.
            TableHisQuery = new CmptHisQueryMonth(this) { DateTimeType = 1 };
            BarType = barType;
            ChangedMonth(_dateTime);
            // Calling the tab handler directly with the trader button makes trader details the
            // starting tab and dims the other tab.
            Btn_Click(TraderDetails, null);

            // This is wired only after the first load, so the initial ChangedMonth calls do not
            // also run through the date control's callback.
            CrDateSimple.DateClick = ChangedMonth;

            //绑定默认界面数据
            InitYear(TableHisQuery.MarketType);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The overlay is added once the control is created, so it sits among the form's child
            // controls above the painted background.
            Controls.Add(_overlayPanel);
        }

        #region 成交查询

        #region 交易所类型切换处理

        /// <summary>
        /// 市场切换器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchType_Click(object sender, EventArgs e)
        {
            var btn = sender as DrwButton;
            var type = BarType;
            // The Tag is converted to a string and parsed back to the enum. If parsing fails, the
            // market is left unchanged.
            if (Enum.TryParse(btn.Tag.ToString(), out type))
            {
                // Clicking the market that is already active returns early, which avoids
                // rebuilding the bar and refetching the same month.
                if (BarType == type)
                    return;

                BarType = type;
            }
        }

        #endregion

        #region 查询界面总览的数据

        /// <summary>
        /// 设置总览上面的字段
        /// </summary>
        /// <param name="hsHisOverView"></param>
        private void SetBar(HsHisOverView hsHisOverView)
        {

            // A null overview leaves the bar as it is, so the figures keep whatever values the bar
            // already held.
            if (hsHisOverView != null)
            {
                //当日统计
                _baseBar["日交易笔数"] = Convert.ToDecimal(hsHisOverView.deliverQty);
                _baseBar.SetDistance("日交易笔数", 44);
                _baseBar["日交易总量"] = hsHisOverView.deliverBalance;
                _baseBar.SetDistance("日交易总量", 44);
                _baseBar["月盈亏"] = hsHisOverView.dayNetProfitAndLoss;
                _baseBar["总费用"] = hsHisOverView.totalFee;
                //平均统计
                _baseBar["平均交易笔数"] = (decimal)hsHisOverView.averageDeliverQty;
                _baseBar["平均交易总量"] = Convert.ToDecimal(hsHisOverView.averageDeliverAmount);
                _baseBar["平均净盈亏"] = hsHisOverView.averageDeliverProfitAndLoss;
                _baseBar.SetDistance("平均净盈亏", 24);
            }
        }

        #endregion

        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The bar keeps a 14-pixel margin from the form width. For a 900-pixel form it is 886
            // pixels wide.
            _baseBarRct = new Rectangle(8, 92, Width - 14, 112);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press inside either market button's client rectangle does not reach the base
            // handler.
            if (_barBtn.BtnFutures.ClientRectangle.Contains(e.Location) ||
                _barBtn.BtnHkStocks.ClientRectangle.Contains(e.Location))
                return;

            base.OnMouseDown(e);
        }

        #region 通过时间查询成交数据

        /// <summary>
        /// 切换月份
        /// </summary>
        public void ChangedMonth()
        {
            ChangedMonth(_dateTime);
        }

        /// <summary>
        /// 切换月份
        /// </summary>
        /// <param name="dt"></param>
        public void ChangedMonth(DateTime dt)
        {
            // The field is updated first, because StartTime and EndTime are derived from it in the
            // next two lines.
            _dateTime = dt;
            CrDateSimple.DateTxt = dt;
            // The table is given the whole month, from midnight on day 1 to the last second of its
            // final day.
            TableHisQuery.ChangedDate(StartTime, EndTime, 1, 32);

            // The overview is requested for the current market with a key such as the year and
            // month joined by a hyphen.
            SetBar(hsOmsTrade.GetHsHisOverViewMonth(TableHisQuery.MarketType, StartTime.ToString("yyyy-MM")));
        }

        /// <summary>
        /// 初始化年份柱形图数据
        /// </summary>
        /// <param name="marketType"></param>
        private void InitYear(MarketType marketType)
        {
            var list = new List<decimal>();
            // If the service returns nothing for the year, the picker keeps its previous profit
            // list.
            var year = hsOmsTrade.GetHsHisProfitMonth(marketType, MonthSelectionPanel.SelectedYear.ToString());
            if (year == null)
            {
                return;
            }

            var profitAndLoss = year.profitAndLoss;
            var startDate = new DateTime(MonthSelectionPanel.SelectedYear, 1, 1);
            var index = 0;
            // The profit list is matched against the twelve first-of-month dates in order, and
            // only a match advances the index. Entries for March and July alone give
            // 0,0,March,0,0,0,July,0,0,0,0,0. An entry that is out of order or not dated on day 1
            // stops later entries from matching.
            for (var i = 0; i < 12; i++)
            {
                if (profitAndLoss != null)
                {
                    if (index < profitAndLoss.Count && profitAndLoss[index].date == startDate)
                    {
                        list.Add(profitAndLoss[index].valueAtDate);
                        index++;
                    }
                    else
                    {
                        list.Add(0);
                    }
                }
                else
                {
                    list.Add(0);
                }

                startDate = startDate.AddMonths(1);
            }

            MonthSelectionPanel.ProfitAndLossList = list;
        }

        #endregion

        #region ################### UI 部分 #########################

        protected override void AddBackground(Graphics g)
        {
            var width = ClientRectangle.Width;
            var height = ClientRectangle.Height;

            using (var brush = new SolidBrush(Color.FromArgb(31, 40, 56)))
            {
                // The date strip is placed just below the title area and spans the width with a
                // 4-pixel margin on each side.
                g.FillRectangle(brush, new Rectangle(4, TitleRect.Height + 5, width - 8, 26));
                CrDateSimple.Draw(g, new Rectangle(4, TitleRect.Height + 5, width - 8, 26));
            }
            using (var brush = new SolidBrush(CustomColor.CrSummaryBack))
                g.FillRectangle(brush, 4, 62, width - 8, 146);
            _barBtn.Draw(g, new Rectangle(8, 66, 136, 26));
            using (var brush = new SolidBrush(CustomColor.CrBarBack))
                g.FillRectangle(brush, _baseBarRct);
            _baseBar.Draw(g, _baseBarRct);
            var btnH = 24;
            var btnW = 90;
            // The export button sits 130 pixels from the right edge, and its icon is drawn 14
            // pixels to its left.
            var btnExportX = width - 130;
            TraderDetails.Draw(g, new Rectangle(18, 222, btnW, btnH));
            ConditionDetails.Draw(g, new Rectangle(124, 222, btnW, btnH));
            _btnExportToExcel.Draw(g, new Rectangle(btnExportX, 226, 120, 19));
            g.DrawImage(Resources.icon_export_to_excel, new Rectangle(btnExportX - 14, 228, 16, 16));
            //选择时间表格大小
            var rct = Rectangle.Round(CrDateSimple.DateRect);
            // The picker point is anchored to the date text. With the 260-pixel picker width it
            // sits 85 pixels left of that text and 18 pixels below it.
            _pickerPoint = new Point(ClientRectangle.X + rct.X - _pickerSize.Width / 4 - 20,
                ClientRectangle.Y + rct.Y + 18);

            //交易明细数据
            using (var brush = new SolidBrush(CustomColor.CrBarBack))
                g.FillRectangle(brush, 5, 260, width - 11, height - 320);

            // The table takes all the height below 262 pixels except an 8-pixel bottom margin.
            TableHisQuery.Draw(g, new Rectangle(6, 262, width - 12, height - 270));
        }

        #endregion

        #region uc

        private readonly DrwDate_Simple CrDateSimple;
        private readonly BarBtn _barBtn;
        /// <summary>
        /// The market button that is highlighted. The BarType setter moves the highlight from this
        /// button to the new one.
        /// </summary>
        private DrwButton _btnCurType;               //当前市场
        private Overview_His OverviewInfo;
        private readonly DrwButton TraderDetails;
        private readonly DrwButton ConditionDetails;
        /// <summary>
        /// This list holds the detail tabs. Btn_Click dims every entry except the clicked one.
        /// </summary>
        private readonly List<DrwButton> GroupButton;
        private readonly DrwButton _btnExportToExcel;
        private readonly CmptHisQueryMonth TableHisQuery;             //订单明细表格
        #endregion

        #region 顶部右侧按钮列表处理

        /// <summary>
        /// 初始化按钮效果
        /// </summary>
        /// <param name="btn"></param>
        private void InitBtn(DrwButton btn)
        {
            btn.BackColor = btn.MouseEnteredBgColor = Color.FromArgb(36, 56, 83);
            btn.ForeColor = CustomColor.CrBtnFore;
            btn.Font = btn.MouseEnteredFont = btn.FocusedFont = CustomFont.BtnFontBold;
            btn.Click += Btn_Click;
            // Registering the button here is what lets Btn_Click dim it when another tab is
            // clicked.
            GroupButton.Add(btn);
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var btn = sender as DrwButton;
            btn.ForeColor = CustomColor.CrBtnFore;
            // The Tag must be a CmptHisQueryMonth.HisDetailsType, because it is cast directly to
            // switch the table's detail view.
            TableHisQuery.HisType = (CmptHisQueryMonth.HisDetailsType)btn.Tag;
            var buttons = GroupButton.Where(a => a != btn);
            foreach (var button in buttons)
            {
                button.Focused = false;
                button.ForeColor = Color.FromArgb(96, 106, 120);
            }
        }

        #endregion

        private readonly MonthSelectionPanel MonthSelectionPanel;
        private readonly Control _overlayPanel;

        #region 导出数据

        private void _btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                var dlg = new FolderBrowserDialog
                {
                    Description = @"请选择保存位置"
                };
                // The export runs only when the dialog is confirmed and a folder is chosen.
                // Cancelling does nothing.
                if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dlg.SelectedPath))
                {
                    //导出数据到excel
                    var list = hsOmsTrade.GetHsHisDeliverDetailMonthNoPage(TableHisQuery.MarketType,
                        _dateTime.ToString("yyyy-MM"));
                    var dt = list.ToDataTable();
                    dt.SetValueWidthContract();
                    var mtype = "";
                    switch (TableHisQuery.MarketType)
                    {
                        case MarketType.HK:
                            mtype = "港股";
                            break;
                        case MarketType.Futures:
                            mtype = "期货";
                            break;
                    }

                    // The market label and the text before the date pattern are passed through
                    // DateTime formatting. If the market is neither handled case, the name begins
                    // with a hyphen.
                    var fileName = Path.Combine(dlg.SelectedPath, _dateTime.ToString(mtype + "-成交记录yyyy-MM") + ".xlsx");
                    CommonLb.ExcelHelper.TableToExcelNpoi(dt, fileName);
                    FrmMsg.ShowDialog(
                        (g, rect) =>
                        {
                            using (var brush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                            {
                                g.DrawString("导出月成交数据成功", CustomFont.MsgTextFontBig, brush,
                                    new Rectangle(rect.X + 25, rect.Y + 30, rect.Width, rect.Height));
                            }
                        },
                        new Size(200, 100),
                        "导出结果", "", true);
                }
            }
            catch (Exception ex)
            {
                FrmMsg.ShowDialog((g, rect) =>
                {
                    using (var brush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                    {
                        g.DrawString("导出失败", CustomFont.MsgTextFontBig, brush,
                            new Rectangle(rect.X + 65, rect.Y + 30, rect.Width, rect.Height));
                    }
                }, new Size(200, 100), "导出结果", "", true);
                Logger.Singleton.Error("导出成交数据异常！", ex);
            }
        }

        #endregion

        /// <summary>
        /// This is recomputed on every paint from the date text's position.
        /// </summary>
        private Point _pickerPoint;
        private readonly Size _pickerSize;
    }
}
