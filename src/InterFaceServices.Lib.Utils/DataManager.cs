/*
 * Maps between DataRow data and plain objects by matching public property names to column names
 * through reflection. FillEntity copies one row into an existing object, and ToEntities builds one
 * new object per table row. ToDataTable goes the other way and creates one column per property.
 * The row-to-object methods read the property list from TypeManager.GetProperties and convert each
 * cell through TypeManager.ChangeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace InterFaceServices.iService.Utils
{
    /// <summary>
    /// 数据管理
    /// </summary>
    public static class DataManager
    {
        /// <summary>
        /// 生成实体对象
        /// </summary>
        public static void FillEntity<T>(this T entity, DataRow row)
            where T : class
        {
            if (entity == null) return;
            PropertyInfo[] props = TypeManager.GetProperties(typeof(T));
            // This overload takes the property array, so a caller filling many rows can fetch it
            // once and reuse it.
            FillEntity<T>(entity, row, props);
        }

        /// <summary>
        /// 生成实体数据
        /// </summary>
        public static void FillEntity<T>(this T entity, DataRow row, PropertyInfo[] props)
            where T : class
        {
            if (row == null) return;
            foreach (PropertyInfo prop in props)
            {
                // Properties without a same-named column are skipped and keep their current value.
                if (!row.Table.Columns.Contains(prop.Name))
                    continue;
                object value = TypeManager.ChangeType(row[prop.Name], prop.PropertyType);
                if (value != null && prop.PropertyType == typeof(string))
                {
                    // Only this path trims string values; ToEntities does not, so padded text can
                    // differ between the two.
                    value = value.ToString().Trim();
                }
                prop.SetValue(entity, value, null);
            }
        }

        /// <summary>
        /// 将DataTable装换为数据实体集合
        /// </summary>
        public static List<T> ToEntities<T>(this DataTable table)
            where T : class, new()
        {
            // Capacity is preset to the row count, since exactly one entity is added per row.
            List<T> returnValue = new List<T>(table.Rows.Count);
            PropertyInfo[] props = TypeManager.GetProperties(typeof(T));
            foreach (DataRow row in table.Rows)
            {
                T entity = new T();
                foreach (PropertyInfo prop in props)
                {
                    if (!table.Columns.Contains(prop.Name))
                        continue;
                    object value = TypeManager.ChangeType(row[prop.Name], prop.PropertyType);
                    prop.SetValue(entity, value, null);
                }
                returnValue.Add(entity);
            }
            return returnValue;
        }

        /// <summary>
        /// 将数据实体集合转换为DataTable
        /// </summary>
        public static DataTable ToDataTable<T>(this IList<T> entities)
        {
            // A null or empty list throws, because the reference type below is taken from the
            // first element.
            if (entities == null || entities.Count == 0)
            {
                throw new Exception("需转换的集合为空");
            }
            // The first element's runtime type is the reference; a later element of any other
            // type, including a subclass, aborts the conversion.
            Type entityType = entities[0].GetType();
            PropertyInfo[] props = TypeManager.GetProperties(typeof(T));
            DataTable returnValue = new DataTable();
            for (int i = 0; i < props.Length; i++)
            {
                // Nullable property types are unwrapped, because a DataColumn cannot take
                // Nullable<T> as its data type.
                returnValue.Columns.Add(props[i].Name, Nullable.GetUnderlyingType(props[i].PropertyType) ?? props[i].PropertyType);
            }
            foreach (T entity in entities)
            {
                if (entity.GetType() != entityType)
                {
                    throw new Exception("要转换的集合元素类型不一致");
                }
                object[] propertyValues = new object[props.Length];
                for (int i = 0; i < props.Length; i++)
                {
                    propertyValues[i] = props[i].GetValue(entity, null);
                }
                // Values are filled in props order, which matches the column order created above.
                returnValue.Rows.Add(propertyValues);
            }
            return returnValue;
        }
    }
}
