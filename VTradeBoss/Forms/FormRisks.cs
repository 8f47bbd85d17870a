/*
 * Shows one row per trading account with its risk figures, and lets each row open a sub-table of
 * that account's risk limit records. Data arrives through the two events of IHsRiskServerIo, which
 * pass their lists as the sender. The account list becomes the table's DataSource and gets per-row
 * icon buttons; the limit records are grouped by dealerWalletId. Expansion state is the table's
 * SecondTableDic, which maps a row index to the number of sub-rows shown, with 0 meaning
 * collapsed. ExcuteExpand applies the expand-all flag to it, skipping wallets in
 * singleExpandClicks, and CalcContentHeight turns it into scroll height.
 */
using GALMEZA.Service.Risk.HsRiskServer;
using GALMEZA.Service.TradeModel.Hs.Risk;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.ExtendEventArgs;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Properties;
using VTradeBoss.Theme;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// Owner-drawn form: the buttons and table are built with this form as owner and painted by
    /// their Draw calls in AddBackground, not added as child controls.
    /// </summary>
    public class FormRisks : DefForm
    {
        private DrwButton _btnExpandAll;
        /// <summary>
        /// Expand-all state, flipped by BtnExpandAll_Click and read by ExcuteExpand to decide
        /// whether rows are opened or closed.
        /// </summary>
        private Boolean _isExpand = false;

        private DrwTable<HsRiskInfo> riskInfoTable { get; set; }

        /// <summary>
        /// Limit records grouped by dealerWalletId; an entry is added only the first time a wallet
        /// id is seen, and ExcuteExpand uses each list's Count as that wallet's sub-row count.
        /// </summary>
        private readonly Dictionary<int, List<HsRiskParam>> dicRiskSets;

        /// <summary>
        /// Hover icon buttons keyed by row index, drawn after the last sub-table header label;
        /// hovering one shows the single-position-limit hint.
        /// </summary>
        private readonly Dictionary<int, DrwButton> dicSecondTableButtons;

        /// <summary>
        /// Expand/collapse icon buttons keyed by row index, drawn in column 0; clicking one toggles
        /// that row's sub-table.
        /// </summary>
        private readonly Dictionary<int, DrwButton> dicSecondTableExpandButtons;

        //单个展开的表格
        private List<int> singleExpandClicks = new List<int>();

        /// <summary>
        /// Icon for a collapsed row; imgRisk_up below is used while the row's sub-row count is
        /// above 0.
        /// </summary>
        private readonly Image imgRisk_down = Resources.expand;
        private readonly Image imgRisk_up = Resources.risk_up;
        private readonly Image imgIcon_Asn = Resources.icon_Asn;
        /// <summary>
        /// Sub-table header labels; the empty first entry sits over the limit-type column, which is
        /// centered across the icon and account columns.
        /// </summary>
        private string[] _header;

        private readonly IHsRiskServerIo hsRiskServerIo;

        /// <summary>
        /// Replaced by each riskInfoEvert; row indices in the table, in SecondTableDic and in both
        /// button dictionaries all refer to positions in this list.
        /// </summary>
        private List<HsRiskInfo> riskInfos = new List<HsRiskInfo>();
        /// <summary>
        /// Latest full list of limit records; sub-table rows and the toggle counts are filtered
        /// from it by dealerWalletId.
        /// </summary>
        private List<HsRiskParam> riskSets = new List<HsRiskParam>();

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The dictionaries and the table are built before the server events are subscribed and
        /// before data is requested, because both event handlers write into them.
        /// </summary>
        public FormRisks(IHsRiskServerIo hsRiskServerIo)
        {
            this.hsRiskServerIo = hsRiskServerIo;
            Text = "风控管理";
            // The chained assignment gives MinimumSize and ClientSize the same 747 x 325 size.
            MinimumSize = ClientSize = new Size(747, 325);

            BackColor = Color.FromArgb(27, 27, 27);

            GroupId = '*';

            TitleTxtRct = new Rectangle(0, 8, 16, 15);
            Icon = Icon.FromHandle(Resources.icon_risk_f.GetHicon());
            TitleTxtIcon = Resources.icon_risk_f;

            FormClosing += FormClosingHandler;
            _btnExpandAll = new DrwButton(this)
            {
                Text = "全部展开",
                BackColor = CustomColor.CrBtnBack,
                IsFillet = false,
                ForeColor = CustomColor.CrBtnFore,
                Font = CustomFont.BtnFontBold,
                FocusedBgColor = CustomColor.CrBtnBack,
                MouseEnteredFont = CustomFont.BtnFontBold,
                FocusedFont = CustomFont.BtnFontBold,
            };

            _btnExpandAll.Click += BtnExpandAll_Click;
            dicRiskSets = new Dictionary<int, List<HsRiskParam>>();
            dicSecondTableButtons = new Dictionary<int, DrwButton>();
            dicSecondTableExpandButtons = new Dictionary<int, DrwButton>();

            InitRiskInfoTable();

            MouseLeave += new System.EventHandler(FormRisks_MouseLeave);
            MouseEnter += new System.EventHandler(FormRisks_MouseEnter);

            _header = new string[]
            {
                "",
                "今日亏损",
                "本周亏损",
                "顶部回落",
                "单一持仓限制"
            };
            // Both events carry their payload in the sender argument, which the handlers cast to a
            // list.
            hsRiskServerIo.riskInfoEvert +=
                            new EventHandler(HsRiskServerIo_RiskInfoEvert);
            hsRiskServerIo.riskSetEvert +=
                            new EventHandler(HsRiskServerIo_RriskSetEvert);

            // Info icon drawn beside the top-drawdown column header; hovering it shows the
            // drawdown hint painted in AddBackground.
            topDownModeButton = new DrwButton(this)
            {
                Icon = imgIcon_Asn,
                BackColor = Color.Transparent,
                FocusedBgColor = Color.Transparent,
                MouseEnteredBgColor = Color.Transparent
            };
            topDownModeButton.MouseMove +=
                new EventHandler<MouseEventArgs>(TopDownModeButton_MouseMove);
            topDownModeButton.MouseLeave +=
                new EventHandler<MouseEventArgs>(TopDownModeButton_MouseLeave);
            // Both requests go out at once; their results arrive later through riskInfoEvert and
            // riskSetEvert.
            GetRiskInfo();
            GetRiskSet();
            ExcuteExpand();
            MergeRiskSet();
        }

        private void TopDownModeButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the drawdown hint; the repaint is needed because the hint is only drawn inside
            // AddBackground.
            isShowTopDownExp = false;
            riskInfoTable.Invalidate();
        }

        private void TopDownModeButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Hint box is 180 x 26, placed 103 px left of and 13 px below the mouse; a mouse at
            // (500, 80) gives a box at (397, 93).
            topDownModelExpRct = new Rectangle(e.Location.X - 100 - 3, e.Location.Y + 13, 180, 26);
            isShowTopDownExp = true;
            riskInfoTable.Invalidate();
        }

        /// <summary>
        /// Stores the new records and groups them per wallet: records with wallet ids 7, 7, 9 give
        /// 7 → 2 records and 9 → 1 record, unless those keys already exist. ExcuteExpand then
        /// applies the new counts if expand-all is on.
        /// </summary>
        private void HsRiskServerIo_RriskSetEvert(object sender, EventArgs e)
        {
            riskSets = sender as List<HsRiskParam>;
            foreach (var walletId in
                      riskSets.Select(a => a.dealerWalletId).Distinct())
            {
                List<HsRiskParam> temp = riskSets.Where(a => a.dealerWalletId.Equals(walletId)).ToList();
                // Existing keys are kept, so a later delivery for a known wallet does not change
                // its list or its expand-all count.
                if (!dicRiskSets.ContainsKey(walletId))
                {
                    dicRiskSets.Add(walletId, temp);
                }
            }
            ExcuteExpand();
            riskInfoTable.Invalidate();
        }

        /// <summary>
        /// Replaces the account list, creates icon buttons for row indices not seen before, rebinds
        /// the table and re-applies the expand-all state. Buttons are keyed by position, so after a
        /// reorder a button serves whichever account now sits at that index.
        /// </summary>
        private void HsRiskServerIo_RiskInfoEvert(object sender, EventArgs e)
        {
            riskInfos = sender as List<HsRiskInfo>;
            if (riskInfos != null)
            {
                for (int i = 0; i < riskInfos.Count; i++)
                {
                    // Buttons are only ever added; if a later list is shorter, the extra entries
                    // stay in the dictionaries.
                    if (!dicSecondTableButtons.ContainsKey(i))
                    {
                        var sb = new DrwButton(this)
                        {
                            Icon = imgIcon_Asn,
                            FocusedBgColor = Color.Transparent,
                            MouseEnteredBgColor = Color.Transparent,
                            BackColor = Color.Transparent
                        };
                        // The id is the row index; the hover and click handlers read it to find
                        // the row.
                        sb.id = i;
                        sb.MouseMove +=
                            new EventHandler<MouseEventArgs>(SecondTableImageButton_MouseMove);
                        sb.MouseLeave +=
                            new EventHandler<MouseEventArgs>(SecondTableImageButton_MouseLeave);
                        dicSecondTableButtons.Add(i, sb);
                    }
                    if (!dicSecondTableExpandButtons.ContainsKey(i))
                    {
                        var sb = new DrwButton(this)
                        {
                            Icon = imgIcon_Asn,
                            FocusedBgColor = Color.Transparent,
                            MouseEnteredBgColor = Color.Transparent,
                            BackColor = Color.Transparent
                        };
                        sb.id = i;
                        sb.Click += ImageExpandButton_Click;
                        dicSecondTableExpandButtons.Add(i, sb);
                    }
                }
            }
            // Rebinding happens before ExcuteExpand so that row lookups by walletId use the new
            // positions.
            riskInfoTable.DataSource = riskInfos;
            ExcuteExpand();
            MergeRiskSet();
            riskInfoTable.Invalidate();
        }

        /// <summary>
        /// Toggles one row between 0 and the number of records currently held in riskSets for its
        /// wallet. For example, a wallet with 3 records goes from 0 to 3 and back to 0 on the next
        /// click. The wallet is added to singleExpandClicks so that ExcuteExpand leaves this row
        /// alone until expand-all is clicked again.
        /// </summary>
        private void ImageExpandButton_Click(object sender, EventArgs e)
        {
            DrwButton b = sender as DrwButton;
            int id = b.id;
            int walletId = riskInfos[b.id].walletId;
            // A fresh request for this wallet's limits; the count below uses the riskSets already
            // held, not the reply.
            hsRiskServerIo.GetRiskSetById(walletId);
            if (id >= 0)
            {
                int num = riskInfoTable.SecondTableDic[id];
                List<HsRiskParam> temp = riskSets.Where(a => a.dealerWalletId.Equals(walletId)).ToList();
                //若点击单独展开即加入singleExpandClicks
                singleExpandClicks.Add(walletId);
                if (num == 0)
                {
                    riskInfoTable.SecondTableDic[id] = temp.Count;
                }
                else
                {
                    riskInfoTable.SecondTableDic[id] = 0;
                }
            }
            riskInfoTable.Invalidate();
            // Re-registers the height callback so the scroll range includes the added or removed
            // sub-rows.
            ResetScrollY();
        }
        private void SecondTableImageButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DrwButton dButton = sender as DrwButton;
            // Only the button that last set the hint may clear it, so leaving one button doesn't
            // hide a hint raised by another.
            if (dButton.id == showSinglePositionExpId)
            {
                isShowSinglePositionExp = false;
            }
        }
        private void SecondTableImageButton_MouseMove(object sender, MouseEventArgs e)
        {
            DrwButton dButton = sender as DrwButton;
            showSinglePositionExpId = dButton.id;
            isShowSinglePositionExp = true;
            // Hint box is 190 x 26, 200 px left of and 5 px below the mouse. No repaint is
            // requested here, so it appears on the next paint of the form.
            singlePosLimExpRct = new Rectangle(e.Location.X - 30 - 170, e.Location.Y + 5, 190, 26);
        }

        private void FormRisks_MouseLeave(object sender, EventArgs e)
        {
            // The table's scroll bar is shown only while the mouse is over the form.
            riskInfoTable.ShowScrollBar = false;
            riskInfoTable.showTableScrollBar();
        }

        private void FormRisks_MouseEnter(object sender, EventArgs e)
        {
            riskInfoTable.ShowScrollBar = true;
            riskInfoTable.showTableScrollBar();
        }

        /// <summary>
        /// Column 0 holds the expand icon and columns 1 to 5 the account figures; every column is
        /// custom drawn. SecondTableDic starts empty and gets its entries from ExcuteExpand and the
        /// click handler.
        /// </summary>
        private void InitRiskInfoTable()
        {
            riskInfoTable = new DrwTable<HsRiskInfo>(this)
            {
                SecondTableDic = new ConcurrentDictionary<int, int>(),
                ShowWholeFirst = true,

                RowHeight = 23,
                HeaderColor = CustomColor.CrSummaryValue,
                HeaderFont = CustomFont.HeaderFont,
                CellPadding = new Padding(2, 2, 2, 2), //单元格边距

                HeaderBackColor = ColorTranslator.FromHtml("#0F1B36"), //顶部标题的背景色
                ItemBackColor = ColorTranslator.FromHtml("#0F1B36"), //内容单元格背景色
                IsDrawHGrid = true,//画横线
                IsDrawVGrid = true,//画竖线
                ForeColor = CustomColor.CrTableValue,
                Font = CustomFont.TextFont,
                CustomItemBackColor = new Func<int, HsRiskInfo, Color>
                ((row, stock) => //设置自定义背景色;
                  (row % 2 != 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
            };

            riskInfoTable.NeedScrollBar = true;
            riskInfoTable.ScrollY.ScrollWidth = 10;

            riskInfoTable.SetScrollBar(true);

            riskInfoTable.Columns.Add(new DrwTable<HsRiskInfo>.ColumnHeader("", "", 15, 15) { IsDrawCustom = true });

            riskInfoTable.Columns.Add(new DrwTable<HsRiskInfo>.
                            ColumnHeader("accountName", "交易账号", 80, 80) { IsDrawCustom = true });
            riskInfoTable.Columns.Add(new DrwTable<HsRiskInfo>.
                           ColumnHeader("dayAmountLoss", "今日亏损", 53, 53) { IsDrawCustom = true });
            riskInfoTable.Columns.Add(new DrwTable<HsRiskInfo>.
                           ColumnHeader("weekAmountLoss", "本周亏损", 53, 53) { IsDrawCustom = true });
            var colHsRiskInfo = new DrwTable<HsRiskInfo>.
                           ColumnHeader("maxProfitAmount", "顶部回落", 53, 53) { IsDrawCustom = true };
            riskInfoTable.Columns.Add(colHsRiskInfo);
            riskInfoTable.Columns.Add(new DrwTable<HsRiskInfo>.
                            ColumnHeader("riskStatusType", "风控状态", 68, 68) { IsDrawCustom = true });
            riskInfoTable.Columns[0].IsDrawCustom = true;

            riskInfoTable.CustomCellColor += RiskInfoTable_CustomCellColor;
            // Only column 0 is drawn here: the row's button shows the up icon when its sub-row
            // count is above 0 and the down icon otherwise, in a 13 x 9 box offset 5 px right and
            // 8 px down. Rows with no button or no SecondTableDic entry get no icon.
            riskInfoTable.CustomDrawCell = (row, col, conditionMag, rctDrw, b, g) =>
            {
                switch (col)
                {
                    case 0:
                        var imgRect = Rectangle.Round(new RectangleF(rctDrw.X + 5, rctDrw.Y + 8.0f, 13, 9));
                        DrwButton dButton;
                        dicSecondTableExpandButtons.TryGetValue(row, out dButton);
                        if (dButton != null && riskInfoTable.SecondTableDic.ContainsKey(row))
                        {
                            if (riskInfoTable.SecondTableDic[row] > 0)
                            {
                                dButton.Icon = imgRisk_up;
                            }
                            else
                            {
                                dButton.Icon = imgRisk_down;
                            }
                            dButton.Draw(g, imgRect);
                        }
                        break;
                }
                return "";
            };
            riskInfoTable.SecondTableExpand += RiskInfoTable_SecondTableExpand;
            riskInfoTable.CellMouseClick += RiskInfoTable_CellMouseClick;
        }

        /// <summary>
        /// Colors only column 5, the risk-status column, by matching three status strings; other
        /// columns and other status values return Color.Empty.
        /// </summary>
        Color RiskInfoTable_CustomCellColor(int row, int col, HsRiskInfo hsRiskInfo)
        {
            var color = Color.Empty;
            if (col == 5)
            {
                switch (hsRiskInfo.riskStatusType)
                {
                    case "危险":
                        color = ColorCommon.CrRise2;
                        break;

                    case "警示":
                        color = ColorCommon.CrWarn;
                        break;

                    case "安全":
                        color = ColorCommon.CrFall2;
                        break;
                }
            }

            return color;
        }

        private void RiskInfoTable_CellMouseClick(object sender, TableCellMouseClickEventArgs<HsRiskInfo> e)
        {
            try
            {
                if (e.ColumnIndex == 0)
                {
                    var rctColumn = e.CellRectangle;
                    int left = (int)(rctColumn.Left + (rctColumn.Width - rctColumn.Height) / 2);
                    int top = (int)(rctColumn.Top);
                    int columnImageSideLength = (int)(rctColumn.Height);
                    var imageColumnRenct = new Rectangle(left, top, columnImageSideLength, columnImageSideLength);
                    var b = imageColumnRenct.Contains(e.Location);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the sub-table under an account row. An sIdx of -1 means the header line; any other
        /// value is a limit row, read from this account's limits in riskSets at that index.
        /// </summary>
        private void RiskInfoTable_SecondTableExpand(int rIdx, int sIdx, RectangleF rct, List<float> offset, Graphics g)
        { //二级菜单添加

            // Sub-rows are indented: rRct starts 10 px right of rct and is 20 px narrower, and
            // text is shifted by padLeft, which is 24 for the header and 34 for limit rows. offset
            // holds column widths indexed like the table's columns.
            try
            {
                if (riskInfos == null || riskInfos.Count == 0)
                {
                    return;
                }
                int padding = 2 * 5;
                var rRct = new RectangleF(rct.X + 10, rct.Y, rct.Width - padding * 2, rct.Height);
                int padLeft = 10 + 14;
                // The header line draws a bordered box with rounded bottom corners, fills its
                // background, then centers each label in its column.
                if (sIdx == -1)
                {
                    using (var path = DrawUtil.DrawRoundRect
                               (rct.X + padding / 2 - 1, rct.Y - 1, rct.Width - padding + 1, rct.Height, 2,
                                DrawUtil.RoundPos.BottomLeft | DrawUtil.RoundPos.BottomRight))
                    {
                        if (path != null)
                        {
                            using (var pen = new Pen(Color.FromArgb(59, 57, 57)))
                            {
                                g.DrawPath(pen, path);
                            }
                        }
                    }
                    //绘制二级表理头
                    var i = 0;
                    using (var bh = new SolidBrush(CustomColor.CrSubListHeader))
                    {
                        g.FillRectangle(bh, rct.X + padding / 2, rct.Y, rct.Width - padding - 1, rct.Height);
                    }
                    using (var brush = new SolidBrush(CustomColor.CrSummaryValue))
                    {
                        foreach (var t in _header)
                        {
                            var font = CustomFont.TextFont;
                            var txtWidth = g.MeasureString(t, font).Width;
                            var txtHeight = g.MeasureString(t, font).Height;
                            var y = rRct.Top + rRct.Height / 2 - txtHeight / 2;
                            float x;
                            // The first label is centered across the icon and account columns
                            // together: with offset[0] = 15 and offset[1] = 80 its center is 47.5
                            // px past padLeft + rRct.Left. The other labels are centered in column
                            // i + 1.
                            if (i == 0)
                            {
                                x = padLeft + rRct.Left + (offset[i] + offset[i + 1]) / 2 - txtWidth / 2;
                                g.DrawString(t, font, brush, new PointF(x, y));
                                rRct.Offset(offset[i + 1], 0);
                            }
                            else
                            {
                                x = padLeft + rRct.Left + offset[i + 1] / 2 - txtWidth / 2;
                                g.DrawString(t, font, brush, new PointF(x, y));
                                // After the last label, the row's hover button is drawn just right
                                // of the text, as a square with the text height as its side, 5 px
                                // below the top.
                                if (i == _header.Length - 1)
                                {
                                    var imgWidth = (int)txtHeight;
                                    int left = (int)(x + txtWidth);
                                    int top = (int)rRct.Top + 5;
                                    Rectangle recImg = new Rectangle(left, top, imgWidth, imgWidth);
                                    DrwButton dButton;
                                    if (dicSecondTableButtons.TryGetValue(rIdx, out dButton))
                                    {
                                        dButton.Draw(g, recImg);
                                    }
                                }
                                rRct.Offset(offset[i + 1], 0);
                            }
                            i++;
                            // Zero-width columns are skipped so the next label lands on a visible
                            // column.
                            while (i < offset.Count && offset[i] == 0)
                            {
                                i++;
                            }
                        }

                        return;
                    }
                }
                padLeft += 10;
                // Limit rows alternate background by sub-row index: even indexes use CrTrBackOdd,
                // odd ones CrTrBackEven.
                using (var bh = new SolidBrush(sIdx % 2 == 0 ? CustomColor.CrTrBackOdd : CustomColor.CrTrBackEven))
                {
                    g.FillRectangle(bh, rct.X + padding / 2, rct.Y, rct.Width - padding, rct.Height);
                }

                // sIdx counts this account's own limits, as ImageExpandButton_Click counts them.
                var limits = riskSets.Where(a => a.dealerWalletId.Equals(riskInfos[rIdx].walletId)).ToList();
                using (var bu = new SolidBrush(Color.White))
                {
                    var font = CustomFont.TextFont;
                    // Text height is measured once from a single sample character and used to
                    // center every value vertically.
                    var txtHeight = g.MeasureString("华", font).Height;//表头文字高度
                    var y = rRct.Top + rRct.Height / 2 - txtHeight / 2;//表头文字上间距
                    // Each value is centered in its column with LocationX, drawn, and then rRct
                    // moves by that column's width. Columns 1 to 5 carry type, day loss, week
                    // loss, top drawdown and single-position limit.
                    float x = LocationX(limits[sIdx].riskTypeDesc.ToString(), padLeft, rRct, offset[1], font, g, true);//表头子文字左间距
                    g.DrawString(limits[sIdx].riskTypeDesc.ToString(), CustomFont.TextFont, bu, new PointF(x, y));
                    rRct.Offset(offset[1], 0);
                    x = LocationX(limits[sIdx].dayAmountLoss.ToString(), padLeft, rRct, offset[2], font, g, true);
                    g.DrawString(limits[sIdx].dayAmountLoss.ToString(), CustomFont.TextFont, bu, new PointF(x, y));
                    rRct.Offset(offset[2], 0);
                    x = LocationX(limits[sIdx].weekAmountLoss, padLeft, rRct, offset[3], font, g, true);
                    g.DrawString(limits[sIdx].weekAmountLoss, CustomFont.TextFont, bu, new PointF(x, y));
                    rRct.Offset(offset[3], 0);
                    x = LocationX(limits[sIdx].maxProfitAmount.ToString(), padLeft, rRct, offset[4], font, g, true);
                    g.DrawString((limits[sIdx].maxProfitAmount.ToString()), CustomFont.TextFont, bu, new PointF(x, y));
                    rRct.Offset(offset[4], 0);
                    x = LocationX(limits[sIdx].singlePositionLimit.ToString(), padLeft, rRct, offset[5], font, g, true);
                    g.DrawString(limits[sIdx].singlePositionLimit.ToString(), CustomFont.TextFont, bu, new PointF(x, y));
                }
                using (Pen pen = new Pen(Color.FromArgb(59, 57, 57), 1))
                {
                    // Left and right borders are drawn on every limit row so the rows join into
                    // one framed block under the header.
                    g.DrawLine(pen, new PointF(rct.X + padding / 2 - 1, rRct.Y - 1), new PointF(rct.X + padding / 2 - 1, rRct.Y + rRct.Height));
                    g.DrawLine(pen, new PointF(rct.Right - padding / 2, rRct.Y - 1), new PointF(rct.Right - padding / 2, rRct.Y + rRct.Height));
                    // The bottom border goes only under the last sub-row: with a count of 3 it is
                    // drawn under sIdx 2.
                    if (riskInfoTable.SecondTableDic.Keys.Contains(rIdx) && (riskInfoTable.SecondTableDic[rIdx] - 1) == sIdx)
                    {
                        g.DrawLine(pen, new PointF((rct.X + padding / 2), rRct.Y + rRct.Height), new PointF(rct.Right - padding / 2, rRct.Y + rRct.Height));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 计算表头和表格的标题左间距
        /// </summary>
        float LocationX(string txt, int padLeft, RectangleF rect, float colWidth, Font f, Graphics g, bool firstCol)
        {
            var txtWidth = g.MeasureString(txt, f).Width;
            // Centers the text in the column, then moves it 10 px left. For example, padLeft 34,
            // rect.Left 100, a column width of 53 and a text width of 20 give 34 + 100 + 26.5 − 10
            // − 10 = 140.5.
            return padLeft + rect.Left + colWidth / 2 - txtWidth / 2 - 10;
        }

        /// <summary>
        /// 展开--全表
        /// </summary>
        private void BtnExpandAll_Click(object sender, EventArgs e)
        {
            var btn = sender as DrwButton;
            // Clearing the single toggles makes every row follow the new flag in ExcuteExpand.
            _isExpand = !_isExpand;
            singleExpandClicks.Clear();
            ExcuteExpand();

            if (_isExpand)
            {
                // Expanding asks for a fresh account list, whose arrival runs ExcuteExpand again
                // against the new rows; collapsing asks for the limit records instead.
                GetRiskInfo();
                btn.Text = "全部收起";
            }
            else
            {
                MergeRiskSet();
                btn.Text = "全部展开";
                GetRiskSet();
            }
            //切换 全部展开/收起 恢复此大表的页面
            riskInfoTable.Invalidate();
            ResetScrollY();
        }

        /// <summary>
        /// 全展开 从上往下 依次展开
        /// </summary>
        private void ExcuteExpand()
        {
            // When expanded, each wallet in dicRiskSets is matched to its row by walletId and
            // given its record count. Wallets with no row and rows with no grouped records are
            // left as they are. For example, dicRiskSets {7: 2 records} with rows for wallets 9
            // and 7 sets SecondTableDic[1] = 2.
            if (_isExpand)
            {
                foreach (var item in dicRiskSets)
                {
                    int idx = riskInfos.FindIndex(a => a.walletId == item.Key);
                    if (idx >= 0 && !singleExpandClicks.Contains(item.Key))
                    {
                        riskInfoTable.SecondTableDic[idx] = item.Value.Count;
                    }
                }
            }
            else
            {
                // When collapsed, every row is set to 0 except rows whose wallet was toggled on
                // its own.
                if (riskInfos == null)
                {
                    return;
                }
                for (int i = 0; i < riskInfos.Count; i++)
                {
                    if (!singleExpandClicks.Contains(riskInfos[i].walletId))
                    {
                        riskInfoTable.SecondTableDic[i] = 0;
                    }
                }
            }
        }

        private void MergeRiskSet()
        {
        }

        private void GetRiskSet()
        {
            try
            {
                // Exceptions thrown by the request are discarded, so the form stays as it is.
                hsRiskServerIo.GetRiskSet();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取风控信息
        /// </summary>
        private void GetRiskInfo()
        {
            try
            {
                hsRiskServerIo.GetRiskInfo();
            }
            catch (Exception)
            {
            }
        }

        private void ResetScrollY()
        {
            // Hands the scroll bar a callback instead of a number, so the height is recomputed
            // from the current expansion state.
            riskInfoTable.ScrollY.CalcHeight = CalcContentHeight;
        }

        private void FormClosingHandler(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Paint order matters: the expand-all button first, then the table 34 px below it, then
        /// the info icon, and last the hints, so they sit on top of the table. The table spans
        /// Width − 24 by client height − 87.
        /// </summary>
        protected override void AddBackground(Graphics g)
        {
            int y = (ClientRectangle.Top + 34);
            int left = (ClientRectangle.Left + 3);
            _btnExpandAll.Draw(g, new Rectangle(12, y, 90, 24));

            riskInfoTable.Draw(g, new Rectangle(12, y + 34, this.Width - 24, this.ClientRectangle.Height - 87));
            int length = 17;
            // The info icon is fixed relative to the client width: a 747 px client puts its left
            // edge at 373 + 183 = 556, 38 px below the button's top.
            left = (this.ClientRectangle.Width / 2) + 183;
            y = y + 38;
            this.topDownModelRct = new Rectangle(left, y, length, length);
            topDownModeButton.Draw(g, this.topDownModelRct);
            if (isShowTopDownExp)
            {
                g.FillRectangle(BrushCommon.ExplanBackBrush, topDownModelExpRct);
                g.DrawString("今日盈亏高点到当前盈亏的差值", FontCommon.ChartTextFont,
                             BrushCommon.ExplanFontBrush,
                             new Point(topDownModelExpRct.Left + 2, topDownModelExpRct.Top + 5));
            }
            if (isShowSinglePositionExp)
            {
                g.FillRectangle(BrushCommon.ExplanBackBrush, singlePosLimExpRct);
                g.DrawString("单个标的持仓占总资金的占比限制", FontCommon.ChartTextFont,
                             BrushCommon.ExplanFontBrush,
                             new Point(singlePosLimExpRct.Left + 2, singlePosLimExpRct.Top + 5));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the container's components only on an explicit dispose, then lets the base
            // form release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new
                            System.ComponentModel.ComponentResourceManager(typeof(FormRisks));
            base.SuspendLayout();
            base.AutoScaleDimensions = new
                            System.Drawing.SizeF(6F, 12F);
            base.AutoScaleMode = System.Windows.
                            Forms.AutoScaleMode.Font;
            base.ClientSize = new
                      System.Drawing.Size(784, 434);
            base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.Name = "FormRisks";
            this.Text = "FormRisks";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Height is RowHeight × (account rows + all sub-rows + one header line per expanded row).
        /// For example, 4 accounts with two rows open at 3 and 2 give 23 × (4 + 5 + 2) = 253. The
        /// height is 0 with no DataSource.
        /// </summary>
        private float CalcContentHeight()
        {
            int height = 0;
            if (riskInfoTable.DataSource != null)
            {
                int rowCountplus = 0;
                int num = 0;
                foreach (var rows in riskInfoTable.SecondTableDic.Values)
                {
                    rowCountplus = rowCountplus + rows;
                    if (rows > 0)
                    {
                        ++num;
                    }
                }
                height = riskInfoTable.RowHeight * (riskInfoTable.DataSource.Count()
                                + rowCountplus + num);
            }
            return (height);
        }

        /// <summary>
        /// Recomputed on every paint in AddBackground before the info icon is drawn.
        /// </summary>
        private Rectangle topDownModelRct;
        /// <summary>
        /// Set on each mouse move over the info icon and read only when isShowTopDownExp is true.
        /// </summary>
        private Rectangle topDownModelExpRct;
        private bool isShowTopDownExp = false;
        private DrwButton topDownModeButton;

        private Rectangle singlePosLimRct;
        /// <summary>
        /// Hint box for the single-position hover buttons, set by SecondTableImageButton_MouseMove.
        /// </summary>
        private Rectangle singlePosLimExpRct;
        private bool isShowSinglePositionExp = false;
        /// <summary>
        /// Row id of the hover button that last showed the hint; checked on MouseLeave so only that
        /// button can hide it.
        /// </summary>
        private int showSinglePositionExpId;
    }
}
