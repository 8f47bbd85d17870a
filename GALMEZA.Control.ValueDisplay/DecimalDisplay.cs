/*
 * Draws a caption and a formatted decimal, either on one line or stacked, on a module attached to
 * a control. Setting Data calls UpdateData, which picks the value brush from the sign when colour
 * change is on, formats DisplayValue from ValueType and Digit, and invalidates. The constructor
 * calls Style, Font and Brush before setting the note and Data, so every setting is in place
 * before the real value is first formatted. Later changes through Style or the Digit and ValueType
 * properties only show once Data is set again.
 */
using System.Drawing;
using System.Windows.Forms;

using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.Control.ValueDisplay
{
    public class DecimalDisplay : AModule
    {
        #region 子对象声明
        public enum DisplayDirection
        {
            // 数值在标题右侧（同一行）
            HORIZON,
            // 数值在标题下方
            VERTICAL
        }

        public enum DisplayValueType
        {
            /// <summary>
            /// With NONE, UpdateData leaves DisplayValue as it was.
            /// </summary>
            NONE,
            // 金额，按 N{Digit} 显示
            NORMAL,
            // 比率，乘以100后加 %
            RADIO
        }
        #endregion

        #region 属性

        
        //表示类型
        public DisplayValueType ValueType =DisplayValueType.NORMAL;
        //排列方向
        public DisplayDirection ValueDirection = DisplayDirection.HORIZON;
        //字段取值
        private decimal _data;
        //值
        public decimal Data
        {
            get => _data;
            set
            {
                _data = value;
                UpdateData(_data);
            }
        }
        //值
        public string DisplayValue { get; private set; }
        public string DisplayNote { get; }
        public float Distance { get; set; }

        public int Digit { get; set; }

        public Font NoteFont { get; set; }

        public Font ValueFont { get; set; }
        /// <summary>
        /// Only when this is true does UpdateData switch the value brush by sign; otherwise it
        /// keeps the brush Style set.
        /// </summary>
        private bool _isChangeColor;

        private Brush _riseBrush;
        private Brush _fairBrush;
        private Brush _fallBrush;
        private Brush _valueBrush;

    #endregion

    #region 构造函数
    public DecimalDisplay(
            decimal value,
            string note,
            System.Windows.Forms.Control control,
            bool isChangeColor = false,
            float distance = 10f,
            int digit = 2,
            DisplayValueType valueType = DisplayValueType.NORMAL,
            DisplayDirection direction = DisplayDirection.HORIZON
        ) : base(control)
        {
            // Style also resets the value brush to the common fair brush.
            Style(isChangeColor, distance, digit, valueType, direction);
            Font(FontCommon.TextFont, FontCommon.TextFont);
            // Brush formats its default initData of zero; the Data assignment below replaces that
            // with the real value.
            Brush(BrushCommon.RiseBrush, BrushCommon.FairBrush, BrushCommon.FallBrush);
            DisplayNote = note;
            Data = value;
        }
        #endregion

        #region 方法

        public override void Draw(Graphics g, Rectangle rect)
        {
            var left = rect.X;
            var top = rect.Y;

            // The value is placed against the measured size of the note text. For example, a note
            // 40 wide with Distance 10 puts the value 50 to the right of rect.X.
            g.DrawString(DisplayNote, NoteFont, BrushCommon.LabelBrush, new PointF(left, top));
            var noteSize = g.MeasureString(DisplayNote, NoteFont);
            if (ValueDirection == DisplayDirection.HORIZON)
                g.DrawString(DisplayValue, ValueFont, _valueBrush,
                    new PointF(left + noteSize.Width + Distance, top));
            else if(ValueDirection==DisplayDirection.VERTICAL)
                g.DrawString(DisplayValue, ValueFont, _valueBrush, new PointF(left, top+noteSize.Height + Distance));
            
        }

        /// <summary>
        /// 回执数据
        /// </summary>
        private void UpdateData(decimal data)
        {
            // Positive data takes the rise brush, zero the fair brush and negative the fall brush,
            // so -0.5 is drawn with the fall brush.
            if(_isChangeColor)
            if (data > 0)
                _valueBrush = _riseBrush;
            else if (data == 0)
                _valueBrush = _fairBrush;
            else
                _valueBrush = _fallBrush;
            switch (ValueType)
            {
                case DisplayValueType.NORMAL:
                    // decimal.MinValue marks a missing value and shows as a dash. Otherwise 1234.5
                    // with Digit 2 gives "1,234.50" under a culture that groups with commas.
                    DisplayValue = data == decimal.MinValue ? "—" : data.ToString($"N{Digit}");
                    break;
                case DisplayValueType.RADIO:
                    // Data is a ratio: 0.1234 with Digit 2 gives "12.34%". decimal.MinValue shows
                    // as a dash here too.
                    DisplayValue = data == decimal.MinValue ? "—" : (100m * data).ToString($"N{Digit}") + "%";
                    break;
            }

            // Asks the module to repaint so Draw picks up the new text and brush.
            Invalidate();
        }

        public void Style(
            bool isChangeColor=false,
            float distance=0,
            int digit=2,
            DisplayValueType valueType=DisplayValueType.NORMAL,
            DisplayDirection direction=DisplayDirection.HORIZON
            )
        {
            _isChangeColor = isChangeColor;
            Distance = distance;
            Digit = digit;
            ValueType = valueType;
            ValueDirection = direction;
            _valueBrush = BrushCommon.FairBrush;
        }

        public void Font(Font noteFont,Font valueFont)
        {
            NoteFont = noteFont;
            ValueFont = valueFont;
        }
        /// <summary>
        /// DisplayValue and the brush then reflect initData, not the stored _data, until Data is
        /// next set.
        /// </summary>
        public void Brush(Brush riseBrush,Brush fairBrush,Brush fallBrush,decimal initData=decimal.Zero)
        {
            _riseBrush = riseBrush;
            _fairBrush = fairBrush;
            _fallBrush = fallBrush;
            UpdateData(initData);
        }
        #endregion
    }
}
