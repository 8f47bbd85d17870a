using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Forms
{
    /// <summary>
    /// 标准窗体：标题栏显示窗体图标与 Text，带最小化、最大化、关闭按钮，只能按住标题栏拖动。
    /// </summary>
    public class DefForm : NoBorderForm
    {
        /// <summary>
        /// 窗体联动分组
        /// </summary>
        public char GroupId { get; set; }

        /// <summary>
        /// 标题栏区域
        /// </summary>
        public Rectangle TitleRect
        {
            get { return new Rectangle(0, 0, ClientSize.Width, RectCommon.TitleHeight); }
        }

        /// <summary>
        /// 标题文字后图标的位置，X 从标题文字末尾算起
        /// </summary>
        public Rectangle TitleTxtRct { get; set; }

        /// <summary>
        /// 标题文字后的图标，为空时不绘制
        /// </summary>
        public Image TitleTxtIcon { get; set; }

        protected override Rectangle MoveRect
        {
            get { return TitleRect; }
        }

        public DefForm()
        {
            MaximizeBox = true;
        }

        /// <summary>
        /// 标题栏显示窗体 Text
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            Desc = Text;
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (TitleTxtIcon != null)
            {
                // The caption starts at x 26 when the form icon is drawn, otherwise at 8.
                var x = (IsNeedDescICon && ShowIcon && Icon != null ? 26 : 8) + (int)e.Graphics.MeasureString(Desc, DescFont).Width;
                e.Graphics.DrawImage(TitleTxtIcon, new Rectangle(x + TitleTxtRct.X, TitleTxtRct.Y, TitleTxtRct.Width, TitleTxtRct.Height));
            }
        }
    }
}
