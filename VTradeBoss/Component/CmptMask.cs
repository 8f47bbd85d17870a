/*
 * Shows a small modal notice: a PGMask control fills the 300×182 borderless form and, through a
 * paint callback, draws a title and three centred text rows above one or two buttons. Each row is
 * three segments, black, blue, black, taken from a MaskModel, so one phrase inside a sentence can
 * be highlighted. The confirm button runs the supplied action and then closes the form, while the
 * other button only closes it. Presses that miss both buttons are handed to the form's own mouse
 * handling.
 */
using GALMEZA.Control.Mask;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;
using VTradeBoss.Properties;

namespace VTradeBoss.Component
{
    /// <summary>
    /// 矩形遮罩层
    /// </summary>
    public class CmptMask : NoBorderForm
    {
        /// <summary>
        /// Inner control that does all the drawing and exposes the button rectangles RectYes and
        /// RectNo read by the mouse handlers.
        /// </summary>
        private readonly PGMask cmptMask = new PGMask();

        /// <summary>
        /// MsgBtn picks which buttons appear and MaskMsg1 and MaskMsg2 are their captions; a null
        /// ConfirmAction leaves confirm to just close the form.
        /// </summary>
        public CmptMask(MaskModel Model,
           Action ConfirmAction,
           MessageBoxButtons MsgBtn = MessageBoxButtons.YesNo,
           String MaskMsg1 = "确定",
           String MaskMsg2 = "取消")
        {
            Size = new Size(300, 182);
            Controls.Add(cmptMask);
            this.Text = "提示:";
            
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            cmptMask.BackColor = Color.FromArgb(241, 241, 241);
            cmptMask.AutoSize = true;
            // Called on each paint with the control's Graphics and bounds; the three brushes are
            // made per paint and disposed when it ends.
            cmptMask.Modal(MsgBtn, new Size(300, 182), (g, rect) =>
            {
                using (var brTitle = new SolidBrush(Model.ColorTitle))
                using (var brNormal = new SolidBrush(Model.ColorFrNormal))
                using (var brSign = new SolidBrush(Model.ColorFrSign))
                {
                    //绘制标题
                    var x = rect.Left;
                    var y = rect.Top;
                    if (Model.ImgMaskTitle != null)
                    {
                        // With an image, image and title are centred as one block whose width is
                        // text width + image width + this 5-pixel gap. Example: a 60-pixel title
                        // and the default 16-pixel image make a block 81 wide, starting 40.5 left
                        // of centre.
                        var interval = 5;
                        var titleWidth = g.MeasureString(Model.Title, FontCommon.MsgTextFontBig).Width +
                                         Model.SizeTitleImg.Width + interval;
                        var titleX = x + rect.Width / 2 - titleWidth / 2;
                        g.DrawImage(Model.ImgMaskTitle, new RectangleF(titleX, y + 23, Model.SizeTitleImg.Width, Model.SizeTitleImg.Height));
                        // The text follows the image and gap; its y of 20 is fixed rather than
                        // offset by rect.Top.
                        g.DrawString(Model.Title, FontCommon.MsgTextFont, brTitle, new PointF(titleX + Model.SizeTitleImg.Width + interval, 20));
                    }
                    else
                    {
                        var titleWidth = g.MeasureString(Model.Title, FontCommon.MsgTextFontBig).Width;
                        var titleX = x + rect.Width / 2 - titleWidth / 2;
                        g.DrawString(Model.Title, FontCommon.MsgTextFont, brTitle, new PointF(titleX, 20));
                    }
                    //第一行
                    var allWidth = g.MeasureString(Model.RowBlack1_1 + Model.RowBlue1_1 + Model.RowBlack1_2, FontCommon.MsgTextFont).Width;
                    // Each row is centred on its combined width, then drawn segment by segment,
                    // moving x right by each segment's measured width. Example: a 300-wide rect
                    // and 120 pixels of text start the row at x 90.
                    var allX = rect.Left + rect.Width / 2 - allWidth / 2;
                    // Rows sit 22 pixels apart, at 52, 74 and 96 below the top.
                    var allY = y + 52;
                    g.DrawString(Model.RowBlack1_1, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack1_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlue1_1, FontCommon.MsgTextFont, brSign, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlue1_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlack1_2, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack1_2, FontCommon.MsgTextFont).Width;
                    //第二行
                    allWidth = g.MeasureString(Model.RowBlack2_1 + Model.RowBlue2_1 + Model.RowBlack2_2, FontCommon.MsgTextFont).Width;
                    allX = rect.Left + rect.Width / 2 - allWidth / 2;
                    allY = y + 74;
                    g.DrawString(Model.RowBlack2_1, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack2_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlue2_1, FontCommon.MsgTextFont, brSign, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlue2_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlack2_2, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack2_2, FontCommon.MsgTextFont).Width;
                    //第三行
                    allWidth = g.MeasureString(Model.RowBlack3_1 + Model.RowBlue3_1 + Model.RowBlack3_2, FontCommon.MsgTextFont).Width;
                    allX = rect.Left + rect.Width / 2 - allWidth / 2;
                    allY = y + 96;
                    g.DrawString(Model.RowBlack3_1, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack3_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlue3_1, FontCommon.MsgTextFont, brSign, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlue3_1, FontCommon.MsgTextFont).Width;
                    g.DrawString(Model.RowBlack3_2, FontCommon.MsgTextFont, brNormal, allX, allY);
                    allX = allX + g.MeasureString(Model.RowBlack3_2, FontCommon.MsgTextFont).Width;
                }
            }, true, () =>
            {
                // Confirm runs the caller's action before closing the form.
                ConfirmAction?.Invoke();
                Close();
            }, () =>
            {
                Close();
            }, null, MaskMsg1, MaskMsg2);
            // Pins the control to the top-left at the full 300×182 form size once Modal has been
            // called.
            cmptMask.Location = new Point(0, 0);
            cmptMask.Size = new Size(300, 182);
            cmptMask.Invalidate();
            cmptMask.MouseClick += CmptMask_MouseClick;
            cmptMask.MouseDown += CmptMask_MouseDown;
        }

