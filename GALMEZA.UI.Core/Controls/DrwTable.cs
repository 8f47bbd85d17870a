/*
 * Lays out and paints a table on a host control and maps the host's mouse events back to data rows
 * and columns. Draw computes the column widths, body rectangle and both scroll positions, and
 * keeps them in _body, _left, _top, _totalWidth and _widths. HitTest reads those same fields, so
 * clicks and hover follow the most recent paint. An expanded row adds (count + 1) row heights, and
 * CalcContentHeight, Draw and HitTest all count them this way. DataSource is enumerated under
 * DickLocker in all of these places. Hover and selection changes each trigger a repaint.
 */
using GALMEZA.UI.Core.ExtendEventArgs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.Controls
{
    /// <summary>
    /// 自绘表格。第一行是表头，其下是 DataSource 的行，列按 ColumnHeader.Name 绑定 T 的属性。
    /// SecondTableDic 中数量大于 0 的行下方展开一行子表头（sIdx -1）和相应数量的子行，由 SecondTableExpand 绘制。
    /// 可见列的宽度合计小于表格宽度时按比例拉伸；超出时用 FunScrollX 水平滚动，FunScrollY 负责垂直滚动。
    /// </summary>
    /// <typeparam name="T">行数据类型</typeparam>
    public class DrwTable<T> : AModule
    {
        /// <summary>
        /// 列头
        /// </summary>
        public class ColumnHeader
        {
            /// <summary>
            /// 绑定的 T 属性名，找不到该属性时单元格为空
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 标题
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// 宽度，表格更宽时按比例拉伸
            /// </summary>
            public float Width { get; set; }

            /// <summary>
            /// 最小宽度
            /// </summary>
            public float MinWidth { get; set; }

            /// <summary>
            /// 是否经 CustomDrawCell、CustomCellColor 绘制
            /// </summary>
            public bool IsDrawCustom { get; set; }

            /// <summary>
            /// 是否显示，隐藏的列宽度为 0
            /// </summary>
            public bool IsVisiable { get; set; } = true;

            /// <summary>
            /// 对齐方式，为 null 时用表格的 StringFormat
            /// </summary>
            public StringFormat StringFormat { get; set; }

            /// <summary>
            /// 表头上的帮助按钮，由 DrwHelpButton.SetToolTip 设置
            /// </summary>
            internal DrwHelpButton HelpButton { get; set; }

            /// <summary>
            /// The minimum equals the width, so the column never gets narrower than the given
            /// width.
            /// </summary>
            public ColumnHeader(string name, string text, float width) : this(name, text, width, width)
            {
            }

            public ColumnHeader(string name, string text, float width, float minWidth)
            {
                Name = name;
                Text = text;
                Width = width;
                MinWidth = minWidth;
            }
        }

        private IEnumerable<T> _dataSource;
        /// <summary>
        /// 数据源，绘制时在 DickLocker 下枚举
        /// </summary>
        public IEnumerable<T> DataSource
        {
            get { return _dataSource; }
            set
            {
                // The source is swapped under the same lock that Draw and the mouse handlers hold
                // while enumerating, so they see the new source and the reset scroll and selection
                // together.
                lock (DickLocker)
                {
                    _dataSource = value;
                    if (IsResetOnDataSourceChange)
                    {
                        ScrollY.AutoScrollOffset = Point.Empty;
                        _scrollX.AutoScrollOffset = Point.Empty;
                        // -1 means no row is selected.
                        _selectedIdx = -1;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// List positions are the column indices used by _widths, the custom callbacks and the
        /// click event args.
        /// </summary>
        public List<ColumnHeader> Columns { get; } = new List<ColumnHeader>();

        /// <summary>
        /// 绘制和点击时枚举 DataSource 所持有的锁，原地修改数据源时也应持有
        /// </summary>
        public object DickLocker { get; } = new object();

        /// <summary>
        /// 设置 DataSource 时回到顶部并清除选中行
        /// </summary>
        public bool IsResetOnDataSourceChange { get; set; } = true;

        /// <summary>
        /// 行索引 -> 展开的子行数，0 或没有项表示收起
        /// </summary>
        public ConcurrentDictionary<int, int> SecondTableDic { get; set; } = new ConcurrentDictionary<int, int>();

        /// <summary>
        /// 绘制子表：行索引、子行索引（-1 为子表头）、子行区域、各列宽度（隐藏列为 0）
        /// </summary>
        public Action<int, int, RectangleF, List<float>, Graphics> SecondTableExpand { get; set; }

        /// <summary>
        /// 行背景色
        /// </summary>
        public Func<int, T, Color> CustomItemBackColor { get; set; }

        /// <summary>
        /// IsDrawCustom 列的文字颜色，Color.Empty 用 ForeColor
        /// </summary>
        public Func<int, int, T, Color> CustomCellColor { get; set; }

        /// <summary>
        /// IsDrawCustom 列的绘制，返回的文字代替属性值，空字符串则绘制属性值
        /// </summary>
        public Func<int, int, T, RectangleF, bool, Graphics, string> CustomDrawCell { get; set; }

        /// <summary>
        /// 表头绘制，设置后代替默认的标题文字
        /// </summary>
        public Action<int, RectangleF, Graphics> CustomTitle { get; set; }

        public Color HeaderColor { get; set; }
        public Color HeaderBackColor { get; set; }
        public Font HeaderFont { get; set; }
        public Color ItemBackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public Font SelectedFont { get; set; }
        public Font MouseEnterFont { get; set; }
        public bool AllowUserToSelectRows { get; set; }
        public Padding CellPadding { get; set; }

        /// <summary>
        /// 表头和数据行共用的行高
        /// </summary>
        public int RowHeight { get; set; } = 25;

        /// <summary>
        /// 滚动后第一行完整显示
        /// </summary>
        public bool ShowWholeFirst { get; set; }
        public bool IsDrawHGrid { get; set; } = true;
        public bool IsDrawVGrid { get; set; } = true;
        public StringFormat StringFormat { get; set; }

        /// <summary>
        /// 鼠标所在行，-1 为无
        /// </summary>
        public int MouseEnterIdx { get; private set; } = -1;

        /// <summary>
        /// 鼠标所在列，-1 为无
        /// </summary>
        public int MouseEnterColIdx { get; private set; } = -1;

        public FunScrollY ScrollY { get; }

        /// <summary>
        /// 允许的滚动条
        /// </summary>
        public ScrollBars ScrollBar { get; set; } = ScrollBars.Both;

        /// <summary>
        /// 是否显示垂直滚动条，由 showTableScrollBar 应用
        /// </summary>
        public bool ShowScrollBar { get; set; }

        public bool NeedScrollBar
        {
            get { return ScrollY.NeedScrollBar; }
            set { ScrollY.NeedScrollBar = value; }
        }

        /// <summary>
        /// 点击数据行的单元格
        /// </summary>
        public event EventHandler<TableCellMouseClickEventArgs<T>> CellMouseClick;

        private readonly FunScrollX _scrollX;
        private int _selectedIdx = -1;
        //上次绘制的布局，供鼠标命中使用
        private Rectangle _body;
        private float _left;
        private float _top;
        private float _totalWidth;
        private List<float> _widths;

        public DrwTable(System.Windows.Forms.Control control) : base(control)
        {
            Font = HeaderFont = FontCommon.TextFont;
            ForeColor = FontColorCommon.CrTableContent;
            HeaderColor = FontColorCommon.CrTableTitle1;
            HeaderBackColor = ItemBackColor = BackColor;
            StringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            // 滚轮滚动在 SetScrollBar(true) 后开启
            ScrollY = new FunScrollY(control) { AutoScroll = false, CalcHeight = CalcContentHeight };
            _scrollX = new FunScrollX(control);
            _scrollX.CalcWidth = () => _totalWidth;
            control.MouseClick += Control_MouseClick;
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
        }

        /// <summary>
        /// 内容高度：行数、展开的子行数和每个展开行的子表头
        /// </summary>
        private float CalcContentHeight()
        {
            lock (DickLocker)
            {
                if (DataSource == null)
                {
                    return 0;
                }
                // The header row is not included. For example, 10 rows, {2: 3, 5: 0} and RowHeight
                // 25 give 25 * (10 + 4) = 350. Zero entries add nothing, and each expanded row
                // adds a sub-header plus its sub-rows.
                return RowHeight * (DataSource.Count() + SecondTableDic.Values.Where(n => n > 0).Sum(n => n + 1));
            }
        }

        /// <summary>
        /// 开启或关闭滚动条和滚轮滚动
        /// </summary>
        public void SetScrollBar(bool enable)
        {
            ScrollY.AutoScroll = enable;
            ShowScrollBar = enable;
            // The vertical bar's visibility and repaint go through showTableScrollBar.
            showTableScrollBar();
        }

        /// <summary>
        /// 应用 ShowScrollBar 并重绘
        /// </summary>
        public void showTableScrollBar()
        {
            ScrollY.ShowScrollBar = ShowScrollBar;
            Invalidate();
        }

        private List<float> GetColumnWidths(float width)
        {
            var sum = Columns.Where(c => c.IsVisiable).Sum(c => c.Width);
            // Columns are stretched only when the visible widths fall short of the table width.
            // For example, 100 + 100 in a 300-wide table scales by 1.5 to 150 each. When the sum
            // is zero or too wide, the scale stays 1 and horizontal scrolling takes over.
            var scale = sum > 0 && sum < width ? width / sum : 1;
            // MinWidth can push the total past the table width. Hidden columns keep a 0 entry so
            // the indices match Columns.
            return Columns.Select(c => c.IsVisiable ? Math.Max(c.Width * scale, c.MinWidth) : 0).ToList();
        }

        private static string GetValue(T item, string name)
        {
            // The property is looked up by name on every call. An empty name, a null item or a
            // missing property yields an empty string.
            var property = string.IsNullOrEmpty(name) || item == null ? null : typeof(T).GetProperty(name);
            return property == null ? string.Empty : Convert.ToString(property.GetValue(item, null));
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            var state = g.Save();
            var cs = Control.ClientRectangle;
            using (var br = new SolidBrush(BackColor))
            {
                g.FillRectangle(br, rect);
            }
            lock (DickLocker)
            {
                // Copied to a list so rows can be indexed inside the loop while the lock is held.
                var rows = DataSource == null ? new List<T>() : DataSource.ToList();
                _widths = GetColumnWidths(rect.Width);
                _totalWidth = _widths.Sum();
                var hasScrollX = (ScrollBar & ScrollBars.Horizontal) == ScrollBars.Horizontal && _totalWidth > rect.Width;
                // The body starts below the header row and, when a horizontal bar is shown, leaves
                // a strip at the bottom for it.
                _body = new Rectangle(rect.X, rect.Y + RowHeight, rect.Width, rect.Height - RowHeight - (hasScrollX ? _scrollX.ScrollHeight : 0));

                _left = rect.X;
                if (hasScrollX)
                {
                    // 滚动条画在内容下方 ScrollHeight 高的条带里
                    _scrollX.ResetScrollX(new Padding(rect.X, rect.Y, cs.Width - rect.Right, cs.Height - _body.Bottom));
                    _scrollX.Draw(g, rect);
                    // Header and rows both start at _left, so shifting it scrolls them together
                    // horizontally.
                    _left += _scrollX.ScrolledWidth;
                }
                else
                {
                    // Clears any old horizontal offset once the columns fit, so content does not
                    // stay shifted.
                    _scrollX.AutoScrollOffset = Point.Empty;
                }

                ScrollY.ResetScrollY(new Padding(_body.X, _body.Y, cs.Width - _body.Right, cs.Height - _body.Bottom));
                ScrollY.ClientRectangle = _body;
                ScrollY.ScrollOffset = RowHeight;
                var cy = ScrollY.CalcHeight == null ? 0 : ScrollY.CalcHeight();
                // 内容变少后滚动位置退回到最后一页
                var top = Math.Max(0, Math.Min(ScrollY.AutoScrollOffset.Y, (int)(cy - ScrollY.LargeChange)));
                if (ShowWholeFirst && RowHeight > 0)
                {
                    // For example, top 60 with RowHeight 25 becomes 50, so the first visible row
                    // starts exactly at the body's top.
                    top -= top % RowHeight;
                }
                ScrollY.AutoScrollOffset = new Point(0, top);
                // _top is the host y of row 0. It lies above the body when the table is scrolled.
                _top = _body.Y - top;

                // Clipped to the body so rows scrolled upward are not painted over the header.
                g.SetClip(_body);
                var y = _top;
                // The loop stops past the body's bottom. Rows above the body are skipped by the
                // check below, but they still advance y.
                for (int r = 0; r < rows.Count && y < _body.Bottom; r++)
                {
                    if (y + RowHeight > _body.Top)
                    {
                        DrawRow(g, r, rows[r], y);
                    }
                    y += RowHeight;
                    // An expanded row gets a sub-header (s = -1) and then count sub-rows. Each is
                    // filled with ItemBackColor before SecondTableExpand draws into it.
                    if (SecondTableDic != null && SecondTableDic.TryGetValue(r, out int count) && count > 0)
                    {
                        for (int s = -1; s < count && y < _body.Bottom; s++)
                        {
                            if (y + RowHeight > _body.Top)
                            {
                                var rctSub = new RectangleF(_left, y, _totalWidth, RowHeight);
                                using (var br = new SolidBrush(ItemBackColor))
                                {
                                    g.FillRectangle(br, rctSub);
                                }
                                // The rectangle spans all columns from _left, including any part
                                // scrolled out of view.
                                SecondTableExpand?.Invoke(r, s, rctSub, _widths, g);
                            }
                            y += RowHeight;
                        }
                    }
                }

                // The header is drawn after the body and clipped to its own row. It ignores
                // vertical scroll but follows _left horizontally.
                g.SetClip(new Rectangle(rect.X, rect.Y, rect.Width, RowHeight));
                using (var br = new SolidBrush(HeaderBackColor))
                {
                    g.FillRectangle(br, rect.X, rect.Y, rect.Width, RowHeight);
                }
                var x = _left;
                using (var br = new SolidBrush(HeaderColor))
                {
                    for (int c = 0; c < Columns.Count; c++)
                    {
                        if (_widths[c] <= 0)
                        {
                            continue;
                        }
                        var rctTitle = new RectangleF(x, rect.Y, _widths[c], RowHeight);
                        if (CustomTitle != null)
                        {
                            // Replaces the default title text completely. A column's HelpButton is
                            // drawn only when this callback draws it, for example through
                            // DrwHelpButton.DrawTableCustomTitle.
                            CustomTitle(c, rctTitle, g);
                        }
                        else
                        {
                            g.DrawString(Columns[c].Text, HeaderFont, br, rctTitle, Columns[c].StringFormat ?? StringFormat);
                        }
                        x += _widths[c];
                    }
                }
            }

            // The clip is widened back to the whole table before the vertical scroll bar is drawn.
            g.SetClip(rect);
            if ((ScrollBar & ScrollBars.Vertical) == ScrollBars.Vertical)
            {
                ScrollY.Draw(g, rect);
            }
            g.Restore(state);
        }

        private void DrawRow(Graphics g, int r, T item, float y)
        {
            using (var br = new SolidBrush(CustomItemBackColor == null ? ItemBackColor : CustomItemBackColor(r, item)))
            {
                g.FillRectangle(br, _left, y, _totalWidth, RowHeight);
            }
            // The selected font is used only when selection is allowed, and it wins over the hover
            // font. Either one falls back to Font when null.
            var font = AllowUserToSelectRows && r == _selectedIdx ? SelectedFont ?? Font : r == MouseEnterIdx ? MouseEnterFont ?? Font : Font;
            var x = _left;
            using (var pen = new Pen(Color.FromArgb(59, 57, 57)))
            {
                for (int c = 0; c < Columns.Count; c++)
                {
                    var w = _widths[c];
                    if (w <= 0)
                    {
                        continue;
                    }
                    var col = Columns[c];
                    var rctCell = new RectangleF(x, y, w, RowHeight);
                    string text = null;
                    var color = ForeColor;
                    // Custom text replaces the property value only when it is non-empty. A
                    // Color.Empty result keeps ForeColor.
                    if (col.IsDrawCustom)
                    {
                        if (CustomDrawCell != null)
                        {
                            // The flag is true only for the single cell under the mouse.
                            var txt = CustomDrawCell(r, c, item, rctCell, r == MouseEnterIdx && c == MouseEnterColIdx, g);
                            if (!string.IsNullOrEmpty(txt))
                            {
                                text = txt;
                            }
                        }
                        if (CustomCellColor != null)
                        {
                            var cr = CustomCellColor(r, c, item);
                            if (!cr.IsEmpty)
                            {
                                color = cr;
                            }
                        }
                    }
                    if (text == null)
                    {
                        text = GetValue(item, col.Name);
                    }
                    // CellPadding shrinks only the text area. The background and grid still cover
                    // the full cell.
                    var rctText = new RectangleF(x + CellPadding.Left, y + CellPadding.Top, w - CellPadding.Horizontal, RowHeight - CellPadding.Vertical);
                    using (var br = new SolidBrush(color))
                    {
                        g.DrawString(text, font, br, rctText, col.StringFormat ?? StringFormat);
                    }
                    if (IsDrawVGrid)
                    {
                        // Drawn 1 pixel inside the cell's right edge.
                        g.DrawLine(pen, x + w - 1, y, x + w - 1, y + RowHeight);
                    }
                    x += w;
                }
                if (IsDrawHGrid)
                {
                    // A row-bottom line across every column, 1 pixel above the next row.
                    g.DrawLine(pen, _left, y + RowHeight - 1, _left + _totalWidth, y + RowHeight - 1);
                }
            }
        }

        /// <summary>
        /// 按上次绘制的布局找出点所在的数据行和列，子行、表头和滚动条上不算
        /// </summary>
        private bool HitTest(Point pt, out int row, out int col, out RectangleF rctCell)
        {
            row = col = -1;
            rctCell = RectangleF.Empty;
            // Draw has not run yet, there is no data, or the point is outside the body, which
            // excludes the header and the horizontal bar.
            if (_widths == null || DataSource == null || !_body.Contains(pt))
            {
                return false;
            }
            // Points on the vertical bar strip are ignored while the bar is shown and the content
            // is taller than LargeChange.
            if (ScrollY.ShowScrollBar && ScrollY.TotalHeight > ScrollY.LargeChange && pt.X >= _body.Right - ScrollY.ScrollWidth)
            {
                return false;
            }
            // The caller holds DickLocker while DataSource is enumerated again here.
            var count = DataSource.Count();
            var y = _top;
            // Walks the rows the same way Draw does and stops once a row starts below the point.
            for (int r = 0; r < count && y <= pt.Y; r++)
            {
                if (pt.Y < y + RowHeight)
                {
                    var x = _left;
                    for (int c = 0; c < _widths.Count; c++)
                    {
                        if (_widths[c] > 0 && pt.X >= x && pt.X < x + _widths[c])
                        {
                            row = r;
                            col = c;
                            rctCell = new RectangleF(x, y, _widths[c], RowHeight);
                            return true;
                        }
                        x += _widths[c];
                    }
                    // The point is in the row but right of the last column.
                    return false;
                }
                y += RowHeight;
                if (SecondTableDic != null && SecondTableDic.TryGetValue(r, out int n) && n > 0)
                {
                    // Skips the sub-header and sub-rows, so points on them match no data row. For
                    // example, _top 40, RowHeight 25 and row 0 expanded by 2 put row 0 at 40–65,
                    // its sub-rows at 65–140 and row 1 at 140–165.
                    y += (n + 1) * RowHeight;
                }
            }
            return false;
        }

        /// <summary>
        /// 宿主控件的点击：命中数据行的单元格时选中该行并引发 CellMouseClick
        /// </summary>
        public void Control_MouseClick(object sender, MouseEventArgs e)
        {
            T item;
            int row, col;
            RectangleF rctCell;
            lock (DickLocker)
            {
                if (!HitTest(e.Location, out row, out col, out rctCell))
                {
                    return;
                }
                // Read inside the lock so the item matches the row that was hit-tested.
                item = DataSource.ElementAt(row);
            }
            if (AllowUserToSelectRows)
            {
                _selectedIdx = row;
                Invalidate();
            }
            // Raised after the lock is released.
            CellMouseClick?.Invoke(this, new TableCellMouseClickEventArgs<T>(e, col, item, rctCell));
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            int row, col;
            RectangleF rctCell;
            lock (DickLocker)
            {
                // On a miss, HitTest leaves row and col at -1, which clears the hover.
                HitTest(e.Location, out row, out col, out rctCell);
            }
            SetMouseEnter(row, col);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            SetMouseEnter(-1, -1);
        }

        private void SetMouseEnter(int row, int col)
        {
            // Repaints only when the hovered cell changes.
            if (row != MouseEnterIdx || col != MouseEnterColIdx)
            {
                MouseEnterIdx = row;
                MouseEnterColIdx = col;
                Invalidate();
            }
        }
    }
}
