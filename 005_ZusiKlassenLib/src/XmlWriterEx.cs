using System;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib
{
	/// <summary>
	/// Extensions to XmlWriter class
	/// </summary>
	/// <remarks>
	/// All methods *have* to write in US culture to disk!
	/// </remarks>
	public static class XmlWriterEx
	{
		/// <summary>
		/// Write color attributes of RGBA or ARGB colors
		/// </summary>
		public static void WriteAttributeColor(this XmlWriter w, string localName, uint value)
		{
			// X8 always gives eight upper-case hex digits, zero-padded, so 0xFF00FF00 becomes
			// "FF00FF00". Byte order is passed through unchanged, so RGBA or ARGB is up to the
			// caller.
			w.WriteAttributeString(localName, String.Format("{0:X8}", value));
		}

		/// <summary>
		/// Write float attribute with optional rounding
		/// </summary>
		/// <param name="value">Value to write</param>
		/// <param name="decimals">Decimal places, <0 for full precision</param>
		public static void WriteAttributeFloat(this XmlWriter w, string localName, float value, int decimals)
		{
			// Math.Round works on double and the result is cast back to float. For example,
			// 1.23456f with 2 decimals gives "1.23" in en-US format.
			if (decimals >= 0)
				w.WriteAttributeString(localName, ((float)Math.Round(value, decimals)).ToString(XElementEx.EnUS));
			else
				w.WriteAttributeString(localName, String.Format(XElementEx.EnUS, "{0}", value));
		}

		/// <summary>
		/// Write double attribute with optional rounding
		/// </summary>
		/// <param name="value">Value to write</param>
		/// <param name="decimals">Decimal places, <0 for full precision</param>
		public static void WriteAttributeDouble(this XmlWriter w, string localName, double value, int decimals)
		{
			// Negative decimals skip rounding, because Math.Round throws for a negative digit
			// count.
			if (decimals >= 0)
				w.WriteAttributeString(localName, Math.Round(value, decimals).ToString(XElementEx.EnUS));
			else
				w.WriteAttributeString(localName, String.Format(XElementEx.EnUS, "{0}", value));
		}

		/// <summary>
		/// Write int attribute
		/// </summary>
		/// <param name="value">Value to write</param>
		public static void WriteAttributeInt(this XmlWriter w, string localName, int value)
		{
			w.WriteAttributeString(localName, value.ToString());
		}
	}
}
