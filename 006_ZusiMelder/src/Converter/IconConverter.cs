/*
 * WPF value converter that maps an Aspect to an icon loaded once from the application's packed
 * resources. The static constructor fills a four-slot array indexed by the enum's integer value,
 * and Convert only looks the aspect up there. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZusiMelder.Converter
{
	/// <summary>
	/// Converts an <see cref="Aspect"/> to an <see cref="ImageSource"/>
	/// </summary>
	[ValueConversion(typeof(Aspect), typeof(ImageSource))]
	public class IconConverter : IValueConverter
	{
		#region Class fields

		/// <summary>
		/// The length must match the number of Aspect members, because Convert indexes the array
		/// directly with the enum's integer value.
		/// </summary>
		private static readonly BitmapImage[] _images = new BitmapImage[4];
		#endregion


		#region Constructor & Destructor

		static IconConverter()
		{
			// Load all bitmaps
			_images[(int) Aspect.VR0] = GetImage(@"zusimelder_vr0.ico");
			_images[(int) Aspect.VR2a] = GetImage(@"zusimelder_vr2a.ico");
			_images[(int) Aspect.VR2b] = GetImage(@"zusimelder_vr2b.ico");
			_images[(int) Aspect.VR1] = GetImage(@"zusimelder_vr1.ico");
		}

		#endregion


		#region Methods

		private static BitmapImage GetImage(string name)
		{
			var image = new BitmapImage();

			try
			{
				image.BeginInit();
				image.UriSource = new Uri($@"pack://application:,,,/Resources/{name}");
				// OnLoad decodes the whole image at EndInit, so the resource stream is not kept
				// open afterwards.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.EndInit();
			}
			catch  {} // Fail silently

			// When loading throws, the partly initialised image is still returned, so every slot
			// of the array holds an object.
			return image;
		}

		#endregion


		#region IValueConverter implementation
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var aspect = value as Aspect?;

			// Any value that is not a boxed Aspect, null included, yields null. For example, VR2b
			// gives slot 2, the zusimelder_vr2b icon.
			return aspect == null ? null : _images[(int) aspect];
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
