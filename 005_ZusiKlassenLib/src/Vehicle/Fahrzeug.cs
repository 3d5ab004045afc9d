using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZusiKlassenLib.Vehicle
{
	/// <summary>
	/// The "Fahrzeug" element of a vehicle file
	/// </summary>
	public class Fahrzeug : ZusiObject
	{
		/// <param name="x">XML data of element</param>
		/// <param name="withVariants">Read the variants too</param>
		public Fahrzeug(XElement x, bool withVariants) : base(x, new string[0], new string[0])
		{
			Kind = (VehicleKind)Enum.Parse(typeof(VehicleKind), (string)x.Attribute("Fahrzeugtyp") ?? "None");
			Varianten = withVariants ? x.Elements("FahrzeugVariante").Select(v => new FahrzeugVariante(v) { Parent = this }).ToList() : new List<FahrzeugVariante>();
		}

		public string Name => (string)Element.Attribute("Name");

		/// <summary>
		/// Country name, e.g. "Deutschland"
		/// </summary>
		public string Country => (string)Element.Attribute("Land");

		/// <summary>
		/// Names of <see cref="VehicleKind"/>, separated by commas
		/// </summary>
		public VehicleKind Kind { get; }

		public List<FahrzeugVariante> Varianten { get; }
	}
}
