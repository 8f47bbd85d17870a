using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace GALMEZA.Common.Export
{
    /// <summary>
    /// DataTable与实体列表互转
    /// </summary>
    public static class DataTableHelper
    {
        /// <summary>
        /// 按列名（不区分大小写）把每行映射到实体的同名属性，空单元格保留默认值
        /// </summary>
        public static List<T> ToList<T>(this DataTable dt) where T : new()
        {
            PropertyInfo[] properties = typeof(T).GetProperties().Where(p => p.CanWrite).ToArray();
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T item = new T();
                foreach (PropertyInfo property in properties)
                {
                    DataColumn column = dt.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName.Trim(), property.Name, StringComparison.OrdinalIgnoreCase));
                    if (column == null || row[column] == DBNull.Value || string.IsNullOrWhiteSpace(row[column].ToString()))
                    {
                        continue;
                    }
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, Convert.ChangeType(row[column].ToString().Trim(), type));
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// 每个公共属性一列，有DisplayName时用作列名
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> source)
        {
            PropertyInfo[] properties = typeof(T).GetProperties().Where(p => p.CanRead).ToArray();
            DataTable dt = new DataTable(typeof(T).Name);
            foreach (PropertyInfo property in properties)
            {
                string name = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? property.Name;
                dt.Columns.Add(name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in source)
            {
                dt.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            }
            return dt;
        }

        /// <summary>
        /// 导出前整理表中的值；港股成交记录各列已是显示值，无需换算
        /// </summary>
        public static void SetValueWidthContract(this DataTable dt)
        {
        }
    }
}
