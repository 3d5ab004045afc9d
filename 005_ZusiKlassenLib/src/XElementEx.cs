using System.Globalization;

namespace ZusiKlassenLib
{
	/// <summary>
	/// Helpers for reading and writing XML data
	/// </summary>
	public static class XElementEx
	{
		/// <summary>
		/// Zusi files hold numbers in US format
		/// </summary>
		public static readonly CultureInfo EnUS = CultureInfo.GetCultureInfo("en-US");
	}
}
