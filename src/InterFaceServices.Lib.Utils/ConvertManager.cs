/*
 * Extension methods that turn loosely typed values into numbers, dates, booleans and trimmed
 * strings without throwing, plus an age calculator. Each converter calls ToString on the value and
 * TryParse on that text. It returns a default of 0, DateTime.MinValue or false when the value is
 * null or does not parse.
 */
using System;

namespace InterFaceServices.iService.Utils
{
    public static class ConvertManager
    {
        /// <summary>
        /// 将object转为int类型
        /// </summary>
        public static int ToIntFormat(this object obj)
        {
            if (obj == null) return 0;
            int returnValue;
            // Only integral text parses; "12.5" or a number beyond the int range yields 0.
            return int.TryParse(obj.ToString(), out returnValue) ? returnValue : 0;
        }
        /// <summary>
        /// 将object转为decimal类型
        /// </summary>
        public static decimal ToDecimalFormat(this object obj)
        {
            if (obj == null) return 0;
            decimal returnValue;
            return decimal.TryParse(obj.ToString(), out returnValue) ? returnValue : 0;
        }
        /// <summary>
        /// 将object转为float类型
        /// </summary>
        public static float ToFloatFormat(this object obj)
        {
            if (obj == null) return 0;
            float returnValue;
            return float.TryParse(obj.ToString(), out returnValue) ? returnValue : 0;
        }
        /// <summary>
        /// 将字符串转化为DateTime
        /// 如果无法无法转换返回DateTime.MinValue
        /// </summary>
        public static DateTime ToDateTimeFormat(this object value)
        {
            if (value == null) return DateTime.MinValue;
            DateTime returnValue;
            return DateTime.TryParse(value.ToString(), out returnValue) ? returnValue : DateTime.MinValue;
        }

        /// <summary>
        /// 将字符串转为Bool类型
        /// 如果value为空或者无法转换为 false
        /// </summary>
        public static bool ToBooleanFormat(this object value)
        {
            if (value == null) return false;
            bool returnValue;
            // bool.TryParse accepts only "true" or "false" in any letter case, so "1" or "yes"
            // give false.
            return bool.TryParse(value.ToString(), out returnValue) ? returnValue : false;
        }
        /// <summary>
        /// 处理字符串两端空格
        /// </summary>
        public static string NullTrim(this string value)
        {
            // Null and empty both map to string.Empty, so callers never receive null.
            return string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
        }

        /// <summary>
        /// 根据出生日期计算年龄
        /// </summary>
        public static string ToAgeString(this DateTime birthday)
        {
            DateTime now = DateTime.Now;
            int age = now.Year - birthday.Year;
            // A birth year after the current year returns a message string, not a number, so
            // callers cannot assume numeric output.
            if (age < 0) return "出生日期不能大于当前日期";
            // A birthday in the current year returns "0" at once, even when the date lies later
            // this year.
            if (age == 0) return "0";
            // Example: born in June of some year, today is March twenty-four years later; age
            // starts at 24, the birthday moved forward 24 years is still ahead of now, so 23 is
            // returned.
            if (now.CompareTo(birthday.AddYears(age)) < 0) age--;
            return age.ToString();
        }
    }
}
