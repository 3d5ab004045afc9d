using System.Xml.Linq;

namespace ZusiKlassenLib
{
	/// <summary>
	/// An object whose names are not handled yet: it writes all its attributes and elements back
	/// as they were read.
	/// </summary>
	public class ZusiGenericObject : ZusiObject
	{
		/// <summary>
		/// Number of objects made for an element the file lacks
		/// </summary>
		public static int EmptyObjects { get; private set; }

		public ZusiGenericObject(XElement x, string[] knownAttributes, string[] knownElements) : base(x, new string[0], new string[0])
		{
			if (x == null)
				EmptyObjects++;
		}
	}
}
