/*
 * Draws a scrolling list of items on a host control and tracks which item is under the mouse. A
 * FunScrollY instance holds the vertical offset, and its height callback is the item count times
 * ItemHeight. IndexAt and Draw both use that offset to map between item indices and pixels. Draw
 * stores the rectangle that IndexAt tests, so hit testing follows the last layout, and MouseMove
 * repaints only when the hovered index changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 自绘列表，DrwComboBox 的下拉部分。每项高 ItemHeight，超出时由 ScrollY 滚动。
    /// 用 Rectangle.Empty 绘制时列表隐藏，不再响应滚轮。
    /// </summary>
    /// <typeparam name="T">项类型，显示其 ToString</typeparam>
    public class DrwListBox<T> : AModule
    {
        /// <summary>
        /// Static, so one instance is shared by every list of the same T. Text is kept on a single
        /// line and trimmed with an ellipsis.
        /// </summary>
        private static readonly StringFormat _format = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap, Trimming = StringTrimming.EllipsisCharacter };

        public List<T> Items { get; set; }

        public int ItemHeight { get; set; } = 24;

        public Font Font { get; set; }

        public Color ForeColor { get; set; }

        /// <summary>
        /// 鼠标所在项，-1 为无
        /// </summary>
        public int MouseEnterIdx { get; private set; } = -1;

        public FunScrollY ScrollY { get; }

        public DrwListBox(System.Windows.Forms.Control control) : base(control)
        {
            // The content height is 0 while Items is null.
            ScrollY = new FunScrollY(control) { CalcHeight = () => Items == null ? 0 : Items.Count * ItemHeight };
            ScrollY.ShowScrollBar = true;
            control.MouseMove += Control_MouseMove;
        }

        /// <summary>
        /// 点所在项的索引，不在列表上为 -1
        /// </summary>
        public int IndexAt(Point pt)
        {
            if (Items == null || !ClientRectangle.Contains(pt))
            {
                return -1;
            }
            // For example, ClientRectangle.Y 50, ItemHeight 24, a scroll offset of 30 and a mouse
            // y of 100 give (100 - 50 + 30) / 24 = 3, the fourth item.
            var idx = (pt.Y - ClientRectangle.Y + ScrollY.AutoScrollOffset.Y) / ItemHeight;
            // Points below the last item of a short list return -1.
            return idx < Items.Count ? idx : -1;
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // Assigned before the size check, so an empty rectangle also empties the area that
            // IndexAt tests.
            ClientRectangle = ScrollY.ClientRectangle = rect;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            ScrollY.ScrollOffset = ItemHeight;
            // The padding is the distance from each edge of the host's client area to rect.
            ScrollY.ResetScrollY(new Padding(rect.X, rect.Y, Control.ClientRectangle.Width - rect.Right, Control.ClientRectangle.Height - rect.Bottom));
            var state = g.Save();
            // Clipping hides items scrolled partly outside rect. The saved state is restored at
            // the end.
            g.SetClip(rect);
            using (var br = new SolidBrush(BackColor))
            {
                g.FillRectangle(br, rect);
            }
            using (var br = new SolidBrush(ForeColor))
            using (var brEnter = new SolidBrush(FontColorCommon.CrTableTitleSelect))
            {
                for (int i = 0; Items != null && i < Items.Count; i++)
                {
                    // Item i's top is rect.Y + i * ItemHeight, moved up by the scroll offset.
                    // Every item is drawn, and the clip hides those outside.
                    var rctItem = new Rectangle(rect.X, rect.Y + i * ItemHeight - ScrollY.AutoScrollOffset.Y, rect.Width, ItemHeight);
                    if (i == MouseEnterIdx)
                    {
                        g.FillRectangle(brEnter, rctItem);
                    }
                    // The text is indented 6 pixels from the item's left edge.
                    g.DrawString(Convert.ToString(Items[i]), Font, br, new Rectangle(rctItem.X + 6, rctItem.Y, rctItem.Width - 6, rctItem.Height), _format);
                }
            }
            using (var pen = new Pen(FontColorCommon.CrTableTitle1))
            {
                // Subtracting 1 keeps the border's right and bottom lines inside rect.
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
            // The scroll bar is drawn last so it sits on top of the items.
            ScrollY.Draw(g, rect);
            g.Restore(state);
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            var idx = IndexAt(e.Location);
            if (idx != MouseEnterIdx)
            {
                MouseEnterIdx = idx;
                Invalidate();
            }
        }
    }
}
