/*
 * Shows a small single-instance clock with Beijing time (UTC+8) in a dark upper band and the date
 * in a lighter lower band. ShowEx either creates and shows the window at a given point or
 * activates the open one. OnClosing clears the static Instance, so the next ShowEx builds a new
 * window. Setting NowTime or NowDate repaints just that band, and AddBackground draws both strings
 * from their current values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    public class FormTimer : NoBorderForm
    {
        /// <summary>
        /// The open clock, or null when none is open; ShowEx and OnClosing set it.
        /// </summary>
        public static FormTimer Instance;

        private readonly Rectangle _timeRect;
        private string _time;      
        public string NowTime
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                // Repaints just the time band, so changing the time leaves the date band
                // untouched.
                Invalidate(_timeRect);
            }
        }

        private readonly Rectangle _dateRect;
        private string _date;
        public string NowDate
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                Invalidate(_dateRect);
            }
        }

        private FormTimer(Point point)
        {
            ClientSize = new Size(180, 104);
            Desc = "小时钟";
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = point;
            Win32.SetFormRoundRectRgn(this, 5);
            BackColor = Color.FromArgb(55, 62, 72);

            // The time band is 50px high, starting 26px down. The date band takes the rest, from y
            // 76 to 104 at the fixed 180x104 size.
            _timeRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y + 26, ClientRectangle.Width, 50);
            _dateRect = new Rectangle(ClientRectangle.X, _timeRect.Bottom, ClientRectangle.Width, ClientRectangle.Bottom - _timeRect.Bottom);

            // UTC plus 8 hours gives Beijing time whatever the machine's local zone is.
            NowTime = DateTime.Now.ToUniversalTime().AddHours(8).ToString("HH:mm:ss");
            NowDate = String.Format("北京（CN）{0:yyyy年MM月dd日}", DateTime.Now.ToUniversalTime().AddHours(8));

        }

        /// <summary>
        /// The point is used only when a new window is created; an already open clock is just
        /// brought to the front where it is.
        /// </summary>
        public static FormTimer ShowEx(Point point)
        {
            if (null == Instance)
            {
                Instance = new FormTimer(point);
                Instance.Show();
            }
            else
            {
                Instance.Activate();
            }
            return Instance;
        }

       

        /// <summary>
        /// 窗体不开启Aero效果
        /// </summary>
        protected override bool IsSupportAreo
        {
            get { return false; }
        }

        /// <summary>
        /// 窗体关闭处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Instance = null;
            base.OnClosing(e);
        }

        protected override void AddBackground(Graphics g)
        {
            //上半部分黑色
            using (SolidBrush brush=new SolidBrush(Color.FromArgb(30,30,33)))
            {
                g.FillRectangle(brush, _timeRect);
            }
            //时间显示方法
            using (SolidBrush brush = new SolidBrush(Color.White))
            {
                g.DrawString(NowTime, new Font("微软雅黑", 25, FontStyle.Bold, GraphicsUnit.Point, 134), brush, _timeRect, StringFormats.MiddleCenter);
            }
            //下半部分灰色
            using (SolidBrush brush = new SolidBrush(CustomColor.CrFormBack))
            {
                g.FillRectangle(brush, _dateRect);
            }
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(145,145,145)))
            {
                g.DrawString(NowDate, new Font("微软雅黑", 8.5f, FontStyle.Regular, GraphicsUnit.Point, 134), brush, _dateRect, StringFormats.MiddleCenter);
            }
        }
    }
}
