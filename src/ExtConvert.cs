using System;
using System.Reflection;

namespace ALMEVIA.PC
{
    /// <summary>  
    /// 安全转换有效性检查  
    /// </summary>  
    public static class ExtConvert
    {
        #region 整数转换

        /// <summary>  
        /// 转换为整数  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Int32</returns>  
        public static int ToInt(this object data)
        {
            if (data == null) return 0;

            // First try the text as a whole number: "42" returns here, while "3.6" or "1e3" fail
            // and fall through to the rounding path.
            if (int.TryParse(data.ToString(), out int result)) return result;

            try
            {
                return Convert.ToInt32(ToDouble(data, 0));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>  
        /// 转换为整数(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.Int32>，无法转换时为null</returns>  
        public static int? ToIntOrNull(this object data)
        {
            if (data == null) return null;

            // Unlike ToInt there is no rounding fallback, so "3.6" gives null here but 4 from
            // ToInt.
            if (int.TryParse(data.ToString(), out int result)) return result;

            return null;
        }

        /// <summary>  
        /// 转换为长整数  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Int64</returns>  
        public static long ToLong(this object data)
        {
            if (data == null) return 0;

            if (long.TryParse(data.ToString(), out long result)) return result;

            try
            {
                // Same rounding fallback as ToInt: "3.6" gives 4, and a double beyond the long
                // range throws OverflowException, which is caught as 0.
                return Convert.ToInt64(ToDouble(data, 0));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>  
        /// 转换为长整数(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.Int64>，无法转换时为null</returns>  
        public static long? ToLongOrNull(this object data)
        {
            if (data == null) return null;

            // Accepts whole-number text only, so "7.5" returns null.
            if (long.TryParse(data.ToString(), out long result)) return result;

            return null;
        }

        #endregion

        #region 浮点数转换

        /// <summary>  
        /// 转换为浮点数  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Double</returns>  
        public static double ToDouble(this object data)
        {
            if (data == null) return 0.00d;

            if (!double.TryParse(data.ToString(), out double result)) return 0.00d;

            return result;
        }

        /// <summary>  
        /// 转换为浮点数  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <param name="digits">小数位数</param>  
        /// <returns>System.Double</returns>  
        public static double ToDouble(this object data, int digits)
        {
            // Math.Round rounds half to even and accepts digits only from 0 to 15, throwing
            // ArgumentOutOfRangeException otherwise. For example, 1.25 at 1 digit gives 1.2.
            return Math.Round(data.ToDouble(), digits);
        }

        /// <summary>  
        /// 转换为浮点数(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.Double>，无法转换时为null</returns>  
        public static double? ToDoubleOrNull(this object data)
        {
            if (data == null) return null;

            if (double.TryParse(data.ToString(), out double result)) return result;

            return null;
        }

        #endregion

        #region 货币转换

        /// <summary>  
        /// 转换为货币  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Decimal</returns>  
        public static decimal ToDecimal(this object data)
        {
            if (data == null) return new decimal(0.00);

            if (!decimal.TryParse(data.ToString(), out decimal result)) return new decimal(0.00);

            return result;
        }

        /// <summary>  
        /// 转换为货币  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <param name="digits">小数位数</param>  
        /// <returns>System.Decimal</returns>  
        public static decimal ToDecimal(this object data, int digits)
        {
            // Decimal rounding is half to even with digits from 0 to 28: 2.345 at 2 digits gives
            // 2.34, and 2.355 gives 2.36.
            return Math.Round(data.ToDecimal(), digits);
        }

        /// <summary>  
        /// 转换为货币(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.Decimal>，无法转换时为null</returns>  
        public static decimal? ToDecimalOrNull(this object data)
        {
            if (data == null) return null;

            if (decimal.TryParse(data.ToString(), out decimal result)) return result;

            return null;
        }

        /// <summary>  
        /// 转换为货币(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <param name="digits">小数位数</param>  
        /// <returns>System.Nullable<System.Decimal>，无法转换时为null</returns>  
        public static decimal? ToDecimalOrNull(this object data, int digits)
        {
            decimal? result = data.ToDecimalOrNull();

            // Null and unparsable input stay null instead of being rounded as 0.
            if (result == null) return null;

            return Math.Round((decimal)result, digits);
        }

        /// <summary>  
        /// 转换为货币  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <param name="digits">小数位数</param>  
        /// <returns>System.Decimal</returns>  
        public static decimal ToMoney(this object data, int digits = 2)
        {
            // Same as ToDecimal(data, digits) with 2 places by default: "12.3456" gives 12.35, and
            // unparsable text gives 0.
            return Math.Round(data.ToDecimal(), digits);
        }

        #endregion

        #region 日期转换

        /// <summary>  
        /// 转换为日期  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.DateTime</returns>  
        public static DateTime ToDate(this object data)
        {
            if (data == null) return DateTime.MinValue;

            // DateTime.MinValue is the failure marker, so callers detect a failed parse by
            // comparing against it, not by catching an exception.
            if (!DateTime.TryParse(data.ToString(), out DateTime result)) return DateTime.MinValue;

            return result;
        }

        /// <summary>  
        /// 转换为日期(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.DateTime>，无法转换时为null</returns>  
        public static DateTime? ToDateOrNull(this object data)
        {
            if (data == null) return null;

            if (DateTime.TryParse(data.ToString(), out DateTime result)) return result;

            return null;
        }

        #endregion

        #region 布尔型转换

        /// <summary>  
        /// 转换为布尔型  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Boolean</returns>  
        public static bool ToBool(this object data)
        {
            if (data == null) return false;

            // The word table in GetBool is checked first, so "1", "yes" and "是" count as true even
            // though bool.TryParse rejects them.
            bool? res = GetBool(data);
            if (res.HasValue)
            {
                return res.Value;
            }
            // Then bool.TryParse accepts "True" or "false" in any letter case; any other text,
            // such as "2" or "y", ends as false.
            if (bool.TryParse(data.ToString(), out bool result)) return result;

            return false;

        }

        /// <summary>
        /// Trims and lower-cases the text, then maps "0", "1", "yes", "no" and the Chinese words
        /// for yes and no to a bool, for example " YES " gives true. Anything else returns null so
        /// the callers can fall back to bool.TryParse.
        /// </summary>
        private static bool? GetBool(this object data)
        {
            switch (data.ToString().Trim().ToLower())
            {
                case "0":
                    return false;
                case "1":
                    return true;
                case "是":
                    return true;
                case "否":
                    return false;
                case "yes":
                    return true;
                case "no":
                    return false;
                default:
                    return null;
            }


        }
        /// <summary>  
        /// 转换为布尔型(可空型)  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.Nullable<System.Boolean>，无法转换时为null</returns>  
        public static bool? ToBoolOrNull(this object data)
        {
            if (data == null) return null;

            bool? res = GetBool(data);

            if (res.HasValue)
            {
                return res.Value;

            }

            // Works like ToBool, but text that matches neither the word table nor bool.TryParse
            // gives null instead of false.
            if (bool.TryParse(data.ToString(), out bool result)) return result;

            return null;
        }

        #endregion

        #region 字符串转换

        /// <summary>  
        /// 转换为字符串  
        /// </summary>  
        /// <param name="data">值</param>  
        /// <returns>System.String</returns>  
        public static string ToString(this object data)
        {
            // Since object has its own parameterless ToString(), a call written as
            // value.ToString() binds to that instance method. This extension runs only when called
            // as ExtConvert.ToString(value), where it maps null to "" and trims the text.
            if (data == null)
            {
                return string.Empty;
            }
            return data.ToString().Trim();
        }

        #endregion

        #region 有效性判断（有效返回true）

        #region 判断提供的值是否为空

        /// <summary>  
        /// 判断提供的值是否为空(null或"")  
        /// </summary>  
        /// <param name="value">值</param>  
        /// <returns>bool</returns>   
        public static bool IsEmpty(this string value)
        {
            // Whitespace-only strings count as empty here, so "  " returns true.
            return string.IsNullOrWhiteSpace(value);
        }
        /// <summary>  
        /// 判断提供的值是否为空(null或"")  
        /// </summary>  
        /// <param name="value">值</param>  
        /// <returns>bool</returns>   
        public static bool IsEmpty(this Guid? value)
        {
            if (value == null) { return true; }
            // A non-null Guid? defers to the Guid overload, so both null and Guid.Empty count as
            // empty.
            return value.Value.IsEmpty();
        }

        /// <summary>  
        /// 判断提供的值是否为空(null或"")  
        /// </summary>  
        /// <param name="value">值</param>  
        /// <returns>bool</returns>   
        public static bool IsEmpty(this Guid value)
        {
            if (value == Guid.Empty)
            {
                return true;
            }
            return false;

        }

        /// <summary>  
        /// 判断提供的值是否为空(null或"")  
        /// </summary>  
        /// <param name="value">值</param>  
        /// <returns>bool</returns>  
        public static bool IsEmpty(this object value)
        {
            // This overload is chosen only when the static type is neither string nor Guid. A "  "
            // string held in an object variable returns false here, since only null and "" count,
            // while the string overload would return true.
            if (value == null)
            {
                return true;
            }
            else if (string.IsNullOrEmpty(value.ToString()))
            {
                return true;
            }
            return false;
        }
        #endregion


        #endregion

        //相同属性、同名复制
        public static T CopySameFieldsObject<T>(this T data, object source)
        {
            // A null target comes back untouched and source is never read. A null source with a
            // non-null target makes source.GetType() throw.
            if (data == null)
                return data;
            var sourceType = source.GetType();
            // Fields are looked up on the declared type T, not on the runtime type of data, so
            // fields that exist only on a subclass are left unfilled.
            var targetType = typeof(T);
            // For a struct T this boxes a copy, and SetValue writes into that box. The caller's
            // original struct therefore stays unchanged, and only the returned value carries the
            // copied fields.
            object o = data;
            // IgnoreCase lets a source field "Name" match a target field "name", and both public
            // and private instance fields are read.
            var fields = sourceType.GetFields(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var field in fields)
            {
                try
                {
                    // A name missing on T makes GetField return null, so the call throws
                    // NullReferenceException. A type mismatch makes SetValue throw
                    // ArgumentException. Both are swallowed, so that field is skipped and the loop
                    // goes on.
                    targetType.GetField(field.Name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, field.GetValue(source));
                }
                catch (Exception)
                {
                }
            }
            return (T)o;
        }
    }
}
