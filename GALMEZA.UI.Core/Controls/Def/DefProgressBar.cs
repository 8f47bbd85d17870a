/*
 * Replaces the stock progress bar drawing with custom painting. OnPaint fills a path from
 * DrawUtil.DrawRoundRect covering the control in BackgroundColor, then fills a second path in a
 * fixed colour whose width follows Value divided by Maximum. The fill is skipped while Value is
 * below 3. The styles set in the constructor are what make OnPaint run.
 */
using GALMEZA.Service;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls.Def
{
    public class DefProgressBar :ProgressBar
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return Color.Transparent; }
        }
        public override Size MinimumSize
        {
            get { return new Size(500, 5); }
        }
        public Color BackgroundColor { get; set; } = SystemColors.Control;
        public DefProgressBar()
        {
            // UserPaint makes the control raise OnPaint rather than letting the native progress
            // bar draw itself.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            GraphicsPath path = null;
            SolidBrush brush = null;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            path = DrawUtil.DrawRoundRect(1, 1, rect.Width - 1, rect.Height - 1, 3);
            e.Graphics.FillPath(new SolidBrush(BackgroundColor), path);
            rect.Height -= 1;
            // The fill width is the control width scaled by Value over Maximum, less 4; for
            // example, width 500, Value 50 and Maximum 100 give 246.
            rect.Width = (int) ((double) rect.Width*((double) Value/(double) Maximum)) - 4;
            brush = new SolidBrush(Color.FromArgb(255, 23, 84));
            if (this.Value >= 3) {
                path = DrawUtil.DrawRoundRect(1, 1, rect.Width, rect.Height, 3);
                e.Graphics.FillPath(brush, path);
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
