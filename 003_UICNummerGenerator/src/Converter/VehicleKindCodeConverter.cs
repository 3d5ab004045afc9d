/*
 * Converts a uint code of 90 or more into its offset from 90 for binding, e.g. 92 becomes 2, and
 * back by adding 90.
 */
using System;
using System.Windows.Data;

namespace UICNummerGenerator.Converter
{
    public class VehicleKindCodeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Codes below 90, including 0, map to 0.
            return (value is uint u && u >= 90U) ? (int)(u - 90U) : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not an int yields 0, not 90.
            return (uint)((value is int i) ? (i + 90) : 0);
        }
    }
}
