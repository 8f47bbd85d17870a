/*
 * Builds rounded-rectangle outlines as GraphicsPath objects, with either all four corners rounded
 * or a chosen set given by RoundPos flags, and offers an integer helper for vertically centering
 * an item between two edges. Both path builders return null when the rectangle is too small for
 * the arcs, so callers check the result and own the returned path.
 */
using System;
using System.Drawing.Drawing2D;

namespace GALMEZA.UI.Core
{
    public class DrawUtil
    {
        /// <summary>
        /// 指定绘制的角
        /// </summary>
        [Flags]
        public enum RoundPos
        {
            /// <summary>
            /// 不绘制
            /// </summary>
            Null = 0,
            /// <summary>
            /// 左上角
            /// </summary>
            TopLeft = 1,
            /// <summary>
            /// 右上角
            /// </summary>
            TopRight = 2,
            /// <summary>
            /// 右下角
            /// </summary>
            BottomRight = 4,
            /// <summary>
            /// 左下角
            /// </summary>
            BottomLeft = 8,
            /// <summary>
            /// 下方两个角
            /// </summary>
            BottomAll = BottomLeft | BottomRight
        }

        /// <summary>
        /// 绘制矩形的路径
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radis">角度</param>
        /// <returns></returns>
        public static GraphicsPath DrawRoundRect(float x, float y, float width, float height, float radis)
        {
            // radis2 is the side of each arc's bounding square: a 20-wide rect with radius 12
            // needs 24, so it returns null, as does any radius of zero or less.
            var radis2 = 2 * radis;
            if (width < radis2 || height < radis2 || radis2 <= 0)
            {
                return null;
            }
            GraphicsPath gp = new GraphicsPath(FillMode.Alternate);
            var right = x + width;
            var bottom = y + height;
            // Arcs run clockwise from 180 degrees, and GraphicsPath joins each arc's end to the
            // next one's start with a straight line, which forms the four edges.
            gp.AddArc(x, y, radis2, radis2, 180, 90);  //左上角
            gp.AddArc(right - radis2, y, radis2, radis2, 270, 90);  //右上角

            gp.AddArc(right - radis2, bottom - radis2, radis2, radis2, 0, 90);  //右下角

            gp.AddArc(x, bottom - radis2, radis2, radis2, 90, 90);  //左下角

            gp.CloseFigure();
            return gp;
        }



        /// <summary>
        /// 绘制矩形的路径
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radis">角度</param>
        /// <returns></returns>
        public static GraphicsPath DrawRoundRect(float x, float y, float width, float height, float radis, RoundPos pos)
        {
            var radis2 = 2 * radis;
            if (width < radis2 || height < radis2)
            {
                return null;
            }
            GraphicsPath gp = new GraphicsPath();
            var right = x + width;
            var bottom = y + height;
            // Each bit is tested alone, so combined values such as BottomAll round both of their
            // corners.
            if ((RoundPos.TopLeft & pos) == RoundPos.TopLeft)
            {
                gp.AddArc(x, y, radis2, radis2, 180, 90);  //左上角
            }
            else
            {
                // A zero-length line at the corner point leaves a sharp vertex there, which the
                // implicit joins connect to the neighboring corners.
                gp.AddLine(x, y, x, y);
            }

            if ((RoundPos.TopRight & pos) == RoundPos.TopRight)
            {
                gp.AddArc(right - radis2, y, radis2, radis2, 270, 90);  //右上角
            }
            else
            {
                gp.AddLine(right, y, right, y);
            }

            if ((RoundPos.BottomRight & pos) == RoundPos.BottomRight)
            {
                gp.AddArc(right - radis2, bottom - radis2, radis2, radis2, 0, 90);  //右下角
            }
            else
            {
                gp.AddLine(right, bottom, right, bottom);
            }
            if ((RoundPos.BottomLeft & pos) == RoundPos.BottomLeft)
            {
                gp.AddArc(x, bottom - radis2, radis2, radis2, 90, 90);  //左下角
            }
            else
            {
                gp.AddLine(x, bottom, x, bottom);
            }

            gp.CloseFigure();
            return gp;
        }


        public static int DrawMidY(int top, int bottom, int height)
        {
            // Integer division truncates toward zero: top 10, bottom 40 and height 11 give (30 -
            // 11) / 2 = 9 and return 19; a height larger than the span puts the result above top.
            var dis = (bottom - top - height) / 2;
            return top + dis;
        }
    }
}
