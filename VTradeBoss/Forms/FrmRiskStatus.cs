/*
 * Shows a small always-on-top, borderless risk-control notice with no minimize or maximize box. A
 * caller passes the form type and a risk status to SetHsRiskType, which chooses the title, the
 * body text and the risk-parameter label, then asks for a repaint. AddBackground then draws the
 * title and branches on the stored form type to lay out the text at fixed pixel positions. Warning
 * and danger notices use two hand-split lines with a coloured status word, and the close-order
 * notice wraps its long body by measured width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMEZA.Common;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Forms;
using GALMEZA.Service.TradeModel.Hs.Risk;
using GALMEZA.UI.Core.Controls;

namespace VTradeBoss.Forms
{
    /// <summary>
    /// 风控状态form
    /// </summary>
    public class FrmRiskStatus : NoBorderForm
    {

        #region 全局变量
        private DrwButton drwButton;
        /// <summary>
        /// Chooses which drawing branch AddBackground takes; it is set only by SetHsRiskType.
        /// </summary>
        private HsRiskFrmType riskType;
        private string bodyPre = "目前您的风控状态为";
        private string riskStatusStr;
        /// <summary>
        /// Starts empty and keeps its previous value when the status type matches none of the three
        /// known cases.
        /// </summary>
        private string riskParamTypeStr = string.Empty;
        private string body;
        private string frmTitle;
        private string bodyLate;
        private IContainer components;
        #endregion
        /// <summary>
        /// 风控状态form
        /// </summary>
        public FrmRiskStatus()
        {
            TopMost = true;
            // InitializeComponent sets an 800x450 client size, so the size set afterwards in this
            // constructor is the one that stays.
            InitializeComponent();
            DescFont = new Font("微软雅黑", 16F, FontStyle.Bold, GraphicsUnit.Pixel);
            BackColor = ColorTranslator.FromHtml("#FFE0E5EC");
            ClientSize = new Size(436, 150);
            MinimumSize = new Size(100, 100);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            // Reading Handle here forces the window handle to be created. The value read at index
            // -16 is ORed with 0x80000000 and written back.
            Win32.SetWindowLong(this.Handle, -16, Win32.GetWindowLong(this.Handle, -16) | 0x80000000);
            base.DescBackColor = Color.Empty;
            
        }

        /// <summary>
        /// 设置form数据
        /// </summary>
        /// <param name="hsRiskType"></param>
        /// <param name="riskStatus"></param>
        public void SetHsRiskType(HsRiskFrmType hsRiskType,RiskStatus riskStatus)
        {
            // riskStatus must not be null, because its hsRiskType field is read straight away.
            riskType = hsRiskType;
            switch (riskStatus.hsRiskType)
            {
                case HsRiskType.DaiLoss:
                    riskParamTypeStr = "今日亏损";
                    break;
                case HsRiskType.WeekLoss:
                    riskParamTypeStr = "本周亏损";
                    break;
                case HsRiskType.TopFallBack:
                    riskParamTypeStr = "顶部回落";
                    break;
            }
            switch (hsRiskType)
            {
                case HsRiskFrmType.RiskWarnOpen:
                    frmTitle = "风控状态提醒";
                    // Only this case and the close-order case set body. The other cases set
                    // riskStatusStr and bodyLate instead.
                    body = "回调成功，您的交易权限已开放，请注意仓位风险。";
                    break;
                case HsRiskFrmType.RiskWarn:
                    frmTitle = "风控状态提醒";
                    riskStatusStr = "警告";
                    bodyLate = "(" + riskParamTypeStr + ")已打到预警线，请注意仓位。";
                    break;
                case HsRiskFrmType.RiskColse:
                    frmTitle = "风控状态提醒";
                    riskStatusStr = "危险";
                    bodyLate = "(" + riskParamTypeStr + ")已打到预警线，请注意仓位，继续扩大亏损可能存在强平风险";
                    break;
                case HsRiskFrmType.RiskColseOrder:
                    frmTitle = "平仓提醒";
                    body = "由于您触发了(今日亏损)的平仓风控，请前往交易信息中查看订单信息。注意：平仓风控只会触发一次，如未平仓成功请及 时处理仓位。";
                    break;

            }
            // Invalidate requests a repaint of the form so that the newly chosen texts are drawn.
            Invalidate();
        }

        /// <summary>
        /// 关闭form事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Dispose();
            Close();
            GC.Collect();
        }

        /// <summary>
        /// 不显示描述图标
        /// </summary>
        protected override bool IsNeedDescICon
        {
            get
            {
                return false;
            }
        }
        #region bin1


        /// <summary>
        /// 绘制form
        /// </summary>
        /// <param name="g"></param>
        protected override void AddBackground(Graphics g)
        {
            // Fills a white panel from y=41 inside the 436x150 client area. This leaves the title
            // band and a one-pixel edge in the form's back colour.
            using (var sold = new SolidBrush(ColorTranslator.FromHtml("#FFFFFFFF")))
            {
                g.FillRectangle(sold, new Rectangle(1, 41, 434, 108));
            }
            var font = FontCommon.TextFontBig;
            SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml("#222222"));
            g.DrawString(frmTitle, FontCommon.TextFontBigBold, brush, 10, 10);
            int top = 68;
            int leftMargin = 26;
            int left = leftMargin;
            int addTop = 14;
            int topGetLine = 2;
            switch (riskType)
            {
                case HsRiskFrmType.RiskWarnOpen:
                    g.DrawString(body, font, brush, left, top);
                    break;
                case HsRiskFrmType.RiskWarn:
                    // This overwrites the status word set in SetHsRiskType, so the drawn word
                    // comes from here.
                    riskStatusStr = "警示";
                    g.DrawString(bodyPre, font, brush, left, top);
                    // The status word is placed 130 px after bodyPre, and the parameter text 30 px
                    // after that. This assumes those pixel widths for the fixed strings.
                    left += 130;
                    addTop += topGetLine;
                    g.DrawString(riskStatusStr, font, BrushCommon.WarnContentBrush, left, top);
                    left += 30;
                    addTop += topGetLine;
                    g.DrawString("(" + riskParamTypeStr + ")已达到预警线，请注意仓", font, brush, left, top);
                    left = leftMargin;
                    // addTop has grown from 14 to 18 after two increments, so the second line is
                    // drawn at y=86 and x=26.
                    top += addTop;
                    g.DrawString("位，继续扩大亏损可能存在强平风险。", font, brush, left, top);
                    break;

                case HsRiskFrmType.RiskColse:
                    riskStatusStr = "危险";
                    g.DrawString(bodyPre, font, brush, left, top);
                    left += 130;
                    addTop += topGetLine;
                    g.DrawString(riskStatusStr, font, BrushCommon.LabelErrorBrush, left, top);
                    left += 30;
                    addTop += topGetLine;
                    g.DrawString("(" + riskParamTypeStr + ")已达到平仓线，请注意仓", font, brush, left, top);
                    left = leftMargin;
                    top += addTop;
                    g.DrawString("位。", font, brush, left, top);
                    break;
                case HsRiskFrmType.RiskColseOrder:
                    //字符长度可能超出范围，按宽度自动换行
                    float realWidth = g.MeasureString(body, font).Width;
                    int formWidth = 400;
                    // Example: a measured width of 1000 px gives ceil(1000/400) = 3 rows.
                    int rowIndex = int.Parse(Math.Ceiling((realWidth / formWidth)).ToString());//行数
                    // The float division keeps the ratio fractional. For a 70-character body at
                    // 1000 px, floor(70 × 0.4) = 28 characters per row.
                    int rowCharIndex = System.Convert.ToInt32(Math.Floor(body.Length * (formWidth / realWidth)));//每行字符数
                    int charCountTemp = rowCharIndex;
                    for (int i = 0; i < rowIndex; i++)
                    {
                        if (i == rowIndex - 1)
                        {
                            // The last row takes the remainder. In the example that is 70 − 2×28 =
                            // 14 characters.
                            rowCharIndex = body.Length - i * rowCharIndex;
                        }
                        // Row starts use the saved count, because rowCharIndex is changed for the
                        // last row. Rows are drawn 14 px apart.
                        var showBody = body.Substring(i * charCountTemp, rowCharIndex);
                        g.DrawString(showBody, font, brush, left, top);
                        top += addTop;
                    }
                    break;

            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the component container built in InitializeComponent before the base form
            // disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            this.Text = "FrmRiskStatus";
        }
    }
}
