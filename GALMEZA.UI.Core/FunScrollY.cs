/*
 * Vertical counterpart of the horizontal scroller, with extra page-size and clamping rules. The
 * content height from CalcHeight is cached in cyClient by Draw and by both Scroll methods.
 * LargeChange, the visible page, is the client height rounded down to a multiple of ScrollOffset,
 * and the ScrolledHeight setter keeps the shift between LargeChange minus cyClient and 0.
 * NeedScrollBar switches the thumb to a styled track with a background and a resource image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALMEZA.UI.Core
{
    public class FunScrollY : AModule
    {

        /// <summary>
        /// 计算大小
        /// </summary>
        public Func<float> CalcHeight { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public int ScrollWidth { get; set; }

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

        private float _ScrolledHeight;
        /// <summary>
        /// 当然已经滚动
        /// </summary>
        public float ScrolledHeight
        {
            get { return _ScrolledHeight; }
            set
            {
                // The early return skips clamping when the value is unchanged.
                if (_ScrolledHeight == value)
                {
                    return;
                }
                // Example: LargeChange 300 and cyClient 1000 allow -700 to 0, so -800 becomes -700
                // and 20 becomes 0. Whenever LargeChange is at least cyClient, every value ends as
                // 0.
                value = Math.Max(LargeChange - cyClient, value);
                value = Math.Min(0, value);
                _ScrolledHeight = value;
            }
        }

        /// <summary>
        /// 滚动项目
        /// </summary>
        public Point AutoScrollOffset { get; set; }

        /// <summary>
        /// 单页大小
        /// </summary>
        public float LargeChange
        {
            get
            {
                if (ScrollOffset <= 0)
                {
                    return -1;
                }
                // Integer division rounds down: height 95 with ScrollOffset 30 gives 3 * 30 = 90.
                // Returning -1 for a non-positive step avoids dividing by zero.
                return ClientRectangle.Height / ScrollOffset * ScrollOffset;
            }
        }

        /// <summary>
        /// 总高度
        /// </summary>
        public float TotalHeight
        {
            // Reflects the last CalcHeight result read by Draw or Scroll, not a fresh call.
            get { return cyClient; }
        }

        public RectangleF ScrollRect { get; private set; }

        /// <summary>
        /// 是否需要绘制滚动条
        /// </summary>
        public bool ShowScrollBar;

        //绘制滚动条
        public RectangleF ScrollBackgroundRect { get; private set; }

        //需要绘制滚动条
        public bool NeedScrollBar = false;

        public FunScrollY(System.Windows.Forms.Control control) : base(control)
        {
            Init();
        }

        void Init()
        {
            // Defaults are a 6-pixel bar, 30-pixel steps and wheel scrolling turned on.
            ScrollWidth = 6;
            ScrollOffset = 30;
            AutoScroll = true;
            Control.MouseWheel += Control_MouseWheel;
            Control.MouseDown += Control_MouseDown;
            Control.MouseMove += Control_MouseMove;
        }

        float cyScrollDrag;

        /// <summary>
        /// Client width, reduced by ScrollWidth while the bar shows; MouseDown measures the bar's
        /// click zone from it.
        /// </summary>
        float cxClient;
        float cyClient;

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (CustomScroll)
            {
                return;
            }
            var ctrl = sender as System.Windows.Forms.Control;
            if (Control.Capture)
            {
                if (cyScrollDrag > 0)
                {
                    // The bounds check uses the sender's own rect minus bottom padding rather than
                    // ClientRectangle.
                    if (e.Y > Padding.Top && e.Y < ctrl.ClientRectangle.Bottom - Padding.Bottom)
                    {
                        // The thumb top is held between 0 and LargeChange minus thumb height: grab
                        // 10, e.Y 60, Padding.Top 0 and a page of 300 with a 100 thumb give 50.
                        var y = Math.Min(Math.Max(0, e.Y - Padding.Top - cyScrollDrag), (LargeChange - ScrollRect.Height));
                        Scroll(y);
                    }
                }
            }
            else
            {
                cyScrollDrag = 0;
            }

        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (CustomScroll)
            {
                return;
            }
            cyScrollDrag = 0;
            if (ScrollRect.Contains(e.Location))
            {
                cyScrollDrag = e.Y - ScrollRect.Top;
                return;
            }

            if (ClientRectangle.Contains(e.Location))
            {
                // With Padding.Left 0, width 200 and ScrollWidth 6, cxClient is 194 while the bar
                // shows, so presses at x 188 and beyond page up or down depending on which side of
                // the thumb they hit.
                if (e.X >= Padding.Left + cxClient - ScrollWidth)
                {
                    Scroll(e.Y < ScrollRect.Top);
                }
            }
        }

        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cyClient > LargeChange)
            {
                if (!CustomScroll && AutoScroll)
                {
                    if (ClientRectangle.Contains(e.Location))
                    {
                        Scroll(e.Delta > 0);
                    }
                }
            }
        }

        void DrawScrollBar(Graphics g)
        {
            var bottom = LargeChange;

            //滚动条长度
            var abilityHeight = bottom; //滚动轨道高度
            var scale = abilityHeight / cyClient;
            // Thumb length is page times page over content, kept between 10 and the page: page 300
            // and content 900 give 100, and a scroll of -300 out of 600 places it 0.5 * 200 = 100
            // down.
            var totalSrcollHeight = Math.Min(Math.Max(10, abilityHeight * scale), abilityHeight);

            //滚动条位置
            var dis = Math.Abs(ScrolledHeight) / (cyClient - bottom) * (bottom - totalSrcollHeight);
            int disBottom = 8;

            if (NeedScrollBar) //用来处理商品筛选有滚动条的情况,有滚动条的情况下条栏的高度特性调整p轨道高度和滚动条位置。
            {
                //绘制滚动条背景
                totalSrcollHeight = 70;
                //滚动条位置
                dis = Math.Abs(ScrolledHeight) / (cyClient - bottom) * (bottom - totalSrcollHeight);
                ScrollBackgroundRect = new RectangleF(Control.ClientRectangle.Right - Padding.Right - ScrollWidth, Padding.Top, ScrollWidth, ClientRectangle.Height);
                using (var br = new SolidBrush(Color.FromArgb(75, 85, 104)))
                {
                    g.FillRectangle(br, ScrollBackgroundRect);
                }

                //绘制图片
                var imgRect = new RectangleF(Control.ClientRectangle.Right - Padding.Right - ScrollWidth - 1, Padding.Top + 3, ScrollWidth + 1, 4);
                g.DrawImage(Resources.CoreRes.icon_arrow, imgRect);

                //计算块的比例，在原有的块比例上8（上下各去掉４的高度）
                scale = (bottom - disBottom) / bottom;
                // With page 300 the scale is 292 / 300, so a 70 thumb becomes about 68.1 and the
                // whole thumb shifts 8 pixels down, below the image drawn at the top.
                dis *= scale;
                totalSrcollHeight *= scale;
                ScrollRect = new RectangleF(Control.ClientRectangle.Right - Padding.Right - ScrollWidth, Padding.Top + dis + disBottom, ScrollWidth, totalSrcollHeight);
                using (var br = new SolidBrush(Color.FromArgb(180, 180, 199)))
                {
                    g.FillRectangle(br, ScrollRect);
                }
            }
            else
            {
                ScrollRect = new RectangleF(Control.ClientRectangle.Right - Padding.Right - ScrollWidth, Padding.Top + dis, ScrollWidth, totalSrcollHeight);
                using (var br = new SolidBrush(Color.FromArgb(80, 100, 100, 100)))
                {
                    g.FillRectangle(br, ScrollRect);
                }

            }
        }





        /// <summary>
        /// 滚动
        /// </summary>
        /// <param name="bUp"></param>
        public void Scroll(bool bUp)
        {
            if (CalcHeight == null)
            {
                return;
            }
            cyClient = CalcHeight();
            // cyClient is refreshed before this check, so even a disabled step updates
            // TotalHeight.
            if (ScrollOffset <= 0)
            {
                return;
            }
            var pt = AutoScrollOffset;
            var cy = bUp ? -ScrollOffset : ScrollOffset;
            pt.Y += cy;
            // Min comes before Max: content shorter than a page yields a negative limit, which
            // then becomes 0.
            pt.Y = (int)Math.Min(pt.Y, cyClient - LargeChange);
            pt.Y = Math.Max(pt.Y, 0);
            AutoScrollOffset = pt;
            // Passing through the ScrolledHeight setter applies its clamp, and the offset is
            // rebuilt from the clamped value.
            ScrolledHeight = -AutoScrollOffset.Y;
            AutoScrollOffset = new Point(0, -(int)ScrolledHeight);
            Invalidate();
        }

        public void Scroll(float pos)
        {
            if (CalcHeight == null)
            {
                return;
            }
            cyClient = CalcHeight();

            var ptY = pos / (LargeChange - ScrollRect.Height) * (cyClient - LargeChange);
            // 0/0 occurs when the thumb fills the page and the content equals the page; NaN is
            // mapped to offset 0.
            if (float.IsNaN(ptY))
            {
                ptY = 0;
            }
            ScrolledHeight = -ptY;
            ptY = -ScrolledHeight;
            AutoScrollOffset = new Point(0, (int)ptY);
            Invalidate();
        }

        public void ResetScrollY(Padding padding)
        {
            // Takes effect at the next Draw, which rebuilds ClientRectangle from it.
            Padding = padding;
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // ShowScrollBar defaults to false, and then Draw neither measures content nor sets
            // ClientRectangle, which leaves LargeChange at 0.
            if (ShowScrollBar)
            {
                if (CalcHeight == null)
                {
                    return;
                }
                cyClient = CalcHeight();
                ClientRectangle = new Rectangle(Padding.Left, Padding.Top,
                    Control.ClientRectangle.Width - Padding.Horizontal,
                    Control.ClientRectangle.Height - Padding.Vertical);
                cxClient = ClientRectangle.Width;
                var pt = AutoScrollOffset;
                ScrolledHeight = -pt.Y;
                if (cyClient > LargeChange)
                {
                    // Content width excludes the bar while it shows.
                    cxClient -= ScrollWidth;
                    DrawScrollBar(g);
                }
                else
                {
                    // When the content fits, the offset and shift reset to the top.
                    ScrolledHeight = 0;
                    pt = new Point();
                    AutoScrollOffset = pt;
                }
            }
        }



    }
}
