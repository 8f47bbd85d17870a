/*
 * A window that shows fund figures in a summary bar above a paged table of trading accounts. The
 * constructor builds the two market-type buttons, the table and the pagination, then assigns
 * BarType, which sets which button is focused, loads the HK boss fund for the stock type and
 * rebuilds and fills the bar. Account rows are requested in the background, and the table and page
 * count change only when HsAccountDealerChanged fires. That handler reads hsAccountDealers and
 * mapAccountDealer from the shared HsOmsTrade instance. AddBackground lays out the bar, table and
 * pagination at fixed offsets on each paint and rebinds the table's scroll height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;

using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Forms;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;

using GALMEZA.Common;
using GALMEZA.Control.Bar;
using GALMEZA.Control.Pagination;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    public class FormFunds : DefForm
    {
        int _lastPage;
        BaseBar _baseBar;
        readonly BarBtn _barBtn;
        /// <summary>
        /// The button currently drawn as focused. The BarType setter unfocuses it before replacing
        /// it, so it must be set before the first assignment; it starts as the HK stocks button.
        /// </summary>
        DrwButton _btnCurType;

        List<HsAccountDealer> _accountDealerList;
        readonly DrwTable<HsAccountDealer> _tbTraders;
        /// <summary>
        /// Fund figures shown in the bar. While this is null, SetBar shows 0 for every value.
        /// </summary>
        HsFund _hsFund;
        readonly Pagination _pagination;

        DrwHelpButton _helpBtnOutBanlance;
        /// <summary>
        /// Setting the type moves focus to the matching button, and for HK stocks it reloads the
        /// boss fund from HsOmsTrade. For futures, _hsFund keeps its previous value. The bar is
        /// then recreated from the factory and refilled, so the setter needs _barBtn and
        /// _btnCurType to exist already.
        /// </summary>
        public BarFactory.BarType BarType
        {
            get => _barType;
            set
            {
                _barType = value;
                switch (value)
                {
                    case BarFactory.BarType.FUTURES_HK_FUNDS_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnFutures;
                        _btnCurType.Focused = true;
                        break;
                    case BarFactory.BarType.STOCK_HK_FUNDS_BOSS:
                        _btnCurType.Focused = false;
                        _btnCurType = _barBtn.BtnHkStocks;
                        _btnCurType.Focused = true;
                        _hsFund = HsOmsTrade.GetInstance().GetBossFund(MarketType.HK);
                        break;
                }
                _baseBar = BarFactory.MainBar(BarType);
                SetBar();
            }
        }

        private BarFactory.BarType _barType = BarFactory.BarType.STOCK_HK_FUNDS_BOSS;

        /// <summary>
        /// Starting bounds of the bar. AddBackground resets it to the form width on every paint.
        /// </summary>
        private Rectangle _baseBarRct = new Rectangle(8, 60, 629, 60);
        HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();
        public FormFunds(BarFactory.BarType barType)
        {
            Text = "资金概览";
            Icon = Icon.FromHandle(Properties.Resources.icon_funds.GetHicon());
            Win32.SetWindowLong(Handle, -16, Win32.GetWindowLong(Handle, -16) | 2147483648u);
            ClientSize = new Size(645, 342);
            BackColor = CustomColor.CrFormBack;
            GroupId = '*';

            _barBtn = new BarBtn(this);
            // Each button's Tag holds its bar type, so SwitchType_Click can parse it back from
            // Tag.ToString().
            _barBtn.BtnFutures.Tag = BarFactory.BarType.FUTURES_HK_FUNDS_BOSS;
            _barBtn.BtnFutures.Click += SwitchType_Click;
            _barBtn.BtnHkStocks.Tag = BarFactory.BarType.STOCK_HK_FUNDS_BOSS;
            _barBtn.BtnHkStocks.Click += SwitchType_Click;
            _btnCurType = _barBtn.BtnHkStocks;

            new BarFactory(this);

            _tbTraders = new DrwTable<HsAccountDealer>(this)
            {
                StringFormat = StringFormats.MiddleCenter,
                HeaderBackColor = CustomColor.CrTableHeader,
                HeaderColor = Color.White,
                AllowUserToSelectRows = true,
                ScrollBar = ScrollBars.Vertical,
                CustomItemBackColor = (row, stock) =>
                {
                    // Rows are shaded alternately: rows 0, 2 and 4 use the even colour, and rows 1
                    // and 3 use the odd colour.
                    if (row % 2 == 0) return CustomColor.CrTrBackEven;
                    return CustomColor.CrTrBackOdd;
                },
                RowHeight = 25,
                ForeColor = CustomColor.CrSummaryValue,
                DataSource = _accountDealerList,
                Font = CustomFont.TabbarFont2,
            };
            _tbTraders.SelectedFont = _tbTraders.MouseEnterFont = _tbTraders.HeaderFont = CustomFont.HeaderFont;
            // There are five custom-drawn columns, 150 + 98 + 98 + 130 + 130 = 606 pixels wide.
            // Column 0 is the account column that opens details on click.
            _tbTraders.Columns.Add(new DrwTable<HsAccountDealer>.ColumnHeader("dealerBasicInfo", "交易账号", 150) { IsDrawCustom = true });
            _tbTraders.Columns.Add(new DrwTable<HsAccountDealer>.ColumnHeader("accountStatus", "账号状态", 98) { IsDrawCustom = true });
            _tbTraders.Columns.Add(new DrwTable<HsAccountDealer>.ColumnHeader("tradeStatus", "交易状态", 98) { IsDrawCustom = true });
            _tbTraders.Columns.Add(new DrwTable<HsAccountDealer>.ColumnHeader("marketValue", "市值", 130) { IsDrawCustom = true });
            _tbTraders.Columns.Add(new DrwTable<HsAccountDealer>.ColumnHeader("dealerAssetBalance", "总资金", 130) { IsDrawCustom = true });

            this._tbTraders.CustomDrawCell = (int row, int col, HsAccountDealer traders, RectangleF rect, bool isMouseEnter, Graphics g) =>
            {
                return string.Empty;
            };
            this._tbTraders.CustomCellColor = (int row, int col, HsAccountDealer accountDealer) =>
            {
                Color rColor = Color.Empty;
                // Only column 0 gets a colour: the hover colour when the mouse is over that exact
                // cell, and the button colour otherwise. Other columns get Color.Empty.
                if (col == 0)
                {
                    rColor = (this._tbTraders.MouseEnterIdx == row && this._tbTraders.MouseEnterColIdx == col) ? CustomColor.CrTxtBtnEnter : CustomColor.CrBtnBack;
                }
                return rColor;
            };

            this._tbTraders.CellMouseClick += this._tbTraders_CellMouseClick;

            this._tbTraders.CustomTitle = (colIndex, rect, g) =>
            {
                DrwHelpButton.DrawTableCustomTitle(_tbTraders, colIndex, g, rect);
            };

          
            // With no page map loaded yet, the last page is 1. Otherwise it starts at pageNo + 1,
            // and HsAccountDealer_Changed later replaces it with totalPages.
            _pagination = new Pagination(this)
            {
                LastPage = hsOmsTrade.mapAccountDealer == null ? 1 : hsOmsTrade.mapAccountDealer.pageNo + 1,
            };
            _pagination.PageChanged += new Pagination.OnPageChanged(_pagination_PageChanged);
            _tbTraders.SetScrollBar(true);
            this.MouseLeave += FormFunds_MouseLeave;
            this.MouseEnter += FormFunds_MouseEnter;

            // This goes through the property, not the field, so the focused button, fund and bar
            // are all set up. It runs after the buttons exist because the setter changes their
            // focus.
            BarType = barType;
            //初始化界面数据
            AppEvent.HsAccountDealerChanged += HsAccountDealer_Changed;
            // The handler is detached on closing so the static event stops calling into this form.
            this.FormClosing += FormFunds_FormClosing;
            // Requests page 1 of HK accounts, 20 per page. The rows come back through
            // HsAccountDealerChanged, not as a return value.
            GetListAccDealer(MarketType.HK, 1);
        }

        /// <summary>
        /// Runs the blocking service call on a thread-pool thread so the UI thread is not held. The
        /// caller gets no result, and the data is picked up by the event handler.
        /// </summary>
        async private void GetListAccDealer(GALMEZA.Service.Model.MarketType marketType, int page)
        {
            await Task.Run(() =>
            {
                this.hsOmsTrade.GetListAccDealer(marketType, page, 20);
            });
        }


        private void FormFunds_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppEvent.HsAccountDealerChanged -= HsAccountDealer_Changed;
        }



        /// <summary>
        /// Refreshes from the shared service state whatever market type or status is passed in. The
        /// page count comes from totalPages when a page map exists, and the rows from
        /// hsAccountDealers.
        /// </summary>
        private void HsAccountDealer_Changed(GALMEZA.Service.Model.MarketType marketType, string status)
        {
            if (hsOmsTrade.mapAccountDealer != null)
            {
                this._pagination.LastPage = hsOmsTrade.mapAccountDealer.totalPages;
            }
            this._tbTraders.DataSource = this.hsOmsTrade.hsAccountDealers;
        }
        private void FormFunds_MouseLeave(object sender, EventArgs e)
        {
            // Hides the table's scroll bar while the pointer is outside the form. MouseEnter shows
            // it again.
            _tbTraders.ShowScrollBar = false;
            _tbTraders.showTableScrollBar();
        }
        private void FormFunds_MouseEnter(object sender, EventArgs e)
        {
            _tbTraders.ShowScrollBar = true;
            _tbTraders.showTableScrollBar();
        }
        private void _tbTraders_CellMouseClick(object sender, TableCellMouseClickEventArgs<HsAccountDealer> e)
        {
            // Only the account column opens details, and only in the HK stock type, passing the
            // row's alias and account.
            if (e.ColumnIndex == 0 && _barType == BarFactory.BarType.STOCK_HK_FUNDS_BOSS)
            {
                FormTraderDetails.NewAndShow(e.Element.Alias, e.Element.Account, MarketType.HK);
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press inside either market button's client rectangle is not passed to the base
            // handler. Every other press is.
            if (!_barBtn.BtnFutures.ClientRectangle.Contains(e.Location))
            {
                if (!_barBtn.BtnHkStocks.ClientRectangle.Contains(e.Location))
                {
                    base.OnMouseDown(e);
                }
            }
        }
        private void SwitchType_Click(object sender, EventArgs e)
        {
            DrwButton btn = sender as DrwButton;
            BarFactory.BarType barType = BarType;
            // An unparsable Tag leaves the type unchanged. Clicking the type already shown does
            // nothing, so the fund is not fetched again.
            if (Enum.TryParse(btn.Tag.ToString(), out barType))
            {
                if (BarType != barType)
                {
                    BarType = barType;
                }
            }
        }
        private void SetBar()
        {
            // Boss users see four fund figures, and other roles see only the allocated figure.
            // When fund data is missing, 0 is shown.
            if (VTradeLogin.role == RoleType.boss)
            {
                this._baseBar["总购买力"] = _hsFund?.totalBalance ?? 0.00M;
                this._baseBar["可分配购买力"] = _hsFund?.enableBalance ?? 0.00M;
                this._baseBar["资产净值"] = _hsFund?.assetBalance ?? 0.00M;
                this._baseBar["融资金额"] = _hsFund?.marginBalance ?? 0.00M;
            }
            else
            {
                this._baseBar["已分配购买力"] = this._hsFund?.allocatedBalanceD ?? 0.00M;
            }
        }
        private void _pagination_PageChanged(int page)
        {
            // Only the HK stock type pages through accounts; in the futures type a page change
            // loads nothing. The page comes from CurrentPage, not from the argument.
            if (this.BarType == BarFactory.BarType.STOCK_HK_FUNDS_BOSS)
            {
                this.GetListAccDealer(GALMEZA.Service.Model.MarketType.HK, this._pagination.CurrentPage);
            }
        }
        private void ResetScrollY()
        {
            // Scroll height is RowHeight × (data rows + the sum of SecondTableDic values + one per
            // entry). For example, 20 rows and entries 3 and 1 at height 25 give 25 × (20 + 4 + 2)
            // = 650.
            _tbTraders.ScrollY.CalcHeight = () =>
            {
                int res = 0;
                if (_tbTraders.DataSource != null)
                {
                    int res2 = 0;
                    int num = 0;
                    foreach (int value in _tbTraders.SecondTableDic.Values)
                    {
                        res2 += value;
                        num++;
                    }

                    var row = _tbTraders.DataSource.Count();
                    res = _tbTraders.RowHeight * (row + res2 + num);
                }
                return res;
            };
        }
        protected override void AddBackground(Graphics g)
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.SmoothingMode = SmoothingMode.HighQuality;

            using (var b = new SolidBrush(CustomColor.CrSummaryBack))
            {
                // Summary strip from y 30 to y 124, behind the buttons and the bar.
                g.FillRectangle(b, 4, 30, Width - 8, 94);
            }
            _barBtn.Draw(g, new Rectangle(8, 35, 136, 26));
            // The bar spans the form width less 8 pixels on each side.
            _baseBarRct = new Rectangle(8, 60, Width - 16, 60);
            using (var b = new SolidBrush(CustomColor.CrBarBack))
            {
                g.FillRectangle(b, _baseBarRct);
            }
            _baseBar.Draw(g, _baseBarRct);

            // The table starts at y 134 and ends 34 pixels above the bottom, leaving room for the
            // pagination strip drawn at Height − 32.
            Rectangle traderListRct = new Rectangle(4, 134, base.ClientRectangle.Width - 8, base.ClientRectangle.Height - 168);
            _tbTraders.DoubleBufferDraw(g, traderListRct);
            // The scroll height is rebound after every table draw.
            ResetScrollY();

            Rectangle paginationRct = new Rectangle(6, ClientRectangle.Height - 32, ClientRectangle.Width - 12, 15);
            _pagination.Draw(g, paginationRct);
        }
    }
}
