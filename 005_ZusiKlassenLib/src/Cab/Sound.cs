using System.Collections.Generic;
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	/// <summary>
	/// Base class for a "Sound" element
	/// </summary>
	public class Sound : ZusiGenericObject
	{
		/// <summary>
		/// A plain Sound uses only its own attribute and element lists.
		/// </summary>
		public Sound(XElement x) : base(x, SoundAttribs, SoundElems) { }

		/// <summary>
		/// Constructor optimized for derived classes
		/// </summary>
		/// <remarks>
		/// This constructor combines the arrays of its own known attributes and elements with those
		/// of its derived classes, thus ensuring we only have these lists once in the source code
		/// </remarks>
		/// <param name="x">XML data of element</param>
		/// <param name="knownAttributes">List of known attributes, to be combined with this class' list</param>
		/// <param name="knownElements">List of known elements, to be combined with this class' list</param>
		public Sound(XElement x, string[] knownAttributes, string[] knownElements) : base(x, MergeArrays(knownAttributes, SoundAttribs), MergeArrays(knownElements, SoundElems)) { }

		/// <summary>
		/// These static lists are shared by all instances. Derived classes get them merged into
		/// their own lists.
		/// </summary>
		private static string[] SoundAttribs = new string[] { "Loop", "Lautstaerke", "PosAnlauf", "PosAuslauf" };
		private static string[] SoundElems = new string[] { "Datei" };
	}
}
