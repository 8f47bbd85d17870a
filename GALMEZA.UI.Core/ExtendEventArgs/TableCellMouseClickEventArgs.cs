/*
 * Carries a table cell click: copies the host's mouse button, click count, position and wheel
 * delta into the base MouseEventArgs and adds the column index, the row item and the cell
 * rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.UI.Core.ExtendEventArgs
{
    /// <summary>
    /// 表格单元格点击参数。Location 是宿主控件上的点击位置，CellRectangle 是该单元格在宿主控件上的区域。
    /// </summary>
    /// <typeparam name="T">行数据类型</typeparam>
    public class TableCellMouseClickEventArgs<T> : MouseEventArgs
    {
        /// <summary>
        /// 列索引
        /// </summary>
        public int ColumnIndex { get; }

        /// <summary>
        /// 行数据
        /// </summary>
        public T Element { get; }

        /// <summary>
        /// 单元格区域
        /// </summary>
        public RectangleF CellRectangle { get; }

        public TableCellMouseClickEventArgs(MouseEventArgs e, int columnIndex, T element, RectangleF cellRectangle)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            ColumnIndex = columnIndex;
            Element = element;
            CellRectangle = cellRectangle;
        }
    }
}
