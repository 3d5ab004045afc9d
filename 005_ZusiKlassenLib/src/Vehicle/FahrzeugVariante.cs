using System.Xml.Linq;

namespace ZusiKlassenLib.Vehicle
{
	/// <summary>
	/// A variant of a vehicle
	/// </summary>
	public class FahrzeugVariante : ZusiObject
	{
		public FahrzeugVariante(XElement x) : base(x, new string[0], new string[0])
		{
			var grunddaten = x.Element("Grunddaten");
			Grunddaten = grunddaten == null ? null : new Grunddaten(grunddaten) { Parent = this };
		}

		/// <summary>
		/// Class designation, e.g. "BR 101" or "Bpmz"
		/// </summary>
		public string BR => (string)Element.Attribute("BR");

		public string Beschreibung => (string)Element.Attribute("Beschreibung");

		public Grunddaten Grunddaten { get; }
	}

	/// <summary>
	/// Basic data of a vehicle variant
	/// </summary>
	public class Grunddaten : ZusiObject
	{
		public Grunddaten(XElement x) : base(x, new string[0], new string[0])
		{
			MaxSpeed = (float?)x.Attribute("vMax") ?? 0f;
		}

		/// <summary>
		/// Top speed in m/s
		/// </summary>
		public float MaxSpeed { get; }
	}
}
