using System.Drawing;

namespace GALMEZA.UI.Core.Common
{
    /// <summary>
    /// 常用的文本对齐格式。每个格式只建一次并被所有调用者共用，调用者不能修改或释放它。
    /// </summary>
    public class StringFormats
    {
        /// <summary>
        /// 水平、垂直居中
        /// </summary>
        public static StringFormat MiddleCenter { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// 垂直居中，靠左
        /// </summary>
        public static StringFormat MiddleLeft { get; } = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// 垂直居中，靠右
        /// </summary>
        public static StringFormat MiddleRight { get; } = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// 靠上，靠左
        /// </summary>
        public static StringFormat TopLeft { get; } = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near };
    }
}
