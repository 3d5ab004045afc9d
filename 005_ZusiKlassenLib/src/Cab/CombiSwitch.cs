/*
 * Describes a combined switch: its own attribute names and the "Raste" element name go to Switch,
 * which adds the names shared by all switches.
 */
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	/// <summary>
	/// Combined up/mid/down switches
	/// </summary>
	public class CombiSwitch : Switch
	{
		public CombiSwitch(XElement x) : base(x, _knownAttribs, _knownElems) { }

		private static string[] _knownAttribs = { "Grundstellung", "NameSchalter", "FedertUnten", "Grundstellung", "FedertOben", "Mittelposition" };
		private static string[] _knownElems = { "Raste" };
	}
}
