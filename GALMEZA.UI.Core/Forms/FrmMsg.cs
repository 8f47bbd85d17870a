using System;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;

namespace GALMEZA.UI.Core.Forms
{
    /// <summary>
    /// 模态消息框。内容由调用方在内容区绘制，下方为“确定”“取消”两个按钮，或只有一个按钮。
    /// </summary>
    public class FrmMsg : NoBorderForm
    {
        /// <summary>
        /// 按钮栏高度
        /// </summary>
        private const int ButtonBarHeight = 50;

        private readonly Action<Graphics, Rectangle> _drawContent;
        private readonly string _desc;
        private readonly Rectangle _contentRect;
        private readonly DrwButton _btnYes;
        private readonly DrwButton _btnNo;

        private FrmMsg(Action<Graphics, Rectangle> drawContent, Size contentSize, string title, string desc, bool singleButton, string buttonText)
        {
            _drawContent = drawContent;
            _desc = desc;
            Text = Desc = title;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = ColorCommon.CrFormBack;
            ClientSize = new Size(contentSize.Width, RectCommon.TitleHeight + contentSize.Height + ButtonBarHeight);
            _contentRect = new Rectangle(0, RectCommon.TitleHeight, contentSize.Width, contentSize.Height);

            _btnYes = new DrwButton(this) { Text = singleButton ? buttonText : "确  定", BackColor = FontColorCommon.CrTableTitleSelect };
            _btnYes.Click += (sender, e) => DialogResult = DialogResult.Yes;
            if (!singleButton)
            {
                _btnNo = new DrwButton(this) { Text = "取  消" };
                _btnNo.Click += (sender, e) => DialogResult = DialogResult.No;
            }
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="drawContent">绘制内容，参数为内容区</param>
        /// <param name="contentSize">内容区大小</param>
        /// <param name="title">标题</param>
        /// <param name="desc">内容区下方的说明，为空时不显示</param>
        /// <param name="singleButton">只显示一个按钮</param>
        /// <param name="buttonText">单按钮的文字</param>
        /// <returns>确定（或单按钮）为 Yes，取消为 No，关闭为 Cancel</returns>
        public static DialogResult ShowDialog(Action<Graphics, Rectangle> drawContent, Size contentSize, string title, string desc, bool singleButton = false, string buttonText = "确  定")
        {
            using (var frm = new FrmMsg(drawContent, contentSize, title, desc, singleButton, buttonText))
            {
                return frm.ShowDialog();
            }
        }

        protected override void AddBackground(Graphics g)
        {
            using (var brush = new SolidBrush(Color.FromArgb(241, 244, 250)))
            {
                g.FillRectangle(brush, _contentRect.X, _contentRect.Y, _contentRect.Width, _contentRect.Height + ButtonBarHeight);
            }
            _drawContent?.Invoke(g, _contentRect);
            if (!string.IsNullOrEmpty(_desc))
            {
                using (var brush = new SolidBrush(Color.FromArgb(36, 56, 83)))
                {
                    g.DrawString(_desc, FontCommon.TextFontSmall, brush, new Rectangle(_contentRect.X, _contentRect.Bottom - 16, _contentRect.Width, 16), StringFormats.MiddleCenter);
                }
            }
            // The buttons are 90 × 26, centred in the bar; two buttons sit 20 px apart.
            var y = _contentRect.Bottom + (ButtonBarHeight - 26) / 2;
            if (_btnNo == null)
            {
                _btnYes.Draw(g, new Rectangle((ClientSize.Width - 90) / 2, y, 90, 26));
            }
            else
            {
                _btnYes.Draw(g, new Rectangle(ClientSize.Width / 2 - 100, y, 90, 26));
                _btnNo.Draw(g, new Rectangle(ClientSize.Width / 2 + 10, y, 90, 26));
            }
        }
    }
}
