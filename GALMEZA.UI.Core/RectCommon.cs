namespace GALMEZA.UI.Core
{
    public class RectCommon
    {
        /// <summary>
        /// 标题栏高度
        /// </summary>
        public static int TitleHeight = 22;
        /// <summary>
        /// 画布面板横轴点坐标
        /// </summary>
        public static int ContentX = 2;
        /// <summary>
        /// 画布面板纵轴点坐标
        /// </summary>
        public static int ContentY = 27;
    }
}
