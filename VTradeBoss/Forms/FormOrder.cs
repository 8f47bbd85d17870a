/*
 * Order query window that lists HsOrder records in a paged, owner-drawn table, filtered by market
 * (HK or futures), order status and trader alias. The market bar, the five status buttons and the
 * trader combo only update state and set the pagination back to page 1. Queries go out through
 * GetHsOrderData, which the constructor and the PageChanged handler call; it hands MarketType,
 * orderStatus, the combo text and the page to the shared HsOmsTrade singleton on a worker task.
 * Rows never come back from that call: the table's DataSource and last page are replaced only when
 * AppEvent.RealentrustRealdeliverData fires. The constructor subscribes to that event and to
 * dealer changes and marks hsOmsTrade.isOpenOrder, and FormClosing undoes all three; the export
 * button writes every deal record of the current market to an .xlsx file.
 */
using GALMEZA.Common;
using GALMEZA.Common.Export;
using GALMEZA.Common.Extends;
using GALMEZA.Common.Logs;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Pagination;
using GALMEZA.Service;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;
using GALMEZA.UI.Core.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VTradeBoss.Properties;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// Every visual element is a drawn control created with this form as owner and painted by
    /// AddBackground at fixed pixel positions, so moving or resizing any element means editing the
    /// rectangles there.
    /// </summary>
    public class FormOrder : DefForm
    {
        #region 字段
        /// <summary>
        /// Market switcher bar; its HK and futures buttons carry a MarketType in Tag, which
        /// SwitchType_Click reads back.
        /// </summary>
        private readonly BarBtn _barBtn;
        /// <summary>
        /// 当前市场
        /// </summary>
        private MarketType _marketType;

        private List<AccountDealer> _listAccDealer;

        /// <summary>
        /// Entries for the trader combo: index 0 is always "全部", followed by each dealer alias in
        /// the singleton's order; InitTradersNameHK replaces the whole list instead of editing it.
        /// </summary>
        private List<string> tradersNameHK;

        private readonly DrwButton _btnCurType;

        /// <summary>
        /// 实时委托推送 ——>> 更新表格
        /// </summary>
        private List<HsOrder> _realentrustRealdeliverBList;

        /// <summary>
        /// 成交信息表格控件
        /// </summary>
        private readonly DrwTable<HsOrder> _tbOrders;

        /// <summary>
        /// 交易员名称组合框
        /// </summary>
        private readonly DrwComboBox _comboTraders;
        /// <summary>
        /// 全部按钮
        /// </summary>
        private readonly DrwButton _btnAll;
        /// <summary>
        /// 委托按钮
        /// </summary>
        private readonly DrwButton _btnEntrust;
        /// <summary>
        /// 成交按钮
        /// </summary>
        private readonly DrwButton _btnTransaction;
        /// <summary>
        /// 撤销按钮
        /// </summary>
        private readonly DrwButton _btnCancel;
        /// <summary>
        /// 拒绝按钮
        /// </summary>
        private readonly DrwButton _btnReject;
        /// <summary>
        /// 分页
        /// </summary>
        private readonly Pagination _pagination;

        /// <summary>
        /// 导出成交记录按钮
        /// </summary>
        private readonly DrwButton _btnExportToExcel;

        /// <summary>
        /// Shared singleton: the form reads mapHsOrder for page counts and hsAllAccountDealers for
        /// trader names, and sets isOpenOrder while this window is open.
        /// </summary>
        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        /// <summary>
        /// Status filter sent with every query; only the five status buttons change it, so the
        /// first query from the constructor uses the enum's default value.
        /// </summary>
        private HsOrderStatus orderStatus;
        #endregion 字段

        #region 属性
        /// <summary>
        /// 当前市场类型
        /// </summary>
        public MarketType MarketType
        {
            // Plain backing-field accessor: assigning a market does not query by itself;
            // SwitchType_Click resets the pagination and the constructor calls GetHsOrderData
            // afterwards.
            get => _marketType;
            set => _marketType = value;
        }
        #endregion 属性

        #region 构造函数
        /// <summary>
        /// Construction order matters: the trader list must exist before the combo takes it as
        /// Items, the push and dealer handlers are attached before the first query starts, and
        /// MarketType is set just before GetHsOrderData because the query reads it.
        /// </summary>
        public FormOrder(MarketType marketType)
        {
            Text = "订单查询";
            Icon = Icon.FromHandle(Resources.icon_order.GetHicon());
            // Reads the window value at index -16 and writes it back with the top bit
            // (2147483648u) added, keeping every bit already set.
            Win32.SetWindowLong(Handle,
                -16, Win32.GetWindowLong(Handle, -16) | 2147483648u);
            // The chained assignment gives ClientSize and MinimumSize the same 1015 x 346 value;
            // AddBackground derives its rectangles from ClientRectangle, so at this client size
            // the table area is 1001 x 191.
            MinimumSize = ClientSize = new Size(1015, 346);
            BackColor = CustomColor.CrFormBack;
            GroupId = '*';
            _barBtn = new BarBtn(this);
            _btnCurType = _barBtn.BtnHkStocks;
            _barBtn.BtnHkStocks.Focused = true;
            _barBtn.BtnHkStocks.Tag = MarketType.HK;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            _barBtn.BtnFutures.Tag = MarketType.Futures;
            _barBtn.BtnFutures.Click += SwitchType_Click;

            #region 订单信息
            // DataSource starts as the still-null push list, so rows appear only after the first
            // RealentrustRealdeliverData event. IsResetOnDataSourceChange stays false here so
            // later pushes replace rows without the reset; the filter handlers turn it on briefly.
            _tbOrders = new DrwTable<HsOrder>(this)
            {
                StringFormat = StringFormats.MiddleCenter,
                HeaderBackColor = CustomColor.CrTableHeader,
                HeaderColor = Color.White,
                AllowUserToSelectRows = true,
                ScrollBar = ScrollBars.Vertical,
                CustomItemBackColor = (row, realentrustB) => row % 2 != 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven,
                RowHeight = 25,
                IsDrawHGrid = true,
                IsDrawVGrid = true,
                ForeColor = CustomColor.CrSummaryValue,
                DataSource = _realentrustRealdeliverBList,
                Font = CustomFont.TabbarFont2,
                IsResetOnDataSourceChange = false,
            };
            // One chained assignment gives the selected row, the hovered row and the header the
            // same header font.
            _tbOrders.SelectedFont = _tbOrders.MouseEnterFont = _tbOrders.HeaderFont = CustomFont.HeaderFont;

            // Columns are addressed by index elsewhere: 0 time, 1 status, 2 trader, 3 code, 4
            // name, 9 average deal price, 11 total fee, 12 total amount. Inserting, removing or
            // reordering an Add call shifts these indexes and breaks CustomCellColor and the five
            // status-button handlers.
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("entrustTimeStr", "订单时间", 110f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("status", "状态", 50f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("dealerName", "交易员", 150f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("stockCode", "股票代码", 65f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("stockName", "股票名称", 130f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("side", "方向", 40f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("entrustQty", "委托量", 65f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("entrustPrice", "委托价格", 65f) { IsDrawCustom = true });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("deliverQty", "成交量", 65f) { IsDrawCustom = true });
            // Index 9 starts hidden; only the 成交 button shows it, and every other status button
            // hides it again.
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("deliverPrice", "成交均价", 65f) { IsDrawCustom = true , IsVisiable = false });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("deliverBalance", "成交金额", 65f) { IsDrawCustom = true });

            // Indexes 11 and 12 follow the same rule as index 9: visible only in the deal view.
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("totalFee", "总费用", 65f) { IsDrawCustom = true, IsVisiable = false });
            _tbOrders.Columns.Add(new DrwTable<HsOrder>.ColumnHeader("totalAmount", "总金额", 65f) { IsDrawCustom = true, IsVisiable = false });

            // Status text colour is chosen by the first substring match, tested in this order.
            // Example: a status containing both 拒绝 and 委托 is drawn red, because 拒绝 is tested
            // before 委托; a status matching none gets Color.Empty. Columns 2 to 4 use the enter
            // colour only for the exact cell under the mouse, when both row and column match, and
            // the normal button colour otherwise.
            _tbOrders.CustomCellColor = (row, col, realentrustB)
                => col switch
                {
                    1 => realentrustB.status.IndexOf("部分撤销", StringComparison.OrdinalIgnoreCase) != -1 ? Color.FromArgb(237, 164, 38)//部分撤销文字颜色
                      : realentrustB.status.IndexOf("已撤销", StringComparison.OrdinalIgnoreCase) != -1 ? Color.FromArgb(153, 153, 153)//已撤销——文字颜色
                      : realentrustB.status.IndexOf("拒绝", StringComparison.OrdinalIgnoreCase) != -1 ? Color.FromArgb(209, 41, 41)//已拒绝——文字颜色
                      : realentrustB.status.IndexOf("委托", StringComparison.OrdinalIgnoreCase) != -1 ? Color.FromArgb(34, 162, 250)//未成交——文字颜色
                      : realentrustB.status.IndexOf("已成交", StringComparison.OrdinalIgnoreCase) != -1 ? Color.FromArgb(237, 164, 38)//成交——文字颜色
                      : Color.Empty,

                    2 or 3 or 4 => _tbOrders.MouseEnterIdx == row && _tbOrders.MouseEnterColIdx == col
                     ? CustomColor.CrTxtBtnEnter : CustomColor.CrBtnBack,//交易员、股票代码和股票名称
                    _ => Color.Empty,
                };
            _tbOrders.CellMouseClick += (sender, e) =>
            {
            };
            #endregion 订单信息

            // Must run before the combo is built, because the initializer below takes
            // tradersNameHK as its Items.
            InitTradersNameHK();
            _comboTraders = new DrwComboBox(this)
            {
                Items = tradersNameHK
            };
            _comboTraders.SelectedIndexChanged += _comboTraders_SelectedIndexChanged;
            // Sets the scroll bar width inside the combo's own drop-down list, reached directly
            // through _dropDown.
            _comboTraders._dropDown.ScrollY.ScrollWidth = 15;

            _btnAll = new DrwButton(this)
            {
                Text = "全部",
            };
            _btnAll.Click += _btnAll_Click;
            _btnEntrust = new DrwButton(this)
            {
                Text = "委托",
            };
            _btnEntrust.Click += _btnEntrust_Click;
            _btnTransaction = new DrwButton(this)
            {
                Text = "成交"
            };
            _btnTransaction.Click += _btnTransaction_Click;
            _btnCancel = new DrwButton(this)
            {
                Text = "撤销"
            };
            _btnCancel.Click += _btnCancel_Click;
            _btnReject = new DrwButton(this)
            {
                Text = "拒绝"
            };
            _btnReject.Click += _btnReject_Click;

            _btnExportToExcel = new DrwButton(this)
            {
                Text = "导出成交数据",
                ForeColor = CustomColor.CrBtnBack,
                MouseEnteredFrColor = CustomColor.CrTxtBtnEnter
            };
            _btnExportToExcel.Click += _btnExportToExcel_Click;

            #region 按钮调色板

            // The starting palette puts 全部 in the selected style: CrBtnBack fill, CrBtnFore text
            // and a CrBtnMouseEntered focus and hover fill, while the other four status buttons
            // are transparent with CrBtnBack text, border and focus fill. Each status click
            // handler reapplies this scheme with itself as the selected button, so a palette
            // change here must be repeated in all five handlers.
            _btnAll.IsFillet = _btnEntrust.IsFillet = _btnTransaction.IsFillet =
            _btnCancel.IsFillet = _btnReject.IsFillet = false;
            _btnAll.IsDrawBorder = _btnEntrust.IsDrawBorder = _btnTransaction.IsDrawBorder =
             _btnCancel.IsDrawBorder = _btnReject.IsDrawBorder = true;
            // The export button stays a transparent text link in every state, including hover.
            _btnExportToExcel.MouseEnteredBgColor = _btnExportToExcel.BackColor =
            _btnReject.BackColor = _btnCancel.BackColor =
            _btnTransaction.BackColor = _btnEntrust.BackColor = Color.Transparent;
            _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;

            _btnAll.BackColor =
             _btnEntrust.ForeColor = _btnTransaction.ForeColor =
             _btnCancel.ForeColor = _btnReject.ForeColor =
             _btnCancel.BorderColor = _btnReject.BorderColor =
             _btnReject.BorderColor = _btnCancel.BorderColor = _btnTransaction.BorderColor =
             _btnEntrust.BorderColor = _btnAll.BorderColor = CustomColor.CrBtnBack;

            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor =
               _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor =
                _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor =
                _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor =
                _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor =
                _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor =
                _btnAll.ForeColor = _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor = CustomColor.CrBtnFore;
            _btnReject.MouseEnteredFont = _btnReject.FocusedFont =
             _btnReject.Font = _btnCancel.MouseEnteredFont = _btnCancel.FocusedFont =
             _btnCancel.Font = _btnTransaction.MouseEnteredFont = _btnTransaction.FocusedFont =
             _btnTransaction.Font = _btnEntrust.MouseEnteredFont =
             _btnEntrust.FocusedFont = _btnEntrust.Font = _btnAll.MouseEnteredFont = _btnAll.FocusedFont =
             _btnAll.Font = CustomFont.BtnFontBold;//按钮字体
            _btnExportToExcel.MouseEnteredFont = _btnExportToExcel.Font = CustomFont.BtnFontBig;

            #endregion 按钮调色板

            // Before any push arrives, the last page comes from the singleton's previous result:
            // null gives 1, and pageNo 3 gives 4; each later push overwrites it with totalPages.
            _pagination = new Pagination(this)
            {
                LastPage = hsOmsTrade.mapHsOrder == null ? 1 : (hsOmsTrade.mapHsOrder.pageNo + 1),
            };
            _pagination.PageChanged += _pagination_PageChanged;

            //注册实时委托推送
            AppEvent.RealentrustRealdeliverData += AppEvent_RealentrustRealdeliverData;
            // Both handlers go onto static AppEvent events, which keep a reference to this form
            // until FormOrder_FormClosing removes them; any new subscription here needs a matching
            // removal there.
            AppEvent.HsAccountDealerChanged += AppEvent_HsAccountDealerChanged;
            // Set while the window is open and cleared again in FormOrder_FormClosing.
            hsOmsTrade.isOpenOrder = true;

            MouseMove += FormOrder_MouseMove;
            FormClosing +=
                                FormOrder_FormClosing;
            // Enables the table's scroll bar; MouseEnter and MouseLeave then toggle whether it is
            // shown.
            _tbOrders.SetScrollBar(true);
            MouseLeave += FormOrder_MouseLeave;
            MouseEnter += FormOrder_MouseEnter;
            MarketType = marketType;
            // The first query uses the pagination's starting page, the default status filter and
            // the combo's current text.
            GetHsOrderData(_pagination.CurrentPage);
        }



        #endregion 构造函数


       

        #region 事件

        /// <summary>
        /// 交易员账号发生变化，初始化账户信息
        /// </summary>
        /// <param name="marketType"></param>
        /// <param name="status"></param>
        private void AppEvent_HsAccountDealerChanged(MarketType marketType, string status)
        {
            // Both parameters are ignored: any dealer change, for either market, rebuilds the
            // whole list and hands the new instance to the combo.
            InitTradersNameHK();
            _comboTraders.Items = tradersNameHK;
        }

        private void InitTradersNameHK()
        {
            // A fresh list each time, so the previous one, still held by the combo, is left
            // untouched until Items is reassigned. With a null dealer collection the combo offers
            // only 全部.
            tradersNameHK = new List<string>();
            tradersNameHK.Add("全部");
            if (hsOmsTrade.hsAllAccountDealers != null)
            {
                // Aliases are added unchecked, so duplicate aliases become duplicate entries.
                foreach (string item in hsOmsTrade.hsAllAccountDealers.Select(a => a.Alias).ToList())
                {
                    tradersNameHK.Add(item);
                }
            }
        }

        private void FormOrder_MouseEnter(object sender, EventArgs e)
        {
            // The table's scroll bar is shown only while the pointer is over the form;
            // showTableScrollBar applies the flag just set.
            _tbOrders.ShowScrollBar = true;
            _tbOrders.showTableScrollBar();
        }

        private void FormOrder_MouseLeave(object sender, EventArgs e)
        {
            _tbOrders.ShowScrollBar = false;
            _tbOrders.showTableScrollBar();
        }

        /// <summary>
        /// 港股期货切换
        /// </summary>
        private void SwitchType_Click(object sender, EventArgs e)
        {
            // The button Tag holds a MarketType, and it round-trips through ToString and TryParse.
            // Clicking the market already shown returns early and does nothing; another market
            // reloads from page 1.
            if (Enum.TryParse((sender as DrwButton)?.Tag.ToString(), out MarketType btnType))
            {
                if (MarketType == btnType)
                    return;
                // Only the market and page change here; nothing calls GetHsOrderData directly, so
                // a new query depends on the pagination raising PageChanged for this assignment.
                MarketType = btnType;
                _pagination.CurrentPage = 1;
            }
        }

        /// <summary>
        /// 交易员状态发生变化，刷新成交信息
        /// </summary>
        /// <param name="selectedIndex"></param>
        /// <param name="selectedText"></param>
        private void _comboTraders_SelectedIndexChanged(int selectedIndex, string selectedText)
        {
            // The reset flag is on only while CurrentPage is assigned. The selected trader is not
            // stored: GetHsOrderData reads _comboTraders.Text when its task runs, and the table
            // changes only when the push event delivers rows.
            _tbOrders.IsResetOnDataSourceChange = true;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange =false;
        }

        /// <summary>
        /// 单击查看所有
        /// </summary>
        private void _btnAll_Click(object sender, EventArgs e)
        {
            // 全部 view: column 0 shows order time from entrustTimeStr, and the deal-only columns 9,
            // 11 and 12 are hidden.
            _tbOrders.Columns[0].Text = "订单时间";
            _tbOrders.Columns[0].Name = "entrustTimeStr";
            _tbOrders.Columns[9].IsVisiable = false;
            _tbOrders.Columns[11].IsVisiable = false;
            _tbOrders.Columns[12].IsVisiable = false;

            // Restyles the five buttons with 全部 as the selected one, the same scheme the
            // constructor sets up.
            _btnCancel.BorderColor = _btnReject.BorderColor = _btnTransaction.BorderColor = _btnEntrust.BorderColor = _btnAll.BackColor = CustomColor.CrBtnBack;
            _btnEntrust.ForeColor = _btnTransaction.ForeColor = _btnCancel.ForeColor = _btnReject.ForeColor = CustomColor.CrBtnBack;
            _btnReject.BackColor = _btnCancel.BackColor = _btnTransaction.BackColor = _btnEntrust.BackColor = Color.Transparent;
            _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;
            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor =
                _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor =
                _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor =
                _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor =
                _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor =
                _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor =
                _btnAll.ForeColor = _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor= CustomColor.CrBtnFore;
            // No query is made here; the new status takes effect on the next GetHsOrderData call
            // reached through the pagination, and Invalidate repaints the restyled buttons and
            // columns.
            _tbOrders.IsResetOnDataSourceChange = true;
            orderStatus = HsOrderStatus.all;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange = false;
            Invalidate();
        }

        /// <summary>
        /// async void with Task.Run: the query runs on a worker thread without blocking the UI
        /// thread. The lambda reads MarketType, orderStatus and _comboTraders.Text when the task
        /// runs, not when this method is called, and the page size is fixed at 20. Any result of
        /// GetHsOrderDataByCondition is discarded; the table is filled only by
        /// AppEvent_RealentrustRealdeliverData.
        /// </summary>
        private async void GetHsOrderData(int pageNo)
        {
            await Task.Run(() => hsOmsTrade.GetHsOrderDataByCondition(MarketType, orderStatus, _comboTraders.Text, pageNo, 20));
        }

        /// <summary>
        /// 单击查看委托单
        /// </summary>
        private void _btnEntrust_Click(object sender, EventArgs e)
        {
            // 委托 view: same columns as 全部, with the time header renamed to 委托时间.
            _tbOrders.Columns[0].Text = "委托时间";
            _tbOrders.Columns[0].Name = "entrustTimeStr";
            _tbOrders.Columns[9].IsVisiable = false;
            _tbOrders.Columns[11].IsVisiable = false;
            _tbOrders.Columns[12].IsVisiable = false;

            // Same restyle with 委托 selected; orderStatus becomes entrust before the page reset, so
            // the next query carries it.
            _btnCancel.BorderColor = _btnReject.BorderColor = _btnTransaction.BorderColor = _btnAll.BorderColor = _btnEntrust.BackColor = CustomColor.CrBtnBack;
            _btnAll.ForeColor = _btnTransaction.ForeColor = _btnCancel.ForeColor = _btnReject.ForeColor = CustomColor.CrBtnBack;
            _btnReject.BackColor = _btnCancel.BackColor = _btnTransaction.BackColor = _btnAll.BackColor = Color.Transparent;
            _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;
            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor =
                _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor =
                _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor =
                _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor =
                _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor =
                _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor =
                _btnEntrust.ForeColor = _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor = CustomColor.CrBtnFore;
            _tbOrders.IsResetOnDataSourceChange = true;
            orderStatus = HsOrderStatus.entrust;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange = false;
            Invalidate();
        }

        /// <summary>
        /// 单击查看成交信息
        /// </summary>
        private void _btnTransaction_Click(object sender, EventArgs e)
        {
            // The 成交 view is the only one that binds column 0 to deliverTimeStr and shows columns
            // 9, 11 and 12.
            _tbOrders.Columns[0].Text = "成交时间";
            _tbOrders.Columns[0].Name = "deliverTimeStr";
            _tbOrders.Columns[9].IsVisiable = true;
            _tbOrders.Columns[11].IsVisiable = true;
            _tbOrders.Columns[12].IsVisiable = true;

            // Same restyle with 成交 selected.
            _btnCancel.BorderColor = _btnReject.BorderColor = _btnAll.BorderColor = _btnEntrust.BorderColor = _btnTransaction.BackColor = CustomColor.CrBtnBack;
            _btnEntrust.ForeColor = _btnAll.ForeColor = _btnCancel.ForeColor = _btnReject.ForeColor = CustomColor.CrBtnBack;
            _btnReject.BackColor = _btnCancel.BackColor = _btnAll.BackColor = _btnEntrust.BackColor = Color.Transparent;
            _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;
            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor =
                _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor =
                _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor =
                _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor =
                _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor =
                _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor =
                _btnTransaction.ForeColor = _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor = CustomColor.CrBtnFore;
            _tbOrders.IsResetOnDataSourceChange = true;
            orderStatus = HsOrderStatus.deliver;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange = false;
            Invalidate();
        }

        /// <summary>
        /// 单击查看撤销
        /// </summary>
        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // The 撤销 view binds column 0 to modifyTimeStr, the only view that reads that field.
            _tbOrders.Columns[0].Text = "撤销时间";
            _tbOrders.Columns[0].Name = "modifyTimeStr";
            _tbOrders.Columns[9].IsVisiable = false;
            _tbOrders.Columns[11].IsVisiable = false;
            _tbOrders.Columns[12].IsVisiable = false;

            // Same restyle with 撤销 selected.
            _btnReject.BorderColor = _btnAll.BorderColor = _btnTransaction.BorderColor = _btnEntrust.BorderColor = _btnCancel.BackColor = CustomColor.CrBtnBack;
            _btnEntrust.ForeColor = _btnTransaction.ForeColor = _btnAll.ForeColor = _btnReject.ForeColor = CustomColor.CrBtnBack;
            _btnReject.BackColor = _btnAll.BackColor = _btnTransaction.BackColor = _btnEntrust.BackColor = Color.Transparent;
            _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;
            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor =
                _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor =
                _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor =
                _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor =
                _btnCancel.ForeColor = _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor =
                _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor =
                _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor = CustomColor.CrBtnFore;
            _tbOrders.IsResetOnDataSourceChange = true;

            orderStatus = HsOrderStatus.cancel;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange = false;          
            Invalidate();
        }

        /// <summary>
        /// 单击查看拒绝
        /// </summary>
        private void _btnReject_Click(object sender, EventArgs e)
        {
            // The 拒绝 view reuses the entrust time column.
            _tbOrders.Columns[0].Text = "委托时间";
            _tbOrders.Columns[0].Name = "entrustTimeStr";
            _tbOrders.Columns[9].IsVisiable = false;
            _tbOrders.Columns[11].IsVisiable = false;
            _tbOrders.Columns[12].IsVisiable = false;

            // Same restyle with 拒绝 selected.
            _btnAll.BorderColor = _btnCancel.BorderColor = _btnTransaction.BorderColor = _btnEntrust.BorderColor = _btnReject.BackColor = CustomColor.CrBtnBack;
            _btnEntrust.ForeColor = _btnTransaction.ForeColor = _btnCancel.ForeColor = _btnAll.ForeColor = CustomColor.CrBtnBack;
            _btnAll.BackColor = _btnCancel.BackColor = _btnTransaction.BackColor = _btnEntrust.BackColor = Color.Transparent;
            _btnReject.FocusedBgColor = _btnReject.MouseEnteredBgColor = CustomColor.CrBtnMouseEntered;
            _btnAll.FocusedBgColor = _btnAll.MouseEnteredBgColor =
                _btnCancel.FocusedBgColor = _btnCancel.MouseEnteredBgColor =
                _btnTransaction.FocusedBgColor = _btnTransaction.MouseEnteredBgColor =
                _btnEntrust.FocusedBgColor = _btnEntrust.MouseEnteredBgColor = CustomColor.CrBtnBack;//设置按钮被点击时的背景色

            _btnAll.FocusedFrColor = _btnAll.MouseEnteredFrColor =
                _btnCancel.FocusedFrColor = _btnCancel.MouseEnteredFrColor =
                _btnTransaction.FocusedFrColor = _btnTransaction.MouseEnteredFrColor =
                _btnEntrust.FocusedFrColor = _btnEntrust.MouseEnteredFrColor =
                _btnReject.ForeColor = _btnReject.FocusedFrColor = _btnReject.MouseEnteredFrColor = CustomColor.CrBtnFore;
            _tbOrders.IsResetOnDataSourceChange = true;
            orderStatus = HsOrderStatus.reject;
            _pagination.CurrentPage = 1;
            _tbOrders.IsResetOnDataSourceChange = false;
            Invalidate();
        }

        /// <summary>
        /// 导出成交详情到excel
        /// </summary>
        private void _btnExportToExcel_Click(object sender, EventArgs e)
        {
            // The whole flow, folder dialog included, sits in the try, so an exception at any step
            // shows the failure box and is logged; Cancel or an empty path exits with no message.
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "请选择保存位置";
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
                {
                    // Exports every deal record the singleton returns for the current market; the
                    // status filter, trader choice and page shown do not apply.
                    var exp = hsOmsTrade.GetHsDeliverAll(MarketType, HsOrderStatus.deliver).ToDataTable();

                    DataTableHelper.SetValueWidthContract(exp);
                    // Any market other than HK or futures gets an empty prefix, so the file name
                    // starts with a hyphen.
                    string prefixMarket = MarketType switch
                    {
                        MarketType.HK => "港股",
                        MarketType.Futures => "期货",
                        _ => ""
                    };

                    // The prefix and 成交记录 sit inside the date format string and are copied
                    // literally, so HK gives 港股-成交记录 followed by today's date as yyyy-MM-dd, plus
                    // .xlsx. A second export on the same day targets the same path.
                    CommonLb.ExcelHelper.TableToExcelNpoi(exp, System.IO.Path.Combine(folderBrowserDialog.SelectedPath, $"{DateTime.Today.ToString($"{prefixMarket}-成交记录yyyy-MM-dd")}.xlsx"));
                    // The success box draws its text at a fixed offset of 65, 30 inside a 200 x
                    // 100 dialog.
                    FrmMsg.ShowDialog(
                    (g, rect) =>
                   {
                       using SolidBrush brush = new SolidBrush(Color.FromArgb(36, 56, 83));
                       g.DrawString("导出成功", CustomFont.MsgTextFontBig, brush, new Rectangle(rect.X + 65, rect.Y + 30, rect.Width, rect.Height));
                   }, new Size(200, 100), "导出结果", "", true);
                }
            }
            catch (Exception ex)
            {
                FrmMsg.ShowDialog(
                    (g, rect) =>
                   {
                       using SolidBrush brush = new SolidBrush(Color.FromArgb(36, 56, 83));
                       g.DrawString("导出失败", CustomFont.MsgTextFontBig, brush, new Rectangle(rect.X + 65, rect.Y + 30, rect.Width, rect.Height));
                   }, new Size(200, 100), "导出结果", "", true);
                // The failure box shows no detail; the exception itself goes only to the log.
                Logger.Singleton.Error("导出成交数据异常！", ex);
            }
        }

        private void _pagination_PageChanged(int page)
        {
            // The page argument is ignored and CurrentPage is read instead.
            GetHsOrderData(_pagination.CurrentPage);
        }

        /// <summary>
        ///   实时委托与成交推送 ——> 更新成交信息表格数据
        /// </summary>
        private void AppEvent_RealentrustRealdeliverData(MarketType marketType, List<HsOrder> realentrustRealdeliverList)
        {
            // A null list is ignored and the previous rows stay. The marketType argument is not
            // checked, so a push for either market replaces the table.
            if (realentrustRealdeliverList != null)
            {
                _realentrustRealdeliverBList = realentrustRealdeliverList;
                _tbOrders.DataSource = _realentrustRealdeliverBList;
                // The last page comes from the singleton's latest result, not from the list just
                // received.
                _pagination.LastPage = hsOmsTrade.mapHsOrder.totalPages;
            }
        }

        /// <summary>
        /// Re-evaluated on every mouse move over the form, so the table follows the combo's
        /// drop-down state only once the pointer moves.
        /// </summary>
        private void FormOrder_MouseMove(object sender, MouseEventArgs e)
        {
            // Table auto-scroll is off for as long as _comboTraders.DroppedDown is set.
            _tbOrders.ScrollY.AutoScroll = !_comboTraders.DroppedDown;
        }

        private void FormOrder_FormClosing(
                    object sender,
                    FormClosingEventArgs e)
        {
            // Undoes the constructor's flag and both static subscriptions; without the removals
            // the static events would keep calling into this closed form.
            hsOmsTrade.isOpenOrder = false;
            AppEvent.RealentrustRealdeliverData -= AppEvent_RealentrustRealdeliverData;
            AppEvent.HsAccountDealerChanged -= AppEvent_HsAccountDealerChanged;
        }
        #endregion 事件

        /// <summary>
        /// 重写背景
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            // High-quality rendering settings apply to everything drawn below.
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (SolidBrush brush = new SolidBrush(CustomColor.CrSummaryBack))
            {
                // Panel background inset 4 px left and 30 px from the top; at the starting 1015 x
                // 346 client size it is 1005 x 276.
                g.FillRectangle(brush, 4, 30, ClientRectangle.Width - 10, ClientRectangle.Height - 70);
            }//界面背景颜色
            _barBtn.Draw(g, new Rectangle(8, 34, 136, 26));//市场切换
            using (SolidBrush brush = new SolidBrush(CustomColor.CrBarBack))
            {
                // Filter strip from y 60 to 116, where the table begins.
                g.FillRectangle(brush, 8, 60, ClientRectangle.Width - 16, 56);
            }//条形框背景颜色
            // Status buttons are 90 px wide on a 98 px pitch, at x = 148, 246, 344, 442 and 540.
            _btnAll.Draw(g, new Rectangle(148, 76, 90, 24));//“全部按钮”位置及大小
            _btnEntrust.Draw(g, new Rectangle(246, 76, 90, 24));//“委托按钮”位置及大小
            _btnTransaction.Draw(g, new Rectangle(344, 76, 90, 24));//“成交按钮”位置及大小
            _btnCancel.Draw(g, new Rectangle(442, 76, 90, 24));//“已撤销按钮”位置及大小
            _btnReject.Draw(g, new Rectangle(540, 76, 90, 24));//“已拒绝按钮”位置及大小
            // The export button is right-aligned 10 px from the edge; its 16 px icon sits at Width
            // - 128, leaving 2 px before the button.
            _btnExportToExcel.Draw(g, new Rectangle(ClientRectangle.Width - 114, 79, 104, 19));
            g.DrawImage(Resources.icon_export_to_excel, new Rectangle(ClientRectangle.Width - 128, 81, 16, 16));
            // The table fills the area below the strip, from y 116 down to Height - 39, 7 px above
            // the pagination row; at 346 px client height it is 191 px tall.
            Rectangle rect = new Rectangle(6, 98 + 18, ClientRectangle.Width - 14, ClientRectangle.Height - 155);
            _tbOrders.DoubleBufferDraw(g, rect);//绘制成交信息
            // The combo is drawn after the table, so anything it paints over the table area lands
            // on top.
            _comboTraders.Draw(g, new Rectangle(12, 76, 120, 24));//交易员组合框
            // Pagination occupies a 15 px row starting 32 px above the bottom edge.
            rect = new Rectangle(6, ClientRectangle.Height - 32, ClientRectangle.Width - 12, 15);
            _pagination.Draw(g, rect);//分页绘制
        }
    }
}
