/*
 * Adds a horizontal scrollbar under a control's padded client area. Draw reads the content width
 * from CalcWidth, rebuilds ClientRectangle, clamps the offset and paints the thumb, so it must run
 * before the mouse handlers can hit-test ScrollRect. Wheel, click and drag change
 * AutoScrollOffset.X, a non-negative pixel offset, while ScrolledWidth holds its negative for
 * shifting content.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core
{
    public class FunScrollX : AModule
    {

        /// <summary>
        /// 计算大小
        /// </summary>
        public Func<float> CalcWidth { get; set; }

        /// <summary>
        /// 滚动条高度
        /// </summary>
        public int ScrollHeight { get; set; }

        /// <summary>
        /// 滚轮
        /// </summary>
        public bool AutoScroll { get; set; }

        /// <summary>
        /// 自定义滚动条
        /// </summary>
        public bool CustomScroll { get; set; }
        public Padding Padding { get; set; }

        /// <summary>
        /// 滚动大小
        /// </summary>
        public int ScrollOffset { get; set; }

        /// <summary>
        /// 当然已经滚动
        /// </summary>
        public float ScrolledWidth { get; set; }

        /// <summary>
        /// 滚动项目
        /// </summary>
        public Point AutoScrollOffset { get; set; }


        public float Width
        {
            get
            {
                return ClientRectangle.Width;
            }
        }

        /// <summary>
        /// 总宽度
        /// </summary>
        public float TotalWidth { get; private set; }

        public RectangleF ScrollRect { get; private set; }

        public FunScrollX(System.Windows.Forms.Control control) : base(control)
        {
            // Defaults are a 14-pixel bar thickness and 100 pixels per wheel notch or page click.
            ScrollHeight = 14;
            ScrollOffset = 100;
            Control.MouseWheel += Control_MouseWheel;
            Control.MouseDown += Control_MouseDown;
            Control.MouseMove += Control_MouseMove;
        }

        /// <summary>
        /// Distance from the grab point to the thumb's left edge; zero means no drag is in
        /// progress.
        /// </summary>
        float cxScrollDrag;



        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (CustomScroll)
            {
                return;
            }
            // WinForms captures the mouse while a button pressed on the control is held, so
            // Capture marks a possible drag; once capture drops, the grab offset is cleared.
            if (Control.Capture)
            {
                if (cxScrollDrag > 0)
                {
                    if (e.X > Padding.Left && e.X < ClientRectangle.Right - ScrollHeight)
                    {
                        // Example: Padding.Left 0, grab offset 5, e.X 105, Width 300 and a 50-wide
                        // thumb give x = 100, inside the allowed 0 to 250.
                        var x = Math.Min(Math.Max(0, e.X - Padding.Left - cxScrollDrag), (Width - ScrollRect.Width));
                        Scroll(x);
                    }
                }
            }
            else
            {
                cxScrollDrag = 0;
            }

        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (CustomScroll)
            {
                return;
            }
            cxScrollDrag = 0;
            var region = new RectangleF(Padding.Left, ClientRectangle.Bottom, ClientRectangle.Width, ScrollHeight);


            // Testing the thumb first means a press on it starts a drag instead of a page step.
            if (ScrollRect.Contains(e.Location))
            {
                cxScrollDrag = e.X - ScrollRect.Left;
                return;
            }
            if (region.Contains(e.Location))
            {
                Scroll(e.X < ScrollRect.Left);
            }
        }



        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            if (TotalWidth > Width)
            {
                if (AutoScroll)
                {
                    if (ClientRectangle.Contains(e.Location))
                    {
                        Scroll(e.Delta > 0);
                    }
                }
            }
        }

        /// <summary>
        /// 滚动
        /// </summary>
        /// <param name="bUp"></param>
        public void Scroll(bool bUp)
        {
            var pt = AutoScrollOffset;
            var cx = bUp ? -ScrollOffset : ScrollOffset;
            pt.X += cx;
            pt.X = Math.Max(pt.X, 0);
            // Example: ScrollOffset 100, TotalWidth 550 and Width 300. An offset of 200 plus 100
            // is clamped down to Ceiling(250), which is 250. Content narrower than Width keeps 0.
            pt.X = Math.Max(0, (int)Math.Min(Math.Ceiling((TotalWidth - Width)), pt.X));
            AutoScrollOffset = pt;
            ScrolledWidth = -AutoScrollOffset.X;
            Control.Capture = false;
            var rect = ClientRectangle;
            // Extending the invalidated rect by ScrollHeight repaints the thumb strip below the
            // client area.
            rect.Height += ScrollHeight;
            Invalidate(rect);
        }

        public void Scroll(float pos)
        {
            // Maps the thumb's left edge, from 0 to Width minus thumb width, onto the content
            // offset range 0 to TotalWidth minus Width. With Width 300, thumb 50 and TotalWidth
            // 550, pos 125 gives 125 / 250 * 250 = 125.
            var ptX = pos / (this.Width - ScrollRect.Width) * (this.TotalWidth - Width);
            AutoScrollOffset = new Point((int)Math.Ceiling(ptX), 0);
            ScrolledWidth = -AutoScrollOffset.X;
            var rect = ClientRectangle;
            rect.Height += ScrollHeight;
            Invalidate(rect);
        }

        public void ResetScrollX(Padding padding)
        {
            Padding = padding;
            // Clamps ScrolledWidth to the range Width - TotalWidth through 0, but the next Draw
            // recomputes it from AutoScrollOffset.
            ScrolledWidth = Math.Max(Width - TotalWidth, ScrolledWidth);
            ScrolledWidth = Math.Min(0, ScrolledWidth);
        }


        public override void Draw(Graphics g, Rectangle rect)
        {
            if (CalcWidth == null)
            {
                return;
            }
            TotalWidth = CalcWidth();

            ClientRectangle = new Rectangle(Padding.Left, Padding.Top,
               Control.ClientRectangle.Width - Padding.Horizontal,
               Control.ClientRectangle.Height - Padding.Vertical);
            var pt = AutoScrollOffset;
            ScrolledWidth = -pt.X;
            if (TotalWidth > Width)
            {
                ScrolledWidth = Math.Max(Width - TotalWidth, ScrolledWidth);
                ScrolledWidth = Math.Min(0, ScrolledWidth);

                DrawScrollBar(g);
            }
            else
            {
                // Content that fits resets the offset so it starts at the left edge again.
                pt = new Point();
                AutoScrollOffset = pt;
                ScrolledWidth = 0;
            }

        }

        void DrawScrollBar(Graphics g)
        {
            //滚动条长度
            var abilityWidth = Width - ScrollHeight;//滚动轨道宽度
            // The track is Width minus ScrollHeight, and the thumb is track squared over
            // TotalWidth, kept between 10 and Width. Width 300, ScrollHeight 14 and TotalWidth 572
            // give track 286 and thumb 143.
            var scale = abilityWidth / TotalWidth;
            var totalSrcollHeight = Math.Min(Math.Max(10, abilityWidth * scale), Width);
            //滚动条位置
            var dis = Math.Abs(ScrolledWidth) / (TotalWidth - Width) * (abilityWidth - totalSrcollHeight);
            // The offset is the scrolled fraction of the free track: ScrolledWidth -136 of 272
            // scrollable gives 0.5 * (286 - 143) = 71.5. The thumb sits 1 pixel below the client
            // area.
            ScrollRect = new RectangleF(ClientRectangle.Left + dis, ClientRectangle.Bottom + 1, totalSrcollHeight, ScrollHeight);
            using (var br = new SolidBrush(Color.FromArgb(180, 100, 100, 100)))
            {
                g.FillRectangle(br, ScrollRect);
            }
        }
    }
}
