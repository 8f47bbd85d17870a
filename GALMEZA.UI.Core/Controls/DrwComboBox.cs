/*
 * Draws a combo box on a host control and uses a DrwListBox on the same host for the drop-down.
 * The host's clicks toggle the list when they land on the box. While the list is open, a click on
 * an item selects it and closes the list. Draw places the list below the box only while
 * DroppedDown is true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 自绘下拉框。点击框体打开或收起下拉列表，列表画在框体下方，盖住其下的内容，
    /// 所以要在其它内容之后绘制。选中另一项时引发 SelectedIndexChanged。
    /// </summary>
    public class DrwComboBox : AModule
    {
        /// <summary>
        /// A shared single-line format: vertically centered, no wrapping, and overlong text cut
        /// with an ellipsis.
        /// </summary>
        private static readonly StringFormat _format = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap, Trimming = StringTrimming.EllipsisCharacter };

        /// <summary>
        /// 下拉列表
        /// </summary>
        public DrwListBox<string> _dropDown;

        private List<string> _items;
        /// <summary>
        /// 选项，设置后仍选中原来文字的那一项，没有时选中第一项
        /// </summary>
        public List<string> Items
        {
            get { return _items; }
            set
            {
                // The old text's index is looked up before _items is replaced, because Text reads
                // from _items. Example: with "B" selected, a new list {"A","B"} keeps index 1,
                // {"C"} selects 0, and an empty or null list gives -1.
                var keep = value == null ? -1 : value.IndexOf(Text);
                _items = value;
                _dropDown.Items = value;
                // Writes the field directly, so SelectedIndexChanged is not raised here even when
                // the index changes.
                _selectedIndex = keep >= 0 ? keep : value != null && value.Count > 0 ? 0 : -1;
                Invalidate();
            }
        }

        private int _selectedIndex = -1;
        /// <summary>
        /// 选中项，改变时引发 SelectedIndexChanged
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                // Raised before Invalidate. The text is empty when the new index is out of range.
                SelectedIndexChanged?.Invoke(value, Text);
                Invalidate();
            }
        }

        /// <summary>
        /// 选中项文字，未选中为空字符串
        /// </summary>
        public string Text
        {
            // No items, or an index out of range, gives an empty string instead of an exception.
            get { return _items != null && _selectedIndex >= 0 && _selectedIndex < _items.Count ? _items[_selectedIndex] : string.Empty; }
        }

        /// <summary>
        /// 下拉列表是否打开
        /// </summary>
        public bool DroppedDown { get; private set; }

        /// <summary>
        /// 不绘制框体背景
        /// </summary>
        public bool NoBackground { get; set; }

        public Color ForeColor { get; set; }

        public Font Font { get; set; }

        /// <summary>
        /// 下拉列表最多显示的项数，更多时滚动
        /// </summary>
        private const int MaxDropDownItems = 8;

        /// <summary>
        /// 选中项改变：新索引和它的文字
        /// </summary>
        public event Action<int, string> SelectedIndexChanged;

        public DrwComboBox(System.Windows.Forms.Control control) : base(control)
        {
            ForeColor = FontColorCommon.CrCombox;
            Font = FontCommon.ComboxTextFont;
            _dropDown = new DrwListBox<string>(control);
            control.MouseClick += Control_MouseClick;
        }

        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            if (ClientRectangle.Contains(e.Location))
            {
                DroppedDown = !DroppedDown;
            }
            else if (DroppedDown)
            {
                // The list keeps the click only when it can scroll, meaning its total height
                // exceeds one page, and the click falls in the rightmost ScrollWidth pixels.
                var rctList = _dropDown.ClientRectangle;
                // 点在列表的滚动条上时列表保持打开
                if (rctList.Contains(e.Location) && _dropDown.ScrollY.TotalHeight > _dropDown.ScrollY.LargeChange
                    && e.X >= rctList.Right - _dropDown.ScrollY.ScrollWidth)
                {
                    return;
                }
                // Any other click while the list is open closes it. A click on no item (a negative
                // index) closes it without changing the selection.
                var idx = _dropDown.IndexAt(e.Location);
                DroppedDown = false;
                if (idx >= 0)
                {
                    SelectedIndex = idx;
                }
            }
            else
            {
                // A click outside while the list is closed requests no repaint.
                return;
            }
            // The whole host is invalidated because the list covers content below the box.
            Control.Invalidate();
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            if (!NoBackground)
            {
                using (var br = new SolidBrush(BackColor))
                {
                    g.FillRectangle(br, rect);
                }
            }
            using (var br = new SolidBrush(ForeColor))
            {
                // The text starts 6 pixels in and stops 16 pixels before the right edge. That
                // leaves room for the 8-pixel-wide arrow centered 11 pixels from the right.
                g.DrawString(Text, Font, br, new Rectangle(rect.X + 6, rect.Y, rect.Width - 22, rect.Height), _format);
                // 下拉箭头
                var cx = rect.Right - 11;
                var cy = rect.Y + rect.Height / 2;
                g.FillPolygon(br, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) });
            }
            // Font and color are copied on every draw, so the list follows later changes to them.
            _dropDown.Font = Font;
            _dropDown.ForeColor = ForeColor;
            var count = Math.Min(_items == null ? 0 : _items.Count, MaxDropDownItems);
            // Example: 12 items give a count of 8, so the open list is 8 item heights tall and
            // scrolls. When closed, the list is drawn with an empty rectangle.
            _dropDown.Draw(g, DroppedDown ? new Rectangle(rect.X, rect.Bottom, rect.Width, count * _dropDown.ItemHeight) : Rectangle.Empty);
        }
    }
}
