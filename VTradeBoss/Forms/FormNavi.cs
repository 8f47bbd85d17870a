/*
 * Runs a borderless navigation window. It shows account trading figures for either the Hong Kong
 * stock market or the futures market, and it has buttons that open or restore single-instance
 * child windows. Figures arrive through AppEvent.HsAccountBusinessChanged and are copied from
 * HsOmsTrade into six decimal fields. SetBar pushes those fields into the current BaseBar, and
 * AddBackground paints the bar and everything else on each repaint. Changing BarType rebuilds the
 * bar and zeroes the figures. Two System.Threading timers run off the UI thread: one keeps a UTC+8
 * clock text current, and the other opens a 30-second grace period after risk login, before risk
 * pop-ups may appear. Kick-off notices and any attempt to close the form both lead to a dialog
 * that can end the process.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Forms;
using GALMEZA.Common.Logs;
using GALMEZA.Common;
using GALMEZA.Control.Bar;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.ProLoginManage.ProLoginManageServer;
using GALMEZA.Service.Storage;
using GALMEZA.Service.TradeModel.Hs.Risk;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.Risk;
using VTradeBoss.Theme;
using VTradeBoss.Properties;
using Timer = System.Threading.Timer;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// VTrade导航栏
    /// </summary>
    public class FormNavi : NoBorderForm
    {
        /// <summary>
        /// The summary bar drawn inside _baseBarRct. It is replaced whenever BarType changes, and
        /// SetBar fills it through its string indexer.
        /// </summary>
        private BaseBar _baseBar;

        /// <summary>
        /// 导航栏当前显示类型
        /// </summary>
        public BarFactory.BarType BarType
        {
            get => _barType;
            // Only the two navi types move focus between the market buttons. Any other value
            // leaves the focused button as it is but still rebuilds the bar. Assigning the current
            // value again also zeroes the figures, which is why SwitchType_Click assigns only on a
            // real change.
            set
            {
                _barType = value;
                switch (value)
                {
                    case BarFactory.BarType.STOCK_HK_NAVI_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        break;
                    case BarFactory.BarType.FUTURES_HK_NAVI_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        break;
                }
                // A fresh bar is built for the new type. The cached figures were the previous
                // market's, so they start from zero until the next matching
                // HsAccountBusinessChanged.
                _monthPl = _monthTransCount = _monthTotalTrans = _dayPl = _dayTransCount = _dayTotalTrans = 0M;
                // MainBar is called after _barType is assigned, so the BarType getter already
                // returns the new value here.
                _baseBar = BarFactory.MainBar(BarType);
                SetBar();
            }
        }

        /// <summary>
        /// The market button currently shown as focused. The BarType setter clears its Focused flag
        /// before pointing it at the other button.
        /// </summary>
        private DrwButton _btnCurType;
        private readonly DrwButton _btnExit;
        private readonly DrwButton _btnSettings;
        private readonly DrwButton _btnFunds;
        private readonly DrwButton _btnPosition;
        private readonly DrwButton _btnTraders;
        private readonly DrwButton _btnOrder;
        private readonly DrwButton _btnHistory;
        private readonly DrwButton _btnAnalysis;
        private readonly DrwButton _btnRiskManage;
        /// <summary>
        /// Holds the HK stocks / futures toggle pair drawn above the summary bar.
        /// </summary>
        private BarBtn _barBtn;
        /// <summary>
        /// Each child-window field caches one instance. The matching click handler creates a new
        /// window only when the field is null or the window is disposed; otherwise it restores and
        /// reuses the cached one.
        /// </summary>
        private FormFunds _formFunds;
        private FormTradersManage2 _formTraders;
        private FormPositionManage2 _formPosition;
        private FormOrder _formOrder;
        private FormRisks _formRisks;
        private FormHistoryQuery _formHistoryQuery;
        /// <summary>
        /// Online-check timer started at the end of the constructor. Keeping the reference in a
        /// field keeps it from being garbage-collected.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Recomputed from measured text in AddBackground. Before the first paint it is still the
        /// default empty rectangle.
        /// </summary>
        private Rectangle _idRect;

        private string _id;

        /// <summary>
        /// Strategy number shown in the header. The setter repaints only the ID area, and only when
        /// the value changes.
        /// </summary>
        private string Id
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    Invalidate(_idRect);
                }
            }
        }

        /// <summary>
        /// 广播消息
        /// </summary>
        private readonly Rectangle _bcastTxtRect;

        /// <summary>
        /// Both rectangles are fixed in the constructor from the bottom edge of the client area.
        /// _timeRect is where the clock icon is drawn.
        /// </summary>
        private readonly Rectangle _bcastimgRect;
        private readonly Rectangle _timeRect;

        /// <summary>
        /// 广播内容
        /// </summary>
        public string BroadcastText
        {
            get;
            set;
        }

        /// <summary>
        /// 月盈亏
        /// 终端开启时为0
        /// </summary>
        private decimal _monthPl;

        /// <summary>
        /// 月交易笔数
        /// 终端开启时为0
        /// </summary>
        private decimal _monthTransCount;

        /// <summary>
        /// 月交易总量，终端开启时为0
        /// </summary>
        private decimal _monthTotalTrans;

        /// <summary>
        /// 日盈亏
        /// 终端开启时为0
        /// </summary>
        private decimal _dayPl;

        /// <summary>
        /// 日交易笔数
        /// 终端开启时为0
        /// </summary>
        private decimal _dayTransCount;

        /// <summary>
        /// 日交易总量，终端开启时为0
        /// </summary>
        private decimal _dayTotalTrans;

        /// <summary>
        /// Created lazily by the TimerText setter on its first change, so the clock starts ticking
        /// as soon as the constructor sets the initial text.
        /// </summary>
        private Timer _nowTimer;
        /// <summary>
        /// Singleton whose hsAccountBusiness supplies the figures copied in
        /// HsAccountBusiness_Changed.
        /// </summary>
        private readonly HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        /// <summary>
        /// Measured in AddBackground. It is also the click target in OnMouseDown that opens
        /// FormTimer.
        /// </summary>
        private Rectangle _timerTextRect;

        private string _timerText;
        private FormTurnoverHisMonth _formMonth;
        /// <summary>
        /// Container used to resolve FormRisks and FrmRiskStatus instances.
        /// </summary>
        private readonly IServiceProvider service;

        protected override bool IsNeedDescICon
        {
            get { return false; }
        }

        /// <summary>
        /// Runs on a thread-pool thread about once a second. China time is built as UTC plus 8
        /// hours rather than from the machine's local zone, so UTC 23:59:30 shows 07:59:30 on the
        /// next day wherever the machine is. The open FormTimer, if any, gets the same moment split
        /// into a time string and a date string.
        /// </summary>
        private void GetNowTime(object state)
        {
            TimerText = string.Format("CN {0:yyyy年MM月dd日} {1:HH:mm:ss}", DateTime.Now.ToUniversalTime().AddHours(8), DateTime.Now.ToUniversalTime().AddHours(8));

            if (FormTimer.Instance != null)
            {
                FormTimer.Instance.NowTime = DateTime.Now.ToUniversalTime().AddHours(8).ToString("HH:mm:ss");
                FormTimer.Instance.NowDate = string.Format("北京（CN）{0:yyyy年MM月dd日}", DateTime.Now.ToUniversalTime().AddHours(8));
            }
        }

        /// <summary>
        /// The clock string drawn at the bottom right. A change repaints only _timerTextRect.
        /// </summary>
        private string TimerText
        {
            get => _timerText;
            set
            {
                if (_timerText != value)
                {
                    _timerText = value;
                    Invalidate(_timerTextRect);

                    if (null == _nowTimer)
                    {
                        // Starts after 100 ms and then fires every 1000 ms with the form as state.
                        // The text differs every second, so each tick repaints the clock area.
                        _nowTimer = new Timer(GetNowTime, this, 100, 1000);
                    }
                }
            }
        }

        /// <summary>
        /// Area of the summary bar. AddBackground splits it into halves with a divider at
        /// ClientRectangle.Width / 2, which is 207 for the 414-wide client area.
        /// </summary>
        private readonly Rectangle _baseBarRct = new Rectangle(8, 65, 396, 112);
        private readonly IProLoginManageServerIo proLoginManageServerIo;

        /// <summary>
        /// Builds the window inside a try block, so a failure is logged rather than thrown. Init
        /// then runs on the thread pool in every case. _barBtn and _baseBar must exist before
        /// SetBar at the end, because SetBar writes into _baseBar.
        /// </summary>
        public FormNavi(IServiceProvider service, IProLoginManageServerIo proLoginManageServerIo)
        {
            try
            {
                this.service = service;
                this.proLoginManageServerIo = proLoginManageServerIo;
                // Both handlers are attached to events raised elsewhere, so they may be called on
                // threads other than the window's.
                AppEvent.HsAccountBusinessChanged += HsAccountBusiness_Changed;
                proLoginManageServerIo.proLoginManageResponseEvent += ProLoginManageServerIo_ProLoginManageResponseEvent;
                var market = HsMarket.Instance;
                this.Text = "VTradeBoss";
                // The layout rectangles below derive from this size. With a bottom of 350,
                // _bcastimgRect is (10, 332, 14, 14), _bcastTxtRect starts at x 28 and y 331, and
                // _timeRect sits at (218, 331).
                ClientSize = new Size(414, 350);
                ControlBox = false;
                StartPosition = FormStartPosition.CenterScreen;
                Win32.SetFormRoundRectRgn(this, 5);
                Icon = Resources.icon_32_app;
                BackColor = CustomColor.CrFormBack;
                _bcastimgRect = new Rectangle(10, ClientRectangle.Bottom - 18, 14, 14);
                _bcastTxtRect = new Rectangle(_bcastimgRect.X + _bcastimgRect.Width + 4, ClientRectangle.Bottom - 19, 160, 16);

                _timeRect = new Rectangle(_bcastTxtRect.X + 190, ClientRectangle.Bottom - 19, 14, 14);
                Id = VTradeLogin.Instance.strategyNoAccount.strategyno;
                BroadcastText = "客户端将于本日港股收市后进行更新";
                // Changing TimerText from null is what creates _nowTimer.
                TimerText = string.Format("CN {0:yyyy年MM月dd日} {1:HH:mm:ss}", DateTime.Now.ToUniversalTime().AddHours(8), DateTime.Now.ToUniversalTime().AddHours(8));
                #region -- 设置，关闭 --

                _btnSettings = new DrwButton(this) { Icon = Resources.icon_settings_normal, MouseEnterIcon = Resources.icon_settings_focus };
                _btnSettings.Click += (sender, e) => { };
                _btnExit = new DrwButton(this) { Icon = Resources.icon_exit_normal, MouseEnterIcon = Resources.icon_exit_focus };
                // The exit button goes through the same confirmation that FormClosing uses.
                _btnExit.Click += (sender, e) => { CloseForm(); };
                // A chained assignment that makes both header buttons transparent in their normal,
                // focused and hovered states.
                _btnSettings.BackColor = _btnSettings.FocusedBgColor = _btnSettings.MouseEnteredBgColor = _btnExit.BackColor = _btnExit.FocusedBgColor = _btnExit.MouseEnteredBgColor = Color.Transparent;

                #endregion -- 设置，关闭 --

                #region -- 切换期货，股票按钮 --

                _barBtn = new BarBtn(this);
                // The initial focus must match the _barType default of STOCK_HK_NAVI_BOSS, or the
                // BarType setter unfocuses the wrong button.
                _btnCurType = _barBtn.BtnHkStocks;
                _barBtn.BtnHkStocks.Focused = true;
                // The Tag holds the BarType, and SwitchType_Click parses Tag.ToString() back
                // into the enum.
                _barBtn.BtnFutures.Tag = BarFactory.BarType.FUTURES_HK_NAVI_BOSS;
                _barBtn.BtnFutures.Click += SwitchType_Click;
                _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_NAVI_BOSS;
                _barBtn.BtnHkStocks.Click += SwitchType_Click;

                #endregion -- 切换期货，股票按钮 --

                #region -- 导航菜单 --

                new BarFactory(this);
                // Matches the STOCK_HK_NAVI_BOSS default of _barType, so the first bar agrees with
                // the focused button.
                _baseBar = BarFactory.MainBar(BarFactory.BarType.STOCK_HK_NAVI_BOSS);

                #endregion -- 导航菜单 --

                #region -- 资金概况 / 交易员管理 / 持仓管理 / 订单查询 / 历史查询 / 数据分析 --

                _btnFunds = new DrwButton(this) { Text = "资金概览", Icon = Resources.icon_funds, MouseEnterIcon = Resources.icon_funds_focus };
                InitButton(_btnFunds);
                _btnFunds.MouseEnteredFont = _btnFunds.FocusedFont = CustomFont.BtnFont;
                _btnFunds.Click += (sender, e) =>
                {
                // Every child-window button below, except data analysis, is gated by
                // LoginStockAccount, which may first show a modal login dialog.
                if (LoginStockAccount())
                {
                    if (_formFunds == null || _formFunds.IsDisposed)
                    {
                        // The market is fixed when the window is created. A reused window keeps
                        // the market it was opened with, even after the user switches BarType.
                        _formFunds = new FormFunds(_barType == BarFactory.BarType.STOCK_HK_NAVI_BOSS ? BarFactory.BarType.STOCK_HK_FUNDS_BOSS : BarFactory.BarType.FUTURES_HK_FUNDS_BOSS);
                    }
                    else if (_formFunds.WindowState == FormWindowState.Minimized)
                    {
                        _formFunds.WindowState = FormWindowState.Normal;
                    }

                    // Show followed by Focus brings either a new or an existing window to the
                    // front.
                    _formFunds.Show();
                    _formFunds.Focus();
                }
                };

                _btnTraders = new DrwButton(this) { Text = "交易员管理", Icon = Resources.icon_Traders, MouseEnterIcon = Resources.icon_Traders_focus };
                InitButton(_btnTraders);
                _btnTraders.MouseEnteredFont = _btnTraders.FocusedFont = CustomFont.BtnFont;
                _btnTraders.Click += (sender, e) =>
                {
                if (LoginStockAccount())
                {
                    if (_formTraders == null || _formTraders.IsDisposed)
                    {
                        _formTraders = new FormTradersManage2();
                    }
                    else if (_formTraders.WindowState == FormWindowState.Minimized)
                    {
                        _formTraders.WindowState = FormWindowState.Normal;
                    }

                    _formTraders.Show();
                    _formTraders.Focus();
                }
                };

                _btnPosition = new DrwButton(this) { Text = "持仓管理", Icon = Resources.icon_position, MouseEnterIcon = Resources.icon_position_focus };
                InitButton(_btnPosition);
                _btnPosition.MouseEnteredFont = _btnPosition.FocusedFont = CustomFont.BtnFont;
                _btnPosition.Click += (sender, e) =>
                {
                if (LoginStockAccount())
                {
                    if (_formPosition == null || _formPosition.IsDisposed)
                    {
                        _formPosition = new FormPositionManage2();
                    }
                    else if (_formPosition.WindowState == FormWindowState.Minimized)
                    {
                        _formPosition.WindowState = FormWindowState.Normal;
                    }

                    _formPosition.Show();
                    _formPosition.Focus();
                }
                };

                _btnOrder = new DrwButton(this) { Text = "订单查询", Icon = Resources.icon_order, MouseEnterIcon = Resources.icon_order_focus };
                InitButton(_btnOrder);
                _btnOrder.MouseEnteredFont = _btnOrder.FocusedFont = CustomFont.BtnFont;
                _btnOrder.Click += (sender, e) =>
                {
                    if (LoginStockAccount())
                    {
                        if (_formOrder == null || _formOrder.IsDisposed)
                        {
                            // Stock navi maps to MarketType.HK, and any other bar type maps to
                            // MarketType.Futures. The same mapping is used for history below.
                            _formOrder = new FormOrder(_barType == BarFactory.BarType.STOCK_HK_NAVI_BOSS ? MarketType.HK : MarketType.Futures);
                        }
                        else if (_formOrder.WindowState == FormWindowState.Minimized)
                        {
                            _formOrder.WindowState = FormWindowState.Normal;
                        }

                        _formOrder.Show();
                        _formOrder.Focus();
                    }
                };

                _btnHistory = new DrwButton(this) { Text = "历史查询", Icon = Resources.icon_history, MouseEnterIcon = Resources.icon_history_focus };
                InitButton(_btnHistory);
                _btnHistory.MouseEnteredFont = _btnHistory.FocusedFont = CustomFont.BtnFont;
                _btnHistory.Click += (sender, e) =>
                {
                if (LoginStockAccount())
                {
                    if (_formHistoryQuery == null || _formHistoryQuery.IsDisposed)
                    {
                        _formHistoryQuery = new FormHistoryQuery(_barType == BarFactory.BarType.STOCK_HK_NAVI_BOSS ? MarketType.HK : MarketType.Futures);
                    }
                    else if (_formHistoryQuery.WindowState == FormWindowState.Minimized)
                    {
                        _formHistoryQuery.WindowState = FormWindowState.Normal;
                    }

                    _formHistoryQuery.Show();
                    _formHistoryQuery.Focus();
                }
                };

                _btnAnalysis = new DrwButton(this) { Text = "数据分析", Icon = Resources.icon_analysis, MouseEnterIcon = Resources.icon_analysis_focus };
                InitButton(_btnAnalysis);
                _btnAnalysis.MouseEnteredFont = _btnAnalysis.FocusedFont = CustomFont.BtnFont;
                _btnAnalysis.Click += (sender, e) =>
                {
                    // Not gated by login, and always created with the HK stock monthly type,
                    // whatever market is selected.
                    if (_formMonth == null || _formMonth.IsDisposed)
                    {
                        _formMonth = new FormTurnoverHisMonth(BarFactory.BarType.STOCK_HK_TURNOVERHIS_BOSS_MONTH);
                    }
                    // Called on every click, so a reused window is moved back to the current
                    // month.
                    _formMonth.ChangedMonth(DateTime.Now);
                    if (_formMonth.WindowState == FormWindowState.Minimized)
                    {
                        _formMonth.WindowState = FormWindowState.Normal;
                    }

                    _formMonth.Show();
                    _formMonth.Focus();
                };

                _btnRiskManage = new DrwButton(this) { Text = "风控管理", Icon = Resources.icon_risk, MouseEnterIcon = Resources.icon_risk };
                InitButton(_btnRiskManage);
                _btnRiskManage.MouseEnteredFont = _btnRiskManage.FocusedFont = CustomFont.BtnFont;
                _btnRiskManage.Click += (sender, e) =>
                {
                    if (LoginStockAccount())
                    {
                        if (_formRisks == null || _formRisks.IsDisposed)
                        {
                            // A fresh instance is resolved from the container only when the
                            // previous one is gone.
                            _formRisks = service.GetService<FormRisks>();
                        }
                        else if (_formRisks.WindowState == FormWindowState.Minimized)
                        {
                            _formRisks.WindowState = FormWindowState.Normal;
                        }
                        _formRisks.Show();
                        _formRisks.Focus();
                    }
                };

                #endregion -- 资金概况 / 交易员管理 / 持仓管理 / 订单查询 / 历史查询 / 数据分析 --

                // Can show the login dialog during construction. The bar is filled here only if
                // credentials already exist or the dialog returns OK.
                if(LoginStockAccount())
                {
                    SetBar();
                }

                // Both kick-off notices end in a modal offline dialog, one through
                // TradeHttp_KickedOff and the other through ExcuteKickOffLine.
                HsOmsTradeHttp.KickedOff += TradeHttp_KickedOff;
                HsOmsTradeHttp.Instance.TradeKickOffLine += TradeKickOffLineEvent;

                // Yes ends the process inside CloseForm, so coming back means No: the form stays.
                FormClosing += (sender, e) =>
                {
                    // Cancelling after CloseForm means the window never closes normally.
                    CloseForm();
                    e.Cancel = true;
                };

                // First fires after 2 seconds, then every 500 ms, checking whether risk pop-ups
                // may be shown yet.
                timer = new Timer(TimerOnlineFunc, this, 2000, 500);
            }
            catch (Exception ex)
            {
                // Construction stops at the failing step, and the Init call below still runs.
                Logger.Singleton.Error("主导航栏异常！", ex);
            }

            // Refreshing symbol data on the thread pool keeps the constructor from waiting on it.
            Task.Run(() =>
            {
                Init();
            });
        }

        /// <summary>
        /// Forwards a risk-login notice to GetRiskInfo.
        /// </summary>
        private void RiskLogined(object sender, EventArgs e)
        {
            GetRiskInfo();
        }

        private void GetRiskInfo()
        {
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the BarType getter already
        /// returns STOCK_HK_NAVI_BOSS during construction.
        /// </summary>
        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_NAVI_BOSS;

        /// <summary>
        /// 判断是否可以弹窗
        /// </summary>
        /// <param name="state"></param>
        private void TimerOnlineFunc(object state)
        {
            // Runs on a thread-pool thread; the check itself lives in JudgeOnlineFrm.
            JudgeOnlineFrm();
        }

        /// <summary>
        /// 判断是否可以弹窗
        /// </summary>
        private void JudgeOnlineFrm()
        {
            // DateTime.MinValue means no risk login has happened yet, so the gate stays closed.
            if (RiskLogin.Instance.lastLoginTime == DateTime.MinValue)
            {
                return;
            }
            if (!isCanShowRiskStatus)
            {
                // Opens the gate once more than 30 seconds have passed since the last risk login.
                // For example, a tick 31 seconds after login sets the flag, and nothing here sets
                // it back to false.
                if ((DateTime.Now - RiskLogin.Instance.lastLoginTime).TotalSeconds > 30)
                {
                    isCanShowRiskStatus = true;
                }
            }
        }

        private void SubscribeRisk()
        {
        }

        /// <summary>
        /// The sender is the RiskStatus itself. Invoke runs the pop-up synchronously on the
        /// window's thread when called from another thread.
        /// </summary>
        private void hsRiskServerIo_riskClosePositionEvert(object sender, EventArgs e)
        {
            RiskStatus hsRiskStatus = sender as RiskStatus;
            if (InvokeRequired == false)
            {
                ShowUiByClosePosition(hsRiskStatus);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    ShowUiByClosePosition(hsRiskStatus);
                }));
            }
        }

        private void ShowUiByClosePosition(RiskStatus riskStatus)
        {
            // Unlike ShowUiByRiskStatus, this path has no duplicate check and always uses the
            // RiskColseOrder pop-up type.
            FrmRiskStatus frmRiskStatus=service.GetService<FrmRiskStatus>();
            ShowFrmRiskStatus(HsRiskFrmType.RiskColseOrder, riskStatus, frmRiskStatus);
        }

        private void HsRiskServerIo_RiskStatusEvert(object sender, EventArgs e)
        {
            RiskStatus hsRiskStatus = sender as RiskStatus;
            if (InvokeRequired == false)
            {
                ShowUiByRiskStatus(hsRiskStatus);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    ShowUiByRiskStatus(hsRiskStatus);
                }));
            }
        }

        private void ShowUiByRiskStatus(RiskStatus riskStatus)
        {
            // A status is ignored when its index equals that of the last status seen. For a
            // sequence of 2, 2, 3, pop-ups appear for the first 2 and for the 3 only.
            if (HaveShowRiskStatus != null && HaveShowRiskStatus.index == riskStatus.index)
            {
                return;
            }
            switch (riskStatus.index)
            {
                // Level 1 produces a pop-up only when returning from another level, not when it is
                // the first status seen.
                case 1://初始化
                    if (HaveShowRiskStatus != null && HaveShowRiskStatus.index != 1)
                    {
                        FrmRiskStatus frmRiskStatus = service.GetService<FrmRiskStatus>();
                        ShowFrmRiskStatus(HsRiskFrmType.RiskWarnOpen, riskStatus, frmRiskStatus);
                    }
                    break;
                case 2://一级预警可以沽空
                    FrmRiskStatus frmRiskStatus2 = service.GetService<FrmRiskStatus>();
                    ShowFrmRiskStatus(HsRiskFrmType.RiskWarn, riskStatus, frmRiskStatus2);
                    break;
                case 3://一级预警不可沽空
                    FrmRiskStatus frmRiskStatus3 = service.GetService<FrmRiskStatus>();
                    ShowFrmRiskStatus(HsRiskFrmType.RiskColse, riskStatus, frmRiskStatus3);
                    break;
                case 4://红色预警
                    FrmRiskStatus frmRiskStatus4 = service.GetService<FrmRiskStatus>();
                    ShowFrmRiskStatus(HsRiskFrmType.RiskColseOrder, riskStatus, frmRiskStatus4);
                    break;
            }
            // Recorded even when ShowFrmRiskStatus suppresses the pop-up. A level reached during
            // the 30-second grace period therefore does not pop up again until the index changes.
            HaveShowRiskStatus = riskStatus;
        }

        /// <summary>
        /// Shows nothing until a risk account is set and JudgeOnlineFrm has opened the gate. The
        /// lock serializes counting the visible pop-ups and placing the new one.
        /// </summary>
        private void ShowFrmRiskStatus(HsRiskFrmType hsRiskType, RiskStatus riskStatus, FrmRiskStatus frmRiskStatus)
        {
            if (!string.IsNullOrEmpty(RiskLogin.Instance.Account) && isCanShowRiskStatus)
            {
               lock (lockRiskStatusFrm)
                {
                    ReSetStatusFrm();
                    if(frmRiskStatus == null)
                    {
                        return;
                    }
                    // Pop-ups stack upward from the bottom-right of the primary screen. With two
                    // already visible, popLocationY is 450, so the new one's top sits 450 px above
                    // the working-area bottom.
                    frmRiskStatus.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - 436, Screen.PrimaryScreen.WorkingArea.Bottom - popLocationY);
                    frmRiskStatus.SetHsRiskType(hsRiskType, riskStatus);
                    frmRiskStatus.Show();
                }
            }
        }

        private void ReSetStatusFrm()
        {
            // Starts at 150 and adds 150 for each visible, undisposed FrmRiskStatus found in
            // Application.OpenForms.
            popLocationY = 150;
            foreach (var form in Application.OpenForms)
            { 
                FrmRiskStatus frmRisk = form as FrmRiskStatus;
                if (frmRisk != null && frmRisk.Visible && !frmRisk.IsDisposed)
                {
                    popLocationY += 150;
                }
            }
        }

        /// <summary>
        ///  提示用户当前账号退出
        /// </summary>
        /// <param name="e"></param>
        private void ProLoginManageServerIo_ProLoginManageResponseEvent(object sender, EventArgs e)
        {
            try
            {
                // The sender's string form carries a numeric code, and only 104 leads to the
                // kick-off path. A non-numeric value throws, and the exception is caught and
                // logged below.
                int loginfailcode = int.Parse(sender.ToString());
                if (loginfailcode == 104)
                {
                    ExcuteKickOffLine();
                }
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error(string.Format("处理沽空标识异常:{0}", ex));
            }
        }

        /// <summary>
        ///  提示用户当前账号退出
        /// </summary>
        /// <param name="e"></param>
        private void TradeKickOffLineEvent(object sender, EventArgs e)
        {
            // Shares the kick-off handling with the login-server response.
            ExcuteKickOffLine();
        }

        private void ExcuteKickOffLine()
        {
            // Both notices arrive on timer threads; the dialog is shown on the window's thread.
            if (InvokeRequired)
            {
                // Re-enters itself on the UI thread and returns, so the steps below always run on
                // the window's thread.
                BeginInvoke(new Action(ExcuteKickOffLine));
                return;
            }
            // The HS market is closed before the dialog appears, so it stays closed even if the
            // user does not exit.
            CloseVtrade();
            if (FrmMsg.ShowDialog((g, rect) =>
            {
                using (var solidBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                {
                    g.DrawString("你的账号于" + DateTime.Now.ToUniversalTime().AddHours(8).ToString("HH:mm") + "在另一台电脑上登录。", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X + 15, rect.Y + 30, rect.Width, rect.Height));
                }

                using (var solidBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                {
                    g.DrawString("如非本人操作，则密码可能已泄露。", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X + 25, rect.Y + 50, rect.Width, rect.Height));
                }
            }, new Size(300, 100), "下线通知", "", true, "退出") == DialogResult.Yes)
            {
                Environment.Exit(0);
            }
        }
        private void CloseVtrade()
        {
            // Shuts down the HS market connection through its static close method.
            HsMarket.CloseHSMarket();
        }

        /// <summary>
        /// 设置交易特征数据
        /// </summary>
        /// <param name="marketType"></param>
        /// <param name="status"></param>
        private void HsAccountBusiness_Changed(MarketType marketType, string status)
        {
            // Only events for the market currently displayed are taken. An HK update while futures
            // are shown is ignored.
            if ((BarType == BarFactory.BarType.STOCK_HK_NAVI_BOSS && marketType == MarketType.HK)
                ||
                (BarType == BarFactory.BarType.FUTURES_HK_NAVI_BOSS && marketType == MarketType.Futures))
            {
                var hsAccountBusiness = hsOmsTrade.hsAccountBusiness;
                // A null hsAccountBusiness leaves every figure at 0 through the null-conditional
                // and ?? operators.
                _monthPl = hsAccountBusiness?.monthProfitAndLoss ?? 0.00M;
                _monthTransCount = hsAccountBusiness?.monthTradingCount ?? 0.00M;
                _monthTotalTrans = hsAccountBusiness?.monthTradingAmount ?? 0.00M;
                _dayPl = hsAccountBusiness?.dayNetProfit ?? 0.00M;
                _dayTransCount = hsAccountBusiness?.tradingCount ?? 0.00M;
                _dayTotalTrans = hsAccountBusiness?.tradingAmount ?? 0.00M;

                SetBar();
                // Invalidates the whole window, because the bar and its values are painted in
                // AddBackground.
                Invalidate();
            }
        }

        protected override bool IsSupportAreo => false;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Presses on any of the listed buttons are kept from the base mouse-down handling; all
            // other presses reach it.
            if (!_btnRiskManage.ClientRectangle.Contains(e.Location) &&
                !_btnExit.ClientRectangle.Contains(e.Location) &&
                !_btnFunds.ClientRectangle.Contains(e.Location) &&
                !_btnTraders.ClientRectangle.Contains(e.Location) &&
                !_btnPosition.ClientRectangle.Contains(e.Location) &&
                !_btnOrder.ClientRectangle.Contains(e.Location) &&
                !_btnHistory.ClientRectangle.Contains(e.Location) &&
                !_btnAnalysis.ClientRectangle.Contains(e.Location) &&
                !_barBtn.BtnFutures.ClientRectangle.Contains(e.Location) &&
                !_barBtn.BtnHkStocks.ClientRectangle.Contains(e.Location))
            {
                base.OnMouseDown(e);
            }
            if (_timerTextRect.Contains(e.Location))
            {
                // Opens the clock pop-up anchored at the client area's right edge, 105 px above
                // its bottom.
                FormTimer.ShowEx(PointToScreen(new Point(ClientRectangle.Right, ClientRectangle.Bottom - 105)));
            }
        }

        private void TradeHttp_KickedOff(Exception e)
        {
            // Unlike ExcuteKickOffLine, this handler does not close the market or switch to the UI
            // thread before showing the dialog.
            if (FrmMsg.ShowDialog((g, rect) =>
            {
                using (var solidBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                {
                    g.DrawString("你的账号于" + DateTime.Now.ToUniversalTime().AddHours(8).ToString("HH:mm") + "在另一台电脑上登录。", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X + 15, rect.Y + 30, rect.Width, rect.Height));
                }

                using (var solidBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                {
                    g.DrawString("如非本人操作，则密码可能已泄露。", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X + 25, rect.Y + 50, rect.Width, rect.Height));
                }
            }, new Size(300, 100), "下线通知", "", true) == DialogResult.Yes)
            {
                Environment.Exit(0);
            }
        }

        private void Init()
        {
            // Runs on the thread pool from the constructor.
            SymbolDataService.Refresh();
        }

        private void SwitchType_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;

            BarFactory.BarType barType = BarType;
            // Tag holds the BarType set in the constructor, and the enum is parsed back from its
            // string. Clicking the already-active button changes nothing, so the figures are not
            // zeroed.
            if (Enum.TryParse(btn.Tag.ToString(), out barType))
            {
                if (BarType != barType)
                {
                    BarType = barType;
                }
            }
        }

        /// <summary>
        /// 加载导航栏数据
        /// </summary>
        private void SetBar()
        {
            // The four profit and count figures are written for both markets.
            _baseBar["月盈亏"] = _monthPl;
            _baseBar["月交易笔数"] = _monthTransCount;
            _baseBar["日盈亏"] = _dayPl;
            _baseBar["日交易笔数"] = _dayTransCount;

            if (BarType == BarFactory.BarType.STOCK_HK_NAVI_BOSS)
            {
                _baseBar["日交易总量"] = _dayTotalTrans;
                _baseBar["月交易总量"] = _monthTotalTrans;
            }
            else
            {
                // The futures view gets -1 for both totals instead of the cached values.
                _baseBar["日交易总量"] = -1M;
                _baseBar["月交易总量"] = -1M;
            }
        }

        /// <summary>
        /// Paints the whole window on each repaint. It also measures _idRect and _timerTextRect, so
        /// hit-testing and partial invalidation use the sizes from the most recent paint.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            #region -- 背景 --

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = SmoothingMode.HighQuality;

            /*导航栏背景*/
            g.FillRectangle(new SolidBrush(CustomColor.CrNaviBtnBack), 4, 36, 404, 146);


            _btnExit.Draw(g, new Rectangle(386, 10, 17, 17));

            g.DrawImage(Resources.icon_VTradeBOSS, 10, 10);
            g.DrawString("v" + Application.ProductVersion, CustomFont.BtnFontSmall, new SolidBrush(CustomColor.CrBtnFore), 118, 10);

            var idString = "ID : " + Id;
            // The width is measured with IndexLabelFont and the height with TitleFont, and one
            // pixel is added to each.
            int idWidth = (int)g.MeasureString(idString, CustomFont.IndexLabelFont).Width + 1;
            int idHeight = (int)g.MeasureString(idString, CustomFont.TitleFont).Height + 1;
            _idRect = new Rectangle(278, 10, idWidth, idHeight);
            g.DrawString(idString, CustomFont.IndexLabelFont, new SolidBrush(CustomColor.CrSummaryValue), _idRect);

            _barBtn.Draw(g, new Rectangle(8, 40, 136, 26));

            using (SolidBrush solidBrush = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(solidBrush, _baseBarRct);
            }
            _baseBar.Draw(g, _baseBarRct);

            g.DrawLine(new Pen(new SolidBrush(CustomColor.CrDivider)), ClientRectangle.Width / 2, 65, ClientRectangle.Width / 2, 65 + 111);

            using (SolidBrush solidBrush = new SolidBrush(CustomColor.CrNaviBtnBack))
            {
                g.FillRectangle(solidBrush, 4, 184, 404, 140);
            }

            int x = 4;
            int y = 184;

            // Cells are 101 by 70 with one-pixel gaps. The columns start at x 4, 106, 208 and 310,
            // and the second row starts at y 255.
            int width = 404 / 4;
            int height = 140 / 2;

            _btnFunds.Draw(g, new Rectangle(x, y, width, height));
            _btnTraders.Draw(g, new Rectangle(x + width + 1, y, width, height));
            // Orders take the fourth column at x 310, and positions take the third at x 208.
            _btnOrder.Draw(g, new Rectangle(x + 3 * (width + 1), y, width, height));
            _btnPosition.Draw(g, new Rectangle(x + 2 * (width + 1), y, width, height));
            _btnHistory.Draw(g, new Rectangle(x + 0, y + height + 1, width, height));


            using (Pen linePen = new Pen(CustomColor.CrDivider))
            {
                // The divider lines fall in the one-pixel gaps: the horizontal one at y 254, and
                // the vertical ones at x 105, 207 and 309.
                g.DrawLine(linePen, x, y + height, ClientRectangle.Width, y + height);

                g.DrawLine(linePen, x + width, y, x + width, y + height * 2);

                g.DrawLine(linePen, x + width * 2 + 1, y, x + width * 2 + 1, y + height * 2);

                g.DrawLine(linePen, x + width * 3 + 2, y, x + width * 3 + 2, y + height * 2);
            }

            g.DrawImage(Resources.icon_bar_time, _timeRect);
            using (SolidBrush txrBrush = new SolidBrush(Color.FromArgb(145, 145, 145)))
            {
                var timerTextSize = g.MeasureString(TimerText, CustomFont.TextFont);
                int txtWidth = (int)timerTextSize.Width + 1;
                // Right-aligned 3 px in from the right edge, then centred vertically on the clock
                // icon row. For example, Y is 331 + 7 minus half the text height.
                _timerTextRect = new Rectangle(ClientRectangle.Right - 3 - txtWidth, 0, txtWidth, (int)timerTextSize.Height);
                _timerTextRect.Y = _timeRect.Y + _timeRect.Height / 2 - _timerTextRect.Height / 2;
                g.DrawString(TimerText, CustomFont.TextFont, txrBrush, _timerTextRect, StringFormats.MiddleLeft);
            }
            #endregion -- 背景 --
        }

        /// <summary>
        /// Yes ends the process with Environment.Exit, so the window never goes through a normal
        /// close. Any other answer just returns, and FormClosing then cancels the close.
        /// </summary>
        private void CloseForm()
        {
            try
            {
                if (DialogResult.Yes == FrmMsg.ShowDialog((g, rect) =>
                {
                    using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                    {
                        using (SolidBrush redBrush = new SolidBrush(Color.FromArgb(237, 13, 13)))
                        {
                            g.DrawString("确认要", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X - 82, rect.Y, rect.Width, rect.Height), StringFormats.MiddleCenter);
                            g.DrawString("退出VTradeBOSS", CustomFont.MsgTextFontBigBold, redBrush, new Rectangle(rect.X + 12, rect.Y + 1, rect.Width, rect.Height), StringFormats.MiddleCenter);
                            g.DrawString("吗？", CustomFont.MsgTextFontBig, solidBrush, new Rectangle(rect.X + 97, rect.Y, rect.Width, rect.Height), StringFormats.MiddleCenter);
                        }
                    }
                }, new Size(338, 190), "账号退出", ""))
                {
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error("主导航栏退出异常！", ex);
            }
        }

        /// <summary>
        /// Applies the shared grid-button style. Normal painting goes to CustomBtnBarBg, and hover
        /// and focus painting go to CustomBtnFocusedBarBg.
        /// </summary>
        private void InitButton(DrwButton button)
        {
            button.BackColor = Color.Transparent;
            button.MouseEnteredBgColor = CustomColor.CrNaviBtnMouseEntered;
            button.Font = CustomFont.BtnFont;
            button.IsFillet = false;
            button.FocusedFrColor = Color.White;
            button.PicAlign = ContentAlignment.BottomCenter;
            button.CustomBg = CustomBtnBarBg;
            button.CustomEnterBg = button.CustomFocusedBg = CustomBtnFocusedBarBg;
        }

        private void CustomBtnBarBg(DrwButton button, Graphics g, Rectangle rect, Color color)
        {
            g.FillRectangle(new SolidBrush(color), rect);
            // Centres the icon on the assumption that it is 28 px wide, with its top at a quarter
            // of the cell height. For a 101 by 70 cell at x 4 and y 184, the icon starts at (40.5,
            // 201.5) and the text top is 29 px lower, at 230.5.
            RectangleF rectangle = new RectangleF(rect.X + (rect.Width - 28) * 0.5f, rect.Y + rect.Height * 0.25f, button.Icon.Width, button.Icon.Height);
            g.DrawImage(button.Icon, rectangle);
            var txtSize = g.MeasureString(button.Text, button.Font);
            RectangleF r = new RectangleF(rect.X + (rect.Width - txtSize.Width) * 0.5f, rectangle.Y + 29, txtSize.Width, txtSize.Height);
            g.DrawString(button.Text, button.Font, new SolidBrush(button.ForeColor), r, StringFormats.MiddleCenter);
        }

        private void CustomBtnFocusedBarBg(DrwButton button, Graphics g, Rectangle rect, Color color)
        {
            g.FillRectangle(new SolidBrush(color), rect);
            // Sized from the normal Icon but draws MouseEnterIcon, and measures the text with
            // FocusedFont.
            RectangleF rectangle = new RectangleF(rect.X + (rect.Width - 28) * 0.5f, rect.Y + rect.Height * 0.25f, button.Icon.Width, button.Icon.Height);
            g.DrawImage(button.MouseEnterIcon, rectangle);
            var txtSize = g.MeasureString(button.Text, button.FocusedFont);
            RectangleF r = new RectangleF(rect.X + (rect.Width - txtSize.Width) * 0.5f, rectangle.Y + 29, txtSize.Width, txtSize.Height);
            g.DrawString(button.Text, button.FocusedFont, new SolidBrush(button.ForeColor), r, StringFormats.MiddleCenter);
        }

        /// <summary>
        /// Distance of the next risk pop-up's top from the screen's working-area bottom, reset by
        /// ReSetStatusFrm.
        /// </summary>
        private int popLocationY = 150;
        /// <summary>
        /// Set to true by the online-check timer thread and read by ShowFrmRiskStatus.
        /// </summary>
        private bool isCanShowRiskStatus;
        /// <summary>
        /// The last RiskStatus passed to ShowUiByRiskStatus, used to skip repeats of the same
        /// index.
        /// </summary>
        private RiskStatus HaveShowRiskStatus;
        private readonly object lockRiskStatusFrm = new object();

        /// <summary>
        /// 登陆股票账号
        /// </summary>
        private bool LoginStockAccount()
        {
            // Returns true without a dialog when either the stock or the futures password is
            // already set. Otherwise it shows the stock login dialog and returns true only on OK,
            // so a cancelled login keeps the requested window from opening.
            bool isLogin = false;
            if (string.IsNullOrEmpty(VTradeLogin.Instance.Password) && string.IsNullOrEmpty(VTradeFuturesLogin.Instance.Password))
            {
                FormStockLogin form = new FormStockLogin();
                if (DialogResult.OK == form.ShowDialog())
                {
                    isLogin = true;
                }
            }
            else
            {
                isLogin = true;
            }
            return isLogin;
        }
    }
}
