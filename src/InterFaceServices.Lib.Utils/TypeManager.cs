/*
 * Reflection helpers for mapping data to objects: listing a type's public instance properties and
 * converting a raw value to a property's type. ChangeType unwraps Nullable<T> first. It then
 * handles images, enums and values already of the target type, and otherwise falls back to
 * Convert.ChangeType.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;

namespace InterFaceServices.iService.Utils
{
    public class TypeManager
    {
        /// <summary>
        /// 获取所有属性
        /// </summary>
        public static PropertyInfo[] GetProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty);
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        public static object ChangeType(object value, Type conversionType)
        {
            // Both null and DBNull become null, so a missing cell sets no value.
            if (value == null || value is DBNull) return null;
            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                NullableConverter nullableConverter = new NullableConverter(conversionType);
                conversionType = nullableConverter.UnderlyingType;
            }
            // The match is on the type name in any letter case; a value that is not a byte array
            // or not a readable image yields null.
            if (conversionType.Name.ToUpper() == "IMAGE")
            {
                byte[] bit = value as byte[];
                try
                {
                    return Image.FromStream(new System.IO.MemoryStream(bit));
                }
                catch
                {
                    return null;
                }
            }
            else if (conversionType.IsEnum)
            {
                // Parsing ignores case and accepts either a member name or its numeric value as
                // text; an unknown name throws ArgumentException.
                return Enum.Parse(conversionType, value.ToString(), true);
            }
            else if (conversionType.IsInstanceOfType(value))
                return value;
            else
                return Convert.ChangeType(value is IConvertible ? value : value.ToString(), conversionType);
        }
    }
}
