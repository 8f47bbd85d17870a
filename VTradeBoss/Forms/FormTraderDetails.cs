/*
 * Opens a window for one trader in one market: a daily chart with a range selector and a summary
 * panel of account figures. NewAndShow finds the trader's account in the cached dealer list for
 * the market, then builds the form with that list. The button groups and the trader combo box set
 * the shared range, chart type and dealer id fields, and each change fetches fresh dealer detail
 * from the HsOmsTrade instance. RefreshChartPanel feeds the chart, and RefreshAccData fills a
 * StaAccDtlsInfo that AddBackground paints. The _isRefreshData flag lets a trader switch reload
 * data even when the selected buttons do not change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Control.ButtonGroup;
using GALMEZA.Control.Charts.LineChart;
using GALMEZA.Service.BossModel;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.Storage;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.Service.VTrade.Map;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Forms;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// 交易员详情
    /// module name: 交易员详情
    /// version    : v1.0
    /// create date: 2019-2-26
    /// </summary>
    public class FormTraderDetails : DefForm
    {
        #region 字段
        /// <summary>
        /// 统计图表日期按钮组
        /// </summary>
        private readonly ButtonGroup _btnGrpChartDate;
        /// <summary>
        /// 统计图表类型按钮组
        /// </summary>
        private readonly ButtonGroup _btnGrpChartTab;
        /// <summary>
        /// 历史统计日期按钮组
        /// </summary>
        private readonly ButtonGroup _btnGrpStaDate;
        /// <summary>
        /// 统计图表面板
        /// </summary>
        private readonly ChartPanel _chartPanel;
        /// <summary>
        /// 统计图表面板区域
        /// </summary>
        private Rectangle _chartRect;
        /// <summary>
        /// 交易员账号信息
        /// </summary>
        private StaAccDtlsInfo _accInfo;
        /// <summary>
        /// 市场类型按钮
        /// </summary>
        private readonly DrwButton _btnCurType;
        /// <summary>
        /// 市场类型
        /// </summary>
        private readonly MarketType _marketType;
        /// <summary>
        /// 是否显示交易员实时信息
        /// </summary>
        private readonly bool _isShowTrader;

        /// <summary>
        /// 统计图表日期
        /// </summary>
        private int _chartDay;
        /// <summary>
        /// 统计图表类型
        /// </summary>
        private ChartPanel.DataType _chartDataType;
        /// <summary>
        /// 统计图表日期类型
        /// </summary>
        private ChartPanel.DateType _chartDateType;
        /// <summary>
        /// 交易员统计日期
        /// </summary>
        private int _traderDay;
        /// <summary>
        /// 历史统计日期类型
        /// </summary>
        private ChartPanel.DateType _staDateType;
        /// <summary>
        /// 交易员名称
        /// </summary>
        private string _traderName;
        /// <summary>
        /// 交易员账号
        /// </summary>
        private string _traderAcc;
        /// <summary>
        /// 交易员id
        /// </summary>
        private decimal _traderID;
        /// <summary>
        /// 交易员选择框
        /// </summary>
        private DrwComboBox _traderComBox;
        /// <summary>
        /// 当前市场交易账号
        /// </summary>
        private readonly List<HsAccountDealer> _lstAccDealer;
        //选中交易员的统计中，执行刷新
        private bool _isRefreshData;
        #endregion
        #region 定义日期类型
        /// <summary>
        /// 历史统计日期类型
        /// </summary>
        enum DateType : int
        {
            /// <summary>
            /// The enum names become tag prefixes in GetLstBtnDate, so chart buttons carry tags
            /// such as "Chart-D7" and statistic buttons tags such as "Statistic-D7".
            /// </summary>
            Chart = 0,
            Statistic
        }
        #endregion

        public static void NewAndShow(string traderName, string traderAcc, MarketType marketType)
        {
            // The position cache is keyed by market type, and each entry holds that market's
            // dealer account list.
            var accountInfo = GALMEZA.Service.Market.StockMarket.Update.HsOmsTrade.DicPosisionCache;
            if (!accountInfo.TryGetValue(marketType, out var item))
            {
                // A market with no cache entry gets a new HsBossMode added to the shared cache
                // before its AccountDealerList is checked.
                item = new HsBossMode();
                accountInfo.Add(marketType, item);
            }
            var lstAccount = item.AccountDealerList;
            if (lstAccount == null)
            {
                return;
            }
            // Matches on Account exactly; when the account is not in the list, no form is opened.
            var accountModel = lstAccount.Find(a => a.Account == traderAcc);
            if (accountModel == null)
            {
                return;
            }
            // Passes the same list, so InitTraderCmb's FindIndex on traderAcc finds this account.
            var form = new FormTraderDetails(traderName, traderAcc, marketType, accountModel.dealerAccountId, lstAccount);
            form.Show();
        }

        private FormTraderDetails(string traderName, string traderAcc,
            MarketType marketType, int dealerId, List<HsAccountDealer> accountDealerList)
        {
            #region 初始化
            Text = @"交易员详情";
            BackColor = Theme.CustomColor.CrFormBack;
            GroupId = '*';
            Size = new Size(926, 570);
            StartPosition = FormStartPosition.CenterScreen;
            Icon = Icon.FromHandle(Properties.Resources.icon_trader_details.GetHicon());

            _traderName = traderName;
            _traderAcc = traderAcc;
            _traderID = dealerId;
            _lstAccDealer = accountDealerList;
            _isRefreshData = false;
            // The button only shows the market; it is drawn in AddBackground, and no click handler
            // is attached here.
            _btnCurType = new DrwButton(this)
            {
                Text = marketType == MarketType.HK ? "港股" : "期货",
                Radis = 5,
                RoundPos = DrawUtil.RoundPos.BottomLeft,
                ForeColor = Color.White,
                BackColor = Theme.CustomColor.CrBarBack,
                Font = FontCommon.BtnFont,
                FocusedFont = FontCommon.BtnFont,
                MouseEnteredFont = FontCommon.BtnFont,
                MouseEnteredBgColor = Theme.CustomColor.CrBarBack,
                FocusedBgColor = Theme.CustomColor.CrBarBack
            };
            _marketType = marketType;

            _btnGrpChartDate = new ButtonGroup(this);
            _btnGrpStaDate = new ButtonGroup(this);
            // These chained assignments give the chart date and statistic date groups the same
            // transparent backgrounds and grey text.
            _btnGrpChartDate.ColorNormalBak = _btnGrpStaDate.ColorNormalBak = Color.Transparent;
            _btnGrpChartDate.ColorSelectBak = _btnGrpStaDate.ColorSelectBak = Color.Transparent;
            _btnGrpChartDate.ColorNormalFr = _btnGrpStaDate.ColorNormalFr = Color.FromArgb(153, 153, 153);
            // Both date groups get identical ranges and differ only in the tag prefix, which the
            // click handlers strip off by splitting on '-'.
            _btnGrpChartDate.SetSource(GetLstBtnDate(DateType.Chart));
            _btnGrpStaDate.SetSource(GetLstBtnDate(DateType.Statistic));
            _btnGrpChartDate.Click_Btn = OnChartBtn_Click;
            _btnGrpStaDate.Click_Btn = OnStaClick_Btn;

            // Tab buttons are 100 by 30 with no gap, and the group is drawn in a 30-pixel-high
            // strip above the chart.
            _btnGrpChartTab = new ButtonGroup(this)
            {
                BackColor = Color.FromArgb(31, 40, 56),
                ColorNormalBak = Color.FromArgb(31, 40, 56),
                ColorSelectBak = Color.FromArgb(36, 56, 83),
                ColorNormalFr = Color.FromArgb(153, 153, 153),
                ColorSelectFr = Color.FromArgb(241, 241, 241),
                FontNormal = Theme.CustomFont.TextFont,
                FontSelect = Theme.CustomFont.TextFontBold,
                Distance = 0,
                SizeBtn = new Size(100, 30)
            };
            // Each tab's tag is a ChartPanel.DataType name, which OnChartTab_Click parses back
            // with Enum.Parse.
            var lstBtn = new List<DrwButton>
            {
                new DrwButton(this)
                {
                    Text = "净盈亏",
                    Tag = ChartPanel.DataType.NPL.ToString()
                },
                new DrwButton(this)
                {
                    Text = "交易胜率",
                    Tag = ChartPanel.DataType.TPR.ToString()
                },
                new DrwButton(this)
                {
                    Text="交易笔数",
                    Tag=ChartPanel.DataType.TSV.ToString()
                }
            };
            // Only Hong Kong markets get the total volume tab, which matches AddBackground showing
            // trade volume only for HK and "--" elsewhere.
            if (marketType == MarketType.HK)
            {
                lstBtn.Add(new DrwButton(this)
                {
                    Text = "交易总量",
                    Tag = ChartPanel.DataType.TTV.ToString()
                });
            }
            _btnGrpChartTab.SetSource(lstBtn);
            _btnGrpChartTab.Click_Btn = OnChartTab_Click;

            _chartPanel = new ChartPanel(this);
            _accInfo = new StaAccDtlsInfo();
            MouseMove += FormTraderDetails_MouseMove;

            // Index 0 is the "最近7日" range in both date groups and the net profit/loss tab, so the
            // form starts on a 7-day, net P/L view.
            _btnGrpChartDate.SetItemClick(0);
            _btnGrpChartTab.SetItemClick(0);
            _btnGrpStaDate.SetItemClick(0);

            // The combo box is created last; AddBackground draws it, so it must exist before the
            // first paint.
            InitTraderCmb();
            #endregion
        }

        /// <summary>
        /// 交易员选择框
        /// </summary>
        private void InitTraderCmb()
        {
            _traderComBox = new DrwComboBox(this)
            {
                BackColor = Color.Transparent,
                NoBackground = true,
                ForeColor = Theme.CustomColor.CrBtnBack,
                Font = Theme.CustomFont.BtnFontBold
            };

            var lstSource = new List<string>();
            // Items follow list order, so the combo index equals the index into _lstAccDealer that
            // the change handler reads.
            _lstAccDealer.ForEach(x => lstSource.Add(x.AliasAccount));
            _traderComBox.Items = lstSource;
            // The handler is attached before SelectedIndex is set, so that assignment can reach it
            // if the combo box raises the event when set.
            _traderComBox.SelectedIndexChanged += _traderComBox_SelectedIndexChanged;
            _traderComBox.SelectedIndex = _lstAccDealer.FindIndex(a => a.Account == _traderAcc);
        }

        /// <summary>
        /// 当前交易员交易账户发送改变
        /// </summary>
        /// <param name="selectedIndex"></param>
        /// <param name="selectedText"></param>
        private void _traderComBox_SelectedIndexChanged(int selectedIndex, string selectedText)
        {
            // selectedIndex must be a valid index into _lstAccDealer; a -1 would throw here.
            var account = _lstAccDealer[selectedIndex];
            // Resets the chart type and range to the first buttons' values (D7 paired with 7 days)
            // before those buttons are reselected.
            _chartDataType = ChartPanel.DataType.NPL;
            _chartDateType = ChartPanel.DateType.D7;
            _chartDay = 7;
            _traderID = account.dealerAccountId;
            _traderName = account.Alias;
            _traderAcc = account.Account;
            // While true, the three click handlers skip their "same selection" early return, so
            // reselecting buttons that are already selected still fetches data for the new dealer
            // id.
            _isRefreshData = true;

            // Reselecting the chart date also refreshes the statistics through OnChartBtn_Click;
            // the tab and statistic groups then refresh again for their own selections.
            _btnGrpChartDate.SetItemClick(0);
            _btnGrpChartTab.SetItemClick(0);
            _btnGrpStaDate.SetItemClick(0);
            _isRefreshData = false;
        }

        /// <summary>
        /// 当前位置变化，联动统计图表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTraderDetails_MouseMove(object sender, MouseEventArgs e)
        {
            // _chartRect is only set during painting, so before the first paint it is empty and no
            // move reaches the chart.
            if (_chartRect.Contains(e.Location))
            {
                _chartPanel.SetPoint(e.Location);
            }
        }

        /// <summary>
        /// 更新日期选择按钮
        /// </summary>
        /// <param name="dateType"></param>
        /// <returns></returns>
        private List<DrwButton> GetLstBtnDate(DateType dateType)
        {
            // For DateType.Statistic this gives "Statistic-", so the 30-day button's tag is
            // "Statistic-D30".
            string preTag = dateType + "-";
            return new List<DrwButton>()
            {
                new DrwButton(this)
                {
                    Text = "最近7日",
                    Tag = preTag + ChartPanel.DateType.D7
                },
                new DrwButton(this)
                {
                    Text = "最近14日",
                    Tag = preTag + ChartPanel.DateType.D14
                },
                new DrwButton(this)
                {
                    Text = "最近30日",
                    Tag = preTag +ChartPanel.DateType.D30
                },
                new DrwButton(this)
                {
                    Text = "最近90日",
                    Tag = preTag +ChartPanel.DateType.D90
                },
                new DrwButton(this)
                {
                    Text = "最近365日",
                    Tag = preTag +ChartPanel.DateType.D365
                }
            };
        }

        private void OnChartBtn_Click(string obj)
        {
            // For "Chart-D30", index 1 is "D30"; a tag without '-' would throw here.
            var strChartDate = obj.Split('-')[1];
            var type = (ChartPanel.DateType)Enum.Parse(typeof(ChartPanel.DateType), strChartDate);
            // An unchanged range is ignored unless a trader switch is forcing a reload.
            if (type == _chartDateType && !_isRefreshData)
            {
                return;
            }
            _chartDateType = type;
            // The enum's numeric value is used as the day count passed to GetDealerDetail; the
            // trader switch pairs D7 with 7.
            _chartDay = Convert.ToInt32(type);

            RefreshChartPanel();
            // Only the chart date group is drawn, so the statistic range follows each chart range
            // click; the "Chart-" prefix is harmless because only the part after '-' is read.
            OnStaClick_Btn(obj);
        }
        private void OnChartTab_Click(string obj)
        {
            // Tab tags are bare enum names, so no prefix is split off here.
            var type = (ChartPanel.DataType)Enum.Parse(typeof(ChartPanel.DataType), obj);
            if (type == _chartDataType && !_isRefreshData)
            {
                return;
            }
            _chartDataType = type;
            RefreshChartPanel();
        }
        private void OnStaClick_Btn(string obj)
        {
            var strStaDate = obj.Split('-')[1];
            var type = (ChartPanel.DateType)Enum.Parse(typeof(ChartPanel.DateType), strStaDate);
            // _staDateType is not reset on a trader switch, so without the _isRefreshData bypass,
            // a new trader with the same range would keep showing the old summary.
            if (type == _staDateType && !_isRefreshData)
            {
                return;
            }
            _staDateType = type;
            // Like _chartDay, the statistic day count is the numeric value of the parsed DateType.
            _traderDay = Convert.ToInt32(type);
            RefreshAccData();
        }

        /// <summary>
        /// 更新统计图表数据
        /// </summary>
        private void RefreshChartPanel()
        {
            var hsBoss = GALMEZA.Service.Market.StockMarket.Update.HsOmsTrade.GetInstance();
            // Uses _chartDay and _traderID, so both must be set before this call; the summary
            // panel makes the same call with _traderDay.
            var dealerData = hsBoss.GetDealerDetail(_marketType, DateTime.Now, _chartDay, 0, 0, _traderID, "", 0, 1000);
            var lstSource = new List<ChartModel>();
            // The loop runs over dayNetProfits and reads deliverQtys and deliverBalances at the
            // same index, so those lists must be at least as long.
            for (int i = 0; i < dealerData.dayNetProfits.Count; i++)
            {
                var chartData = new ChartModel()
                {
                    CurDate = dealerData.dayNetProfits[i].date,
                    NPL = dealerData.dayNetProfits[i].valueAtDate,
                    ProfitRatio = dealerData.dayNetProfits[i].valueAtDate,
                    DeliverCount = dealerData.deliverQtys[i].valueAtDate,
                    TradeVolumn = dealerData.deliverBalances[i].valueAtDate
                };
                lstSource.Add(chartData);
            }
            // The unit only sets how the chart formats values; a data type not listed keeps the
            // previous unit.
            switch (_chartDataType)
            {
                case ChartPanel.DataType.NPL:
                    _chartPanel.ChartDataUnit = ChartPanel.DataUnit.Double2;
                    break;
                case ChartPanel.DataType.TPR:
                    _chartPanel.ChartDataUnit = ChartPanel.DataUnit.Percent;
                    break;
                case ChartPanel.DataType.TSV:
                    _chartPanel.ChartDataUnit = ChartPanel.DataUnit.Int;
                    break;
                case ChartPanel.DataType.TTV:
                    _chartPanel.ChartDataUnit = ChartPanel.DataUnit.Turnover;
                    break;
            }
            _chartPanel.Refresh(_chartDateType, _chartDataType, lstSource);
        }

        /// <summary>
        /// 刷新账号数据
        /// </summary>
        private void RefreshAccData()
        {
            var hsBoss = GALMEZA.Service.Market.StockMarket.Update.HsOmsTrade.GetInstance();
            // Only the hsDealerDetail part of the response is used here; the daily series are read
            // by RefreshChartPanel.
            var detail = hsBoss.GetDealerDetail(_marketType, DateTime.Now, _traderDay, 0, 0, _traderID, "", 0, 1000).hsDealerDetail;
            // 总收益率相对该交易员当前的购买力
            var dealer = _lstAccDealer.Find(a => a.dealerAccountId == _traderID);
            // Assigning through the StaAccDtlsInfo setters also picks a rise, fall or neutral
            // brush for each signed value.
            _accInfo = new StaAccDtlsInfo
            {
                AccNum = _traderAcc,
                NumberOfDay = detail.totalDays,
                DeliverCountBuy = detail.dealerTradingCount,
                TurnoverBuy = detail.dealerTradingAmount,
                NPL = detail.dealerHistoryTotalProfitLoss,
                AvgNPL = detail.averageProfitAndLoss,
                TradeProfitRatio = detail.totalRateOfProfit,
                TotalProfitRatio = dealer == null || dealer.dealerTotalBalance == 0 ? 0 : detail.dealerHistoryTotalProfitLoss / dealer.dealerTotalBalance
            };
            // Repaints so AddBackground draws the new _accInfo values.
            Invalidate();
        }

        /// <summary>
        /// 绘制交易员详情界面
        /// </summary>
        /// <param name="g"></param>
        protected override void AddBackground(Graphics g)
        {
            // The background sizes use ClientRectangle, while the button, chart and column
            // positions below use the form's Width.
            var w = ClientRectangle.Width;
            var h = ClientRectangle.Height;
            // Every y position below subtracts shiftUp, moving the analysis section up by 165 pixels;
            // for example, the title at 234 - 165 draws at y = 69.
            var shiftUp = 165;

            #region 统计图表位置
            //绘制统计图表整体背景
            using (var b = new SolidBrush(Theme.CustomColor.CrSummaryBack))
            {
                // The outer panel leaves a 4-pixel margin on each side and starts 30 pixels down,
                // below the combo box row.
                g.FillRectangle(b, 4, 30, w - 8, h - 32);
            }
            //绘制统计图表中部数据背景
            using (var b = new SolidBrush(Theme.CustomColor.CrBarBack))
            {
                g.FillRectangle(b, 8, 60 + 0, w - 16, 490);
            }

            //设置市场类型
            _btnCurType.Draw(g, new Rectangle(8, 35, 78, 26));
            // Nothing in this class sets _isShowTrader, so this heading depends on the field's
            // value at paint time.
            if (_isShowTrader)
            {
                //绘制交易实时信息
                using (var b = new SolidBrush(Color.FromArgb(241, 241, 241)))
                {
                    g.DrawString("交易实时信息", Theme.CustomFont.TextFontBigBold, b, new Point(12, 48));
                }
            }

            //数据分析
            using (var b = new SolidBrush(Color.FromArgb(241, 241, 241)))
            {
                g.DrawString("数据分析", Theme.CustomFont.TextFontBigBold, b, new Point(12, 234 - shiftUp));
            }

            //绘制统计图表功能按钮
            _btnGrpChartDate.Draw(g, new Rectangle(Width - 350, 235 - shiftUp, 300, 14));
            _btnGrpChartTab.Draw(g, new Rectangle(8, 260 - shiftUp, Width - 16, 30));

            //绘制统计图表
            _chartRect = new Rectangle(8, 292 - shiftUp, Width - 16, 285);
            _chartPanel.DoubleBufferDraw(g, _chartRect);
            #endregion

            #region 交易统计信息
            //账号基本信息
            int left = 20, columnDistance = (Width - 16) / 4;
            using (var br = new SolidBrush(Color.FromArgb(209, 209, 209)))
            using (var br2 = new SolidBrush(Color.FromArgb(241, 241, 241)))
            {
                // Labels sit at y = 437 with values at 459, and the second block sits at 493 and
                // 515, after shiftUp is subtracted.
                g.DrawString("交易员账号", Theme.CustomFont.TextFont, br, new Point(left, 602 - shiftUp));
                g.DrawString("交易总天数", Theme.CustomFont.TextFont, br, new Point(left + columnDistance, 602 - shiftUp));
                g.DrawString("交易总笔数", Theme.CustomFont.TextFont, br, new Point(left + columnDistance * 2, 602 - shiftUp));
                g.DrawString("交易总量", Theme.CustomFont.TextFont, br, new Point(left + columnDistance * 3, 602 - shiftUp));
                g.DrawString(_accInfo.AccNum.Trim(), Theme.CustomFont.TextFontBigBold, br2, new Point(left, 624 - shiftUp));
                g.DrawString(_accInfo.NumberOfDay.ToString(), Theme.CustomFont.TextFontBigBold, br2, new Point(left + columnDistance, 624 - shiftUp));
                g.DrawString(_accInfo.TradeCountStr, Theme.CustomFont.TextFontBigBold, br2, new Point(left + columnDistance * 2, 624 - shiftUp));
                // Only HK shows trade volume, which matches the volume tab existing only for HK.
                g.DrawString(_marketType == MarketType.HK ? _accInfo.TradeVolStr : "--", Theme.CustomFont.TextFontBigBold, br2, new Point(left + columnDistance * 3, 624 - shiftUp));

                g.DrawString("净盈亏总值", Theme.CustomFont.TextFont, br, new Point(left, 658 - shiftUp));
                g.DrawString("净盈亏均值", Theme.CustomFont.TextFont, br, new Point(left + columnDistance, 658 - shiftUp));
                g.DrawString("交易总胜率", Theme.CustomFont.TextFont, br, new Point(left + columnDistance * 2, 658 - shiftUp));
                g.DrawString("总收益率( 相对当前购买力 )", Theme.CustomFont.TextFont, br, new Point(left + columnDistance * 3, 658 - shiftUp));
                // Each value's brush was chosen by its setter from the value's sign, so gains and
                // losses get different colours.
                g.DrawString(_accInfo.NPLStr, Theme.CustomFont.TextFontBigBold, _accInfo.NPLBr, new Point(left, 680 - shiftUp));
                g.DrawString(_accInfo.AvgNPLStr, Theme.CustomFont.TextFontBigBold, _accInfo.AvgNPLBr, new Point(left + columnDistance, 680 - shiftUp));
                g.DrawString(_accInfo.TradeProfitRatioStr, Theme.CustomFont.TextFontBigBold, _accInfo.TradeProfitRatioBr, new Point(left + columnDistance * 2, 680 - shiftUp));
                g.DrawString(_accInfo.TotalProfitRatioStr, Theme.CustomFont.TextFontBigBold, _accInfo.TotalProfitRatioBr, new Point(left + columnDistance * 3, 680 - shiftUp));
            }
            #endregion
            
            //当前账户的交易账号选择框
            _traderComBox.Draw(g, new Rectangle(w / 2 - 85, 10, 171, 16));
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Presses inside the combo box are kept from the base DefForm mouse-down handling;
            // other presses pass through.
            if (!_traderComBox.ClientRectangle.Contains(e.Location))
            {
                base.OnMouseDown(e);
            }
        }
    }

    /// <summary>
    /// Holds the summary figures for the panel; the new properties hide the base members and store
    /// into base fields while also picking a colour brush.
    /// </summary>
    internal class StaAccDtlsInfo : StatisticsDateB
    {
        /// <summary>
        /// 交易员账号
        /// </summary>
        public string AccNum;
        /// <summary>
        /// 交易总盈亏颜色
        /// </summary>
        public Brush NPLBr;
        /// <summary>
        /// 交易员账号平均盈亏颜色
        /// </summary>
        public Brush AvgNPLBr;
        /// <summary>
        /// 交易胜率颜色
        /// </summary>
        public Brush TradeProfitRatioBr;
        /// <summary>
        /// 交易收益率颜色
        /// </summary>
        public Brush TotalProfitRatioBr;
        /// <summary>
        /// 交易总笔数
        /// </summary>
        public string TradeCountStr => (DeliverCountBuy + DeliverCountSell).ToString("N0");
        /// <summary>
        /// 交易总量
        /// </summary>
        public string TradeVolStr => (TurnoverBuy + TurnoverSell).ToString("N2");
        /// <summary>
        /// 交易总盈亏
        /// </summary>
        public new decimal NPL
        {
            // Reads and writes the base BalanceC; because it uses new rather than override, the
            // brush is only updated when set through a StaAccDtlsInfo reference.
            get => BalanceC;
            set
            {
                BalanceC = value;
                NPLBr = GetBrush(value);
            }
        }
        public string NPLStr => NPL.ToString("N2");
        /// <summary>
        /// 交易员账号平均盈亏
        /// </summary>
        public new decimal AvgNPL
        {
            // Backed by the base AvgBalanceC, with the same sign-based brush rule.
            get => AvgBalanceC;
            set
            {
                AvgBalanceC = value;
                AvgNPLBr = GetBrush(value);
            }
        }
        public string AvgNPLStr => AvgNPL.ToString("N2");
        /// <summary>
        /// 交易胜率
        /// </summary>
        public new decimal TradeProfitRatio
        {
            // Backed by the base ProfitRatio field.
            get => ProfitRatio;
            set
            {
                ProfitRatio = value;
                TradeProfitRatioBr = GetBrush(value);
            }
        }
        /// <summary>
        /// The percent format multiplies by 100, so 0.625 shows as "62.50%".
        /// </summary>
        public string TradeProfitRatioStr => TradeProfitRatio.ToString("0.00%");
        /// <summary>
        /// 交易收益率
        /// </summary>
        public new decimal TotalProfitRatio
        {
            // Backed by the base ReturnRatio field.
            get => ReturnRatio;
            set
            {
                ReturnRatio = value;
                TotalProfitRatioBr = GetBrush(value);
            }
        }
        /// <summary>
        /// Three decimals, so 0.05 shows as "5.000%".
        /// </summary>
        public string TotalProfitRatioStr => TotalProfitRatio.ToString("0.000%");

        /// <summary>
        /// Setting every value through its setter gives each brush a neutral colour from the start,
        /// so AddBackground never draws with a null brush before data arrives.
        /// </summary>
        public StaAccDtlsInfo():base()
        {
            AccNum = "--";
            NumberOfDay = 0;
            NPL = 0.00M;
            AvgNPL = 0.00M;
            TradeProfitRatio = 0M;
            TotalProfitRatio = 0M;
        }

        /// <summary>
        /// Positive values get the rise colour, negative values the fall colour, and zero a light
        /// grey; each call builds a new brush.
        /// </summary>
        private Brush GetBrush(decimal value)
        {
            if (value > 0)
            {
                return new SolidBrush(Theme.CustomColor.CrRise);
            }
            return value < 0 ? new SolidBrush(Theme.CustomColor.CrFall) : new SolidBrush(Color.FromArgb(241, 241, 241));            
        }
    }
}
