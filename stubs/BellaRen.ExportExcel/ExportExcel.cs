// 替代件: 外部库 BellaRen.ExportExcel 没有任何包源提供,这里只写出 LoadObj 调用的成员。
// CSV 由本文件自己读取,Excel 用 NuGet 包 ExcelDataReader 读取。
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace BellaRen.ExportExcel
{
    /// <summary>
    /// CSV的一个单元格: 列标题、数据行号(从1开始)、值
    /// </summary>
    public class CSVCell
    {
        public string KeyText;
        public int CellAddress;
        public string CellValue;
    }

    /// <summary>
    /// Excel的一个单元格: 列字母、表中的行号(从1开始)、值
    /// </summary>
    public class ExcelCell
    {
        public string ColLetter;
        public int RowID;
        public string CellValue;
    }

    public static class CSV
    {
        /// <summary>
        /// 第一行是列标题,之后每个值一个单元格
        /// </summary>
        public static List<CSVCell> ParseLines(string path)
        {
            string[] lines = File.ReadAllLines(path);
            string[] headers = lines[0].Split(',');
            List<CSVCell> cells = new List<CSVCell>();
            for (int row = 1; row < lines.Length; row++)
            {
                string[] values = lines[row].Split(',');
                for (int col = 0; col < values.Length && col < headers.Length; col++)
                {
                    cells.Add(new CSVCell { KeyText = headers[col].Trim(), CellAddress = row, CellValue = values[col].Trim() });
                }
            }
            return cells;
        }
    }

    public static class Excel
    {
        /// <summary>
        /// 读取第sheet个工作表为DataSet
        /// </summary>
        public static DataSet GetData(string path, int sheet)
        {
            using (FileStream stream = File.OpenRead(path))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                for (int i = 0; i < sheet; i++)
                {
                    reader.NextResult();
                }
                DataTable table = new DataTable(reader.Name);
                for (int col = 0; col < reader.FieldCount; col++)
                {
                    table.Columns.Add();
                }
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int col = 0; col < reader.FieldCount; col++)
                    {
                        row[col] = reader.GetValue(col) ?? System.DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                DataSet set = new DataSet();
                set.Tables.Add(table);
                return set;
            }
        }

        public static List<ExcelCell> DataSetToCellList(DataSet set)
        {
            DataTable table = set.Tables[0];
            return (from DataRow row in table.Rows
                    from DataColumn col in table.Columns
                    where row[col] != System.DBNull.Value
                    select new ExcelCell { ColLetter = ColumnLetter(col.Ordinal), RowID = table.Rows.IndexOf(row) + 1, CellValue = row[col].ToString() }).ToList();
        }

        /// <summary>
        /// 0 -> A, 25 -> Z, 26 -> AA
        /// </summary>
        private static string ColumnLetter(int index)
        {
            return (index >= 26 ? ColumnLetter(index / 26 - 1) : "") + (char)('A' + index % 26);
        }
    }
}
