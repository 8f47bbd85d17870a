/*
 * Converts between Excel workbooks and DataTables with NPOI. Both readers take a header row as
 * column names and later rows as data. ExcelToDataTableNpoi picks the workbook type from the file
 * path, reads only the first sheet, skips rows whose first cell is empty, and returns null on any
 * error. ExcelToDataTable lets NPOI detect the format from an in-memory copy of the file and uses
 * the first sheet that has any row. TableToExcelNpoi writes a table back out, header first, every
 * value as text.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;


using System.Data.OleDb;
using NPOI.Util;

namespace CommonLb
{
    public class ExcelHelper
    {
        /// <summary>
        /// 文件读取到DataTable
        /// </summary>
        /// <param name="strFileName">文件地址</param>
        /// <returns>DataTable</returns>
        public static DataTable ExcelToDataTableNpoi(string strFileName)
        {
            DataTable dt = new DataTable();
            FileStream file = null;
            IWorkbook workbook = null;
            try
            {
                using (file = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
                {
                    // IndexOf is case-sensitive and matches anywhere in the path, and ".xlsx" is
                    // tested first because a .xlsx path also contains ".xls". A path like
                    // "Data.XLSX" or a .csv matches neither, which leaves workbook null and
                    // returns an empty table.
                    if (strFileName.IndexOf(".xlsx") > 0) // 2007版本  
                        workbook = new XSSFWorkbook(file);
                    else if (strFileName.IndexOf(".xls") > 0) // 2003版本  
                        workbook = new HSSFWorkbook(file);

                    if (workbook != null)
                    {
                        ISheet sheet = workbook.GetSheetAt(0);// 读取第一个sheet，当然也可以循环读取每个sheet  
                        // The header is always row 0; if that row is missing, headerRow is null
                        // and the outer catch makes the method return null.
                        IRow headerRow = sheet.GetRow(0);
                        // LastCellNum is one past the last cell index, so a header filling columns
                        // A to C gives a cellCount of 3.
                        int cellCount = headerRow.LastCellNum;
                        for (int j = 0; j < cellCount; j++)
                        {
                            ICell cell = headerRow.GetCell(j);
                            // A gap in the header makes cell null, and a repeated header name
                            // makes Columns.Add throw; either way the method returns null.
                            dt.Columns.Add(cell.ToString());
                        }
                        // LastRowNum is inclusive, hence <=; rows NPOI holds no record for come
                        // back null and are skipped.
                        for (int i = (sheet.FirstRowNum + 1); i <= sheet.LastRowNum; i++)
                        {
                            IRow row = sheet.GetRow(i);
                            DataRow dr = dt.NewRow();

                            // A row is kept only if its first cell has text; a row with an empty
                            // column A is dropped even if other cells hold data.
                            if (row != null && row.GetCell(0) != null && row.GetCell(0).ToString() != "")
                            {
                                // Starting at FirstCellNum leaves any leading columns DBNull, and
                                // cells beyond the header's width are never read.
                                for (int j = row.FirstCellNum; j < cellCount; j++)
                                {
                                    try
                                    {
                                        // A formula cell's cached result is used rather than the
                                        // formula text. Any cell that fails here, including a
                                        // missing one, is left unset instead of aborting the row.
                                        if (row.GetCell(j).CellType == CellType.Formula)
                                        {
                                            ICell cell = row.GetCell(j);
                                            // A non-numeric cached result is read as a string; a
                                            // numeric one is written as a date if the cell has a
                                            // date format, else as a number, both formatted with
                                            // the current culture.
                                            dr[j] = cell.CachedFormulaResultType != CellType.Numeric ? cell.StringCellValue
                                                : DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue.ToString() : cell.NumericCellValue.ToString();
                                        }
                                        else
                                        {
                                            dr[j] = row.GetCell(j)?.ToString() ?? "";
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                dt.Rows.Add(dr);
                            }
                        }
                    }

                    return dt;
                }
            }
            catch (Exception)
            {
                if (file != null)
                {
                    file.Close();
                }
                // Null signals an unreadable file, a bad or missing header, or any other
                // exception; an unrecognized extension gives an empty table instead.
                return null;
            }
        }

        /// <summary>
        /// DataTable导出到Excel文件
        /// </summary>
        /// <param name="dt">源DataTable</param>
        /// <param name="file">Excel文件路径</param>
        public static void TableToExcelNpoi(DataTable dt, string file)
        {
            IWorkbook workbook;
            // Unlike the reader, this check ignores case. Any extension other than .xlsx or .xls,
            // including none, writes nothing and returns silently.
            string fileExt = Path.GetExtension(file).ToLower();
            if (fileExt == ".xlsx")
            {
                workbook = new XSSFWorkbook();
            }
            else if (fileExt == ".xls")
            {
                workbook = new HSSFWorkbook();
            }
            else
            {
                workbook = null;
            }
            if (workbook == null)
            {
                return;
            }
            ISheet sheet = string.IsNullOrEmpty(dt.TableName) ? workbook.CreateSheet("Sheet1") : workbook.CreateSheet(dt.TableName);

            //表头  
            IRow row = sheet.CreateRow(0);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ICell cell = row.CreateCell(i);
                cell.SetCellValue(dt.Columns[i].ColumnName);
            }

            //数据  
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IRow row1 = sheet.CreateRow(i + 1);
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    ICell cell = row1.CreateCell(j);
                    // Every value is written through ToString, so numbers and dates become text
                    // cells and DBNull becomes an empty string.
                    cell.SetCellValue(dt.Rows[i][j].ToString());
                }
            }

            //转为字节数组  
            MemoryStream stream = new MemoryStream();
            // The workbook is serialized to memory before the file is created, so an error while
            // building the bytes leaves any existing file untouched; FileMode.Create then
            // overwrites it.
            workbook.Write(stream);
            var buf = stream.ToArray();

            //保存为Excel文件  
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                fs.Write(buf, 0, buf.Length);
                fs.Flush();
            }
        }
        /// <summary>
        /// 复制Stream
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        private static void CopyStream(Stream input, Stream output)
        {
            // Copies in 4096-byte chunks until Read returns 0; the catch rethrows the exception
            // unchanged.
            try
            {
                byte[] buffer = new byte[4096];
                while (true)
                {
                    int read = input.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                    {
                        break;
                    }
                    output.Write(buffer, 0, read);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 将excel转换为datatable
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DataTable ExcelToDataTable(string filePath)
        {
            IWorkbook workbook;

            // FileShare.ReadWrite allows the file to be opened while another program holds it for
            // writing. The content is copied to memory, so the workbook does not depend on the
            // file stream after it closes.
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                MemoryStream buffer = new MemoryStream();
                CopyStream(fs, buffer);
                buffer.Position = 0;
                // WorkbookFactory detects .xls or .xlsx from the content, not from the file name.
                workbook = WorkbookFactory.Create(buffer);
                fs.Close();
            }

            DataTable data = new DataTable();

            // The first non-empty sheet makes the table; later sheets are not read.
            for (int sheetNum = 0; sheetNum < workbook.NumberOfSheets; sheetNum++)
            {
                ISheet sheet = workbook.GetSheetAt(sheetNum);
                IEnumerator rows = sheet.GetRowEnumerator();

                // If Sheet1 is empty and Sheet2 has rows, the table takes its name, columns and
                // data from Sheet2.
                if (rows.MoveNext())
                {
                    // The enumerator yields only rows that exist, so the header is the first
                    // physical row, whatever its index.
                    IRow headerRow = (IRow)rows.Current;
                    data.TableName = sheet.SheetName;
                    int cellCount = headerRow.LastCellNum;

                    for (int j = 0; j < cellCount; j++)
                    {
                        // A null header cell throws here, and this method does not catch it.
                        data.Columns.Add(headerRow.GetCell(j).ToString());
                    }


                    while (rows.MoveNext())
                    {
                        IRow row = (IRow)rows.Current;
                        DataRow dr = data.NewRow();

                        // Cells are read up to each row's own LastCellNum. A row wider than the
                        // header makes dr[i] throw for the missing column, and a shorter row
                        // leaves its trailing columns DBNull.
                        for (int i = 0; i < row.LastCellNum; i++)
                        {
                            ICell cell = row.GetCell(i);

                            //为null的列特殊处理
                            if (cell == null)
                            {
                                // Missing cells inside the row become empty strings, whereas
                                // ExcelToDataTableNpoi leaves them unset.
                                dr[i] = ""; ;
                            }
                            else
                            {
                                dr[i] = cell.ToString();
                            }

                        }

                        data.Rows.Add(dr);
                    }
                    break;
                }
            }

            return data;
        }
    }
}
