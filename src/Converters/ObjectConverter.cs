/*
 * Binding converter that compares the bound value, as lowercase text, with a colon-separated
 * parameter and returns one of two strings from it. ConvertBack maps the match string back to the
 * source value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace ALMEVIA.PC.Converters
{
    public class ObjectConverter : IValueConverter
    {
        /// <summary>
        /// 传输参数规则 binding = 源值 : 源值相等返回的值 : 源值不相等返回的值“
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter, false is returned instead of a string.
            if (parameter == null)
            {
                return false;
            }
            // Both value and parameter are lowercased, so matching ignores case and results come
            // back lowercase. With parameter "A|B:Visible:Hidden" and value "b", the result is
            // "visible".
            var ExtendParameter = parameter.ToString().ToLower().Split(':');
            if (value == null)
            {
                // A null value always takes the mismatch branch.
                return ExtendParameter[2];
            }
            if (ExtendParameter[0].Contains("|"))
            {
                if (!ExtendParameter[0].Split('|').Contains(value.ToString().ToLower()))
                {
                    return ExtendParameter[2];
                }
                return ExtendParameter[1];
            }
            if (!ExtendParameter[0].Equals(value.ToString().ToLower()))
            {
                return ExtendParameter[2];
            }
            return ExtendParameter[1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var ExtendParameter = parameter.ToString().ToLower().Split(':');
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            var o = value.ToString().ToLower();
            if (o != ExtendParameter[1])
            {
                return DependencyProperty.UnsetValue;
            }
            // With alternatives, the first one is returned, so "a|b" maps back to "a".
            if (!ExtendParameter[0].Contains('|'))
            {
                return ExtendParameter[0];
            }
            return ExtendParameter[0].Split('|')[0];
        }
    }
}
