using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ALMEVIA.PC.Converters
{
    /// <summary>
    /// bool类型转换为visibility
    /// </summary>
    public sealed class BoolToVisibilityConverter : IValueConverter
    {
        ///<summary>
        ///        Converts a value.
        ///
        ///</summary>
        ///<returns>
        ///A converted value. If the method returns null, the valid null value is used.
        ///</returns>
        ///
        ///<param name="value">The value produced by the binding source.</param>
        ///<param name="targetType">The type of the binding target property.</param>
        ///<param name="parameter">The converter parameter to use.</param>
        ///<param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null counts as false and collapses the element.
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // A real bool maps true to Visible and false to Collapsed, so hidden elements take no
            // layout space.
            if (value is bool)
            {
                var isVisible = (bool)value;
                switch (isVisible)
                {
                    case true:
                        {
                            return Visibility.Visible;
                        }
                    case false:
                        {
                            return Visibility.Collapsed;
                        }
                }
            }
            // Strings are compared case-insensitively, so "True" and "FALSE" work; any other
            // string falls through to false.
            if (value is string)
            {
                switch (value.ToString().ToLower())
                {
                    case "true":
                        {
                            return Visibility.Visible;
                        }
                    case "false":
                        {
                            return Visibility.Collapsed;
                        }
                }
            }
            // Any other type also counts as false.
            return Visibility.Collapsed;
        }

        ///<summary>
        ///        Converts a value.
        ///
        ///</summary>
        ///<returns>
        ///A converted value. If the method returns null, the valid null value is used.
        ///</returns>
        ///
        ///<param name="value">The value that is produced by the binding target.</param>
        ///<param name="targetType">The type to convert to.</param>
        ///<param name="parameter">The converter parameter to use.</param>
        ///<param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding using this converter throws.
            throw new NotSupportedException();
        }
    }
}
