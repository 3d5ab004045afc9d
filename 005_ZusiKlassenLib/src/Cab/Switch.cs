/*
 * Supplies the attribute and element names shared by cab switches, and merges them with a derived
 * class's names before ZusiGenericObject receives them.
 */
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	public class Switch : ZusiGenericObject
	{
		public Switch(XElement x, string[] knownAttributes, string[] knownElements) : base(x, MergeArrays(knownAttributes, _knownAttribs), MergeArrays(knownElements, _knownElems)) { }

		private static string[] _knownAttribs = new string[] { "Taster", "FktName", "Tastaturzuordnung", "NameSchalter", "NameLM" };
		private static string[] _knownElems = new string[] { "RastSound"};
	}
}
