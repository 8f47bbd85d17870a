using System.Data;

namespace GALMEZA.Common.Export
{
    /// <summary>
    /// 导出到Excel
    /// </summary>
    public static class ExportToExcel
    {
        /// <summary>
        /// 把DataTable写成Excel文件（按扩展名选择.xlsx或.xls），已存在则覆盖
        /// </summary>
        /// <param name="dt">数据</param>
        /// <param name="filePath">文件路径</param>
        public static void TableToExcel(DataTable dt, string filePath)
        {
            CommonLb.ExcelHelper.TableToExcelNpoi(dt, filePath);
        }
    }
}
