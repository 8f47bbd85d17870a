/*
 * Shows one day's historical trading results for either HK stocks or futures: a date strip, an
 * overview figure bar, three detail views in a shared table, and an export of the day's trades to
 * an Excel file. ChangedDate is the central step: it stores the day, reloads the table and asks
 * HsOmsTrade for the overview, which comes back through the static HsHisOverViewChanged event and
 * is written into the bar by SetBar. The BarType setter ties the market choice to the focused
 * market button, the table's MarketType and a newly built bar. The layout is painted by hand in
 * AddBackground, which also works out the calendar position that the mouse-click handler tests
 * against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Common;
using GALMEZA.Common.Extends;
using GALMEZA.Common.Export;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.DateTimePicker;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Component;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    public class FormTurnoverHis : DefForm
    {
        #region 控件

        /// <summary>
        /// Replaced with a new bar from BarFactory.MainBar every time BarType is set, so values
        /// written by SetBar belong only to the current market's bar.
        /// </summary>
        private BaseBar _baseBar;
        private readonly BarBtn _barBtn;
        /// <summary>
        /// The market button that currently has focus; it must point at a real button before the
        /// BarType setter first runs, because the setter unfocuses it.
        /// </summary>
        private DrwButton _btnCurType;
        private readonly DrwDate_Simple CrDateSimple;
        private Overview_His OverviewInfo;
        private readonly DrwButton TraderDetails;
        private readonly DrwButton ConditionDetails;
        private readonly DrwButton TurnoverDetails;
        private readonly List<DrwButton> GroupButton;
        private readonly DrwButton _btnExportToExcel;
        private readonly CmptHisQuery TableHisQuery;

        #endregion

        #region 日历

        private readonly Size _pickerSize;
        /// <summary>
        /// Recomputed on every paint in AddBackground, so click hit-tests use the position from the
        /// last paint.
        /// </summary>
        private Point _pickerPoint;
        private readonly DateTimePanel Calendar;

        #endregion

        #region 变量

        /// <summary>
        /// The day currently shown; switching market reloads this day, and export names and queries
        /// by it.
        /// </summary>
        private DateTime _dateTime;
        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        #endregion

        #region 属性

        /// <summary>
        /// Only a default; the constructor assigns the caller's type through the setter.
        /// </summary>
        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS;
        public BarFactory.BarType BarType
        {
            get
            {
                return _barType;
            }
            // The setter needs _btnCurType, _barBtn, ConditionDetails and TableHisQuery to exist,
            // which is why the constructor creates them all before assigning BarType. A type other
            // than the two handled cases still stores the value and rebuilds the bar, but leaves
            // focus, label and table market unchanged.
            set
            {
                _barType = value;
                switch (value)
                {
                    case BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        ConditionDetails.Text = "合约明细";
                        TableHisQuery.MarketType = MarketType.Futures;
                        break;
                    case BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        ConditionDetails.Text = "股票明细";
                        TableHisQuery.MarketType = MarketType.HK;
                        break;
                }
                // The new bar starts empty; its figures appear only after the next overview event
                // calls SetBar.
                _baseBar = BarFactory.MainBar(BarType);
            }
        }
        /// <summary>
        /// Starting size only; OnResize rebuilds it, e.g. a 900-wide form gives a width of 900 - 14
        /// = 886.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 92, 884, 112);

        #endregion

        #region 构造函数

        public FormTurnoverHis(BarFactory.BarType barType)
        {
            BackColor = ColorCommon.CrFormBack;
            GroupId = '*';
            MinimumSize = new Size(900, 430);
            _pickerSize = new Size(260, 190);

            Calendar = new DateTimePanel(this) { ColorMainBack = Color.FromArgb(239, 239, 248), ColorTopBack = Color.FromArgb(36, 56, 83) };
            Calendar.ColorSpinBtnBack = Calendar.ColorSpinBtnBackEnter = Color.FromArgb(223, 223, 230);
            Calendar.ColorSpinBtnFr = Calendar.ColorSpinBtnEnterFr = Color.FromArgb(102, 102, 102);
            Calendar.ColorSpinTxtBack = Color.FromArgb(241, 241, 241);
            Calendar.ColorSpinTxtFr = Color.Black;
            Calendar.ColorWeekBack = Color.FromArgb(223, 223, 230);
            Calendar.ColorWeekFr = Color.FromArgb(153, 153, 153);
            Calendar.ColorCurMonFr = Color.FromArgb(51, 51, 51);
            Calendar.ColorNCurMonFr = Color.FromArgb(171, 171, 171);
            Calendar.ColorSelectBack = Color.FromArgb(34, 162, 250);
            Calendar.ColorSelectFr = Color.FromArgb(255, 255, 255);
            Calendar.TxtAlign = ContentAlignment.MiddleLeft;
            // Hidden until the date text in the date strip is clicked.
            Calendar.Visible = false;
            Calendar.SelectValueChanged += Calendar_DateSelected;


            #region 窗体设置

            Text = @"历史查询";
            Icon = Icon.FromHandle(Properties.Resources.icon_history.GetHicon());
            CrDateSimple = new DrwDate_Simple(this);
            OverviewInfo = new Overview_His();
            GroupButton = new List<DrwButton>();

            #endregion

            #region 底部栏目

            var barFactory = new BarFactory(this);

            _barBtn = new BarBtn(this);
            // Tag carries the BarType that SwitchType_Click reads back when this button is
            // clicked.
            _barBtn.BtnFutures.Tag = BarFactory.BarType.FUTURES_HK_TURNOVERHIS_BOSS;
            _barBtn.BtnFutures.Click += SwitchType_Click;
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            // Set before BarType is assigned below, so the setter's first unfocus has a button to
            // act on.
            _btnCurType = _barBtn.BtnHkStocks;

            #endregion

            TraderDetails = new DrwButton(this) { Text = "交易员明细", Tag = CmptHisQuery.HisDetailsType.Trader };
            // Its text is set by the BarType setter, which labels it for stocks or contracts.
            ConditionDetails = new DrwButton(this) { Tag = CmptHisQuery.HisDetailsType.Stock };
            TurnoverDetails = new DrwButton(this) { Text = "成交明细", Tag = CmptHisQuery.HisDetailsType.Turnover };
            InitBtn(TraderDetails);
            InitBtn(ConditionDetails);
            InitBtn(TurnoverDetails);

            _btnExportToExcel = new DrwButton(this)
            {
                Text = "导出日成交数据",
                BackColor = Color.Transparent,
                ForeColor = CustomColor.CrBtnBack,
                MouseEnteredBgColor = Color.Transparent,
                MouseEnteredFrColor = CustomColor.CrTxtBtnEnter,
                Font = CustomFont.BtnFontBig,
                MouseEnteredFont = CustomFont.BtnFontBig
            };
            _btnExportToExcel.Click += _btnExportToExcel_Click;

            // Created before BarType is assigned, because the setter writes
            // TableHisQuery.MarketType.
            TableHisQuery = new CmptHisQuery(this);
            BarType = barType;
            // The starting day is the current UTC time plus eight hours, whatever the machine's
            // time zone; e.g. 20:00 UTC becomes 04:00 of the next day, so that next day is shown.
            DateTime now_utc = DateTime.Now;
            now_utc = now_utc.ToUniversalTime();//转换为UTC时间
            ChangedDate(now_utc.AddHours(8));

            // Called directly with no event args to select trader details as the first view and
            // load its data.
            Btn_Click(TraderDetails, null);

            // Picking a day in the date strip goes through the same ChangedDate path as the
            // calendar.
            CrDateSimple.DateClick = ChangedDate;
            MouseClick += FormTurnoverHis_MouseClick;

            // Static event: the subscription keeps this form reachable until FormClosing removes it.
            AppEvent.HsHisOverViewChanged += HsHisOverView_Changed;
            FormClosing += FormTurnoverHis_FormClosing;

        }
        #endregion

        #region 通用函数

        private void FormTurnoverHis_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppEvent.HsHisOverViewChanged -= HsHisOverView_Changed;
        }

        /// <summary>
        /// Both arguments are ignored; the bar is refilled from whatever overview HsOmsTrade holds
        /// now.
        /// </summary>
        private void HsHisOverView_Changed(MarketType marketType, string status)
        {
            SetBar();
        }

        #endregion

        #region 底栏

        private void SwitchType_Click(object sender, EventArgs e)
        {
            //更新头栏数据
            var btn = sender as DrwButton;
            BarFactory.BarType type = BarType;
            // Tag holds the BarType, so ToString and TryParse recover it. Clicking the market
            // already shown changes nothing; another market reloads the shown day for it.
            if (Enum.TryParse(btn.Tag.ToString(), out type) && BarType != type)
            {
                BarType = type;
                ChangedDate(_dateTime);
            }
        }

        /// <summary>
        /// When no overview is held yet, the bar keeps its current values. For futures the two
        /// volume fields get decimal.MinValue in place of an amount.
        /// </summary>
        private void SetBar()
        {
            HsHisOverView overviewInfo = hsOmsTrade.hsHisOverView;
            if (overviewInfo != null)
            {
                _baseBar["日交易笔数"] = Convert.ToDecimal(overviewInfo.deliverQty);
                _baseBar.SetDistance("日交易笔数", 44);
                _baseBar["日交易总量"] = BarType == BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS ? overviewInfo.deliverBalance : decimal.MinValue;
                _baseBar.SetDistance("日交易总量", 44);
                _baseBar["日盈亏"] = overviewInfo.dayNetProfitAndLoss;
                _baseBar["总费用"] = overviewInfo.totalFee;

                _baseBar["平均交易笔数"] = (decimal)overviewInfo.averageDeliverQty;
                _baseBar["平均交易总量"] = BarType == BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS ? Convert.ToDecimal(overviewInfo.averageDeliverAmount) : decimal.MinValue;
                _baseBar["平均净盈亏"] = overviewInfo.averageDeliverProfitAndLoss;
                _baseBar.SetDistance("平均净盈亏", 24);
            }
        }

        #endregion

        #region 大小

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _baseBarRct = new Rectangle(8, 92, Width - 14, 112);
        }
        #endregion

        #region 鼠标

        /// <summary>
        /// Presses inside either market button's client rectangle are not passed to the base form.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!_barBtn.BtnFutures.ClientRectangle.Contains(e.Location) && !_barBtn.BtnHkStocks.ClientRectangle.Contains(e.Location))
                base.OnMouseDown(e);
        }
        /// <summary>
        /// The checks run in order: calendar cells first, then the date text, then any other point,
        /// and each branch repaints.
        /// </summary>
        private void FormTurnoverHis_MouseClick(object sender, MouseEventArgs e)
        {
            var loc = e.Location;

            // 日期点击事件
            if (Calendar.LstRectangles.Any(x => x.Contains(loc)))
            {
                Calendar.Visible = false;
                Invalidate();
                return;
            }

            if (CrDateSimple.DateRect.Contains(loc))
            {
                // Opening the calendar loads it with the day now shown in the date strip.
                Calendar.Visible = !Calendar.Visible;
                if (Calendar.Visible)
                    Calendar.SetSimpleValues(CrDateSimple.DateTxt);
                Invalidate();
                return;
            }

            var rct = new Rectangle(_pickerPoint, _pickerSize);
            // The calendar stays open only if it already was and the click landed inside its area.
            Calendar.Visible = Calendar.Visible && rct.Contains(loc);
            Invalidate();
        }

        #endregion

        #region 日历

        public void Calendar_DateSelected(DateTime dt)
        {
            Calendar.Visible = false;
            ChangedDate(dt);
        }

        #endregion

        #region 业务

        /// <summary>
        /// Both ends of the table's range are the same day, so one day is loaded. The overview
        /// request sends only the date part as yyyy-MM-dd, and its answer reaches the bar through
        /// HsHisOverViewChanged and SetBar.
        /// </summary>
        private void ChangedDate(DateTime dt)
        {
            _dateTime = dt;
            CrDateSimple.DateTxt = dt;
            TableHisQuery.ChangedDate(dt, dt, 1, 32);
            hsOmsTrade.GetHsHisOverView(TableHisQuery.MarketType, dt.ToString("yyyy-MM-dd"));
        }

        #endregion

        #region 绘制

        /// <summary>
        /// The layout uses fixed coordinates from the top; only widths and the table height follow
        /// the client size.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            var width = ClientRectangle.Width;
            var height = ClientRectangle.Height;

            #region 头栏

            //绘制日期（里面包括绘制一些标签）
            using (var b = new SolidBrush(Color.FromArgb(31, 40, 56)))
            {
                g.FillRectangle(b, new Rectangle(4, TitleRect.Height + 5, width - 8, 26));
                CrDateSimple.Draw(g, new Rectangle(4, TitleRect.Height + 5, width - 8, 26));
            }

            //绘制Overview背景
            using (var b = new SolidBrush(CustomColor.CrSummaryBack))
            {
                g.FillRectangle(b, 4, 62, width - 8, 146);
            }

            //绘制底部按钮带
            _barBtn.Draw(g, new Rectangle(8, 66, 136, 26));
            using (var b = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(b, _baseBarRct);
            }

            //绘制底部栏
            _baseBar.Draw(g, _baseBarRct);

            //绘制其他按钮边距宽度
            const int btnWidth = 90;
            const int btnHeight = 24;
            // The export button is right-aligned; e.g. at width 900 it starts at 770 and its icon
            // at 756.
            var btnExportX = width - 130;

            //绘制其他三个按钮
            TraderDetails.Draw(g, new Rectangle(18, 222, btnWidth, btnHeight));
            ConditionDetails.Draw(g, new Rectangle(124, 222, btnWidth, btnHeight));
            TurnoverDetails.Draw(g, new Rectangle(230, 222, btnWidth, btnHeight));

            _btnExportToExcel.Draw(g, new Rectangle(btnExportX, 226, 120, 19));
            g.DrawImage(Properties.Resources.icon_export_to_excel, new Rectangle(btnExportX - 14, 228, 16, 16));

            #endregion

            //请求日期
            var reqDate = Rectangle.Round(CrDateSimple.DateRect);
            // The picker sits a quarter of its width plus 20 px left of the date text, 260 / 4 +
            // 20 = 85 px, and 18 px below it.
            _pickerPoint = new Point(ClientRectangle.X + reqDate.X - (_pickerSize.Width/4) - 20,
                ClientRectangle.Y + reqDate.Y + 18);
            if (Calendar.Visible)
            {
                Calendar.Draw(g, new Rectangle(_pickerPoint, _pickerSize));
            }

            #region TableHisQuery

            //绘制tabControl背景
            using (var b = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(b, 5, 260, width - 11, height - 320);
            }

            //绘制TableHisQuery
            TableHisQuery.Draw(g, new Rectangle(6, 262, width - 12, height - 270));

            #endregion
        }

        #endregion



        #region 按钮

        /// <summary>
        /// Gives the three detail buttons one style, routes them all to Btn_Click, and adds them to
        /// GroupButton so only one looks active.
        /// </summary>
        private void InitBtn(DrwButton btn)
        {
            btn.BackColor = btn.MouseEnteredBgColor = Color.FromArgb(36, 56, 83);
            btn.ForeColor = CustomColor.CrBtnFore;
            btn.Font = btn.FocusedFont = btn.MouseEnteredFont = CustomFont.BtnFontBold;
            btn.Click += Btn_Click;
            GroupButton.Add(btn);
        }

        /// <summary>
        /// The button's Tag must hold a HisDetailsType, since it is cast straight into the table's
        /// view type. The other buttons lose focus and are dimmed, then the table reloads for the
        /// chosen view.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            var btn = sender as DrwButton;
            btn.ForeColor = CustomColor.CrBtnFore;
            TableHisQuery.HisType = (CmptHisQuery.HisDetailsType)btn.Tag;
            foreach (var item in GroupButton.Where(a => a != btn))
            {
                item.Focused = false;
                item.ForeColor = Color.FromArgb(96, 106, 120);
            }
            //查数据
            TableHisQuery.RefreshSource();
        }


        /// <summary>
        /// Fetches the shown day's trades for the current market without paging, so the file holds
        /// all rows rather than the table's page. Cancelling the folder dialog does nothing. Any
        /// exception while fetching or writing shows the failure box and is logged.
        /// </summary>
        private void _btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog FBD = new FolderBrowserDialog();
                FBD.Description = "请选择保存位置";
                if (FBD.ShowDialog() == DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(FBD.SelectedPath))
                    {
                        return;
                    }
                    DataTable dt = hsOmsTrade.GetHsHisDeliverDetailNoPage(TableHisQuery.MarketType, _dateTime.ToString("yyyy-MM-dd")).ToDataTable();
                    DataTableHelper.SetValueWidthContract(dt);
                    // A market other than HK or futures gets an empty prefix, so the file name
                    // then starts with "-".
                    string hkType = TableHisQuery.MarketType == MarketType.HK ? "港股" : (TableHisQuery.MarketType == MarketType.Futures ? "期货" : "");
                    // The prefix and label are put inside the date format string and pass through
                    // as literal text; for HK the name is "港股-成交记录" followed by the day as
                    // yyyy-MM-dd and ".xlsx".
                    CommonLb.ExcelHelper.TableToExcelNpoi(dt, Path.Combine(FBD.SelectedPath, _dateTime.ToString($"{hkType}-成交记录yyyy-MM-dd") + ".xlsx"));
                    FrmMsg.ShowDialog((g, rect) =>
                    {
                        using (var b = new SolidBrush(Color.FromArgb(36, 56, 83)))
                        {
                            g.DrawString($"导出日成交数据成功", CustomFont.MsgTextFontBig, b, new Rectangle(rect.X + 25, rect.Y + 30, rect.Width, rect.Height));
                        }
                    }, new Size(200, 100), "导出结果", "", true);
                }
            }
            catch (Exception ex)
            {
                FrmMsg.ShowDialog((g, rect) =>
                {
                    using (var b = new SolidBrush(Color.FromArgb(36, 56, 83)))
                    {
                        g.DrawString($"导出失败", CustomFont.MsgTextFontBig, b, new Rectangle(rect.X + 65, rect.Y + 30, rect.Width, rect.Height));
                    }
                }, new Size(200, 100), "导出结果", "", true);
                Logger.Singleton.Error("导出成交数据异常！", ex);
            }
        }
        #endregion

    }
}
