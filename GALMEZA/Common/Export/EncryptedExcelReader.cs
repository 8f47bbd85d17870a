using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace GALMEZA.Common.Export
{
    /// <summary>
    /// 读取带打开密码的Excel文件
    /// </summary>
    public static class EncryptedExcelReader
    {
        /// <summary>
        /// 用密码打开工作簿，把指定sheet读到DataTable，单元格均为文本
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="password">打开密码</param>
        /// <param name="sheetIndex">sheet序号</param>
        /// <param name="firstRowIsHeader">首行是否为表头</param>
        /// <returns>文件不存在时返回null</returns>
        public static DataTable ReadToDataTable(string filePath, string password, int sheetIndex, bool firstRowIsHeader)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            // FileShare.ReadWrite lets the file open even while another program still holds it
            // open for writing.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream, password, false);
                ISheet sheet = workbook.GetSheetAt(sheetIndex);
                DataTable dt = new DataTable(sheet.SheetName);

                // The first pass takes the widest row, because rows can differ in length.
                // LastCellNum is one past the last cell index, so a row with cells in A and D
                // gives 4 columns.
                int cellCount = 0;
                for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row != null && row.LastCellNum > cellCount)
                    {
                        cellCount = row.LastCellNum;
                    }
                }

                IRow headerRow = firstRowIsHeader ? sheet.GetRow(sheet.FirstRowNum) : null;
                for (int j = 0; j < cellCount; j++)
                {
                    string name = headerRow?.GetCell(j)?.ToString();
                    // An empty or missing header cell becomes "Column" plus its 1-based position,
                    // such as "Column3". A repeated header name makes Columns.Add throw
                    // DuplicateNameException.
                    dt.Columns.Add(string.IsNullOrEmpty(name) ? "Column" + (j + 1) : name);
                }

                for (int i = firstRowIsHeader ? sheet.FirstRowNum + 1 : sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // Rows that were never created are skipped, so blank lines give no DataRow.
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dr = dt.NewRow();
                    for (int j = 0; j < cellCount; j++)
                    {
                        // A missing cell is stored as an empty string, never DBNull.
                        dr[j] = row.GetCell(j)?.ToString() ?? "";
                    }
                    dt.Rows.Add(dr);
                }
                return dt;
            }
        }
    }
}