        /// <summary>
        /// 避开按钮
        /// </summary>
        private void CmptMask_MouseClick(object sender, MouseEventArgs e)
        {
            // Only presses outside both button rectangles are forwarded, so the buttons keep their
            // own handling; Capture routes further mouse input to the form, and OnClick raises the
            // form's Click event.
            if (!cmptMask.RectYes.Contains(e.Location) &&
                !cmptMask.RectNo.Contains(e.Location))
            {
                Capture = true;
                OnClick(e);
            }
        }

        /// <summary>
        /// 避开按钮
        /// </summary>
        private void CmptMask_MouseDown(object sender, MouseEventArgs e)
        {
            // Same test as the click handler, applied to presses; OnMouseDown raises the form's
            // MouseDown event.
            if (!cmptMask.RectYes.Contains(e.Location) &&
                !cmptMask.RectNo.Contains(e.Location))
            {
                Capture = true;
                OnMouseDown(e);
            }
        }
        
        /// <summary>
        /// Not calling the base method keeps the form's KeyPress event from being raised, so key
        /// presses have no effect here.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
        }
    }

    /// <summary>
    /// 为遮罩层准备的
    /// 数据Model
    /// </summary>
    public class MaskModel
    {
        /// <summary>
        /// Row n is drawn as RowBlackn_1, RowBluen_1, RowBlackn_2 in that order; the blue part uses
        /// ColorFrSign and the black parts ColorFrNormal.
        /// </summary>
        public String RowBlack1_1 { get; set; }
        public String RowBlue1_1 { get; set; }
        public String RowBlack1_2 { get; set; }
        public String RowBlack2_1 { get; set; }
        public String RowBlue2_1 { get; set; }
        public String RowBlack2_2 { get; set; }
        public String RowBlack3_1 { get; set; }
        public String RowBlue3_1 { get; set; }
        public String RowBlack3_2 { get; set; }
        public Color ColorFrNormal { get; set; }
        public Color ColorFrSign { get; set; }
        public Color ColorTitle { get; set; }
        /// <summary>
        /// Any non-null image switches the title to the image-plus-text layout, sized by
        /// SizeTitleImg.
        /// </summary>
        public Image ImgMaskTitle { get; set; }
        public Size SizeTitleImg { get; set; }
        public String Title { get; set; }

        public MaskModel()
        {
            // Rows default to empty strings, which measure zero width and draw nothing, so a
            // caller sets only the segments it needs.
            RowBlack1_1 = "";
            RowBlue1_1 = "";
            RowBlack1_2 = "";
            RowBlack2_1 = "";
            RowBlue2_1 = "";
            RowBlack2_2 = "";
            RowBlack3_1 = "";
            RowBlue3_1 = "";
            RowBlack3_2 = "";
            Title = "警告";
            SizeTitleImg = new Size(16, 14);
            // These black values are replaced by the three default colours set just below.
            ColorFrNormal = ColorFrSign = ColorTitle = Color.Black;
            ImgMaskTitle = Resources.icon_mask_warning;
            //设置为默认色
            ColorFrNormal = Color.FromArgb(0x1f, 40, 56);
            ColorFrSign = Color.FromArgb(34, 162, 250);
            ColorTitle = Color.FromArgb(226, 169, 72);
        }
    }
}
