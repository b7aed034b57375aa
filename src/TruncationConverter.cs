/*
 * Rounds double values to whole numbers for display and leaves every other value as it is.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Resources;
using System.Windows.Controls;
using System.Xml.Serialization;
using Microsoft.Phone.Shell;

namespace _16Puzzle
{
    public class TruncationConverter : IValueConverter 
    {// rounds double to the nearest whole value e.g. 5.789 => 6
        public object Convert(object value, Type targetType, object parameter,
    CultureInfo culture)
        {
            if (value is double)
            {
                // The result is still a double. Halves round to even, so 4.5 becomes 4 and 5.5
                // becomes 6.
                return Math.Round((double)value);
            }
            else
                return value;
        }
        /// <summary>
        /// Values pass back unrounded.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }
    }
}
