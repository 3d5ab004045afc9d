/*
 * Shows a float value as an angle and converts edits back: Convert passes it through
 * BrileLia.Trigonometry.Degrees and ConvertBack through Radians. Each result is then rounded
 * according to the binding's ConverterParameter. The value must be a boxed float, or the cast
 * throws.
 */
using System;
using System.Windows.Data;

namespace AnalogUhrStellen.Converter
{
  [ValueConversion(typeof(float), typeof(float))]
  public class RadiansConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return this.Round(BrileLia.Trigonometry.Degrees((float)value), parameter, false);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return this.Round(BrileLia.Trigonometry.Radians((float)value), parameter, true);
    }

    /// <summary>
    /// The parameter "a|b" gives decimal places: a for Convert, b for ConvertBack. For example,
    /// "2|4" rounds Convert to 2 places and ConvertBack to 4. A parameter that is null, empty, not
    /// of two parts or not an integer leaves the value unrounded.
    /// </summary>
    private float Round(float value, object parameter, bool back)
    {
      var parstring = parameter as string;
      if (!string.IsNullOrEmpty(parstring))
      {
        var pars = parstring.Split('|');
        if (pars.Length == 2)
        {
          int dec;
          if (int.TryParse((back ? pars[1] : pars[0]), out dec))
            return (float)Math.Round(value, dec);
        }
      }
      return value;
    }
  }
}
