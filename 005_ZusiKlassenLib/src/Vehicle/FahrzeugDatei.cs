using System.IO;
using System.Xml.Linq;

namespace ZusiKlassenLib.Vehicle
{
	/// <summary>
	/// A vehicle file (*.fzg)
	/// </summary>
	public class FahrzeugDatei : ZusiHauptDatei
	{
		/// <param name="filename">Full filename & path</param>
		public FahrzeugDatei(string filename) : base(filename, XDocument.Load(filename).Root, new string[0], new string[0]) { }

		/// <summary>
		/// The vehicle, once parsed
		/// </summary>
		public Fahrzeug Root { get; private set; }

		/// <summary>
		/// Read the vehicle; throws where the file holds none
		/// </summary>
		/// <param name="withVariants">Read the variants too</param>
		public void Parse(bool withVariants)
		{
			var x = Element.Element("Fahrzeug") ?? throw new InvalidDataException($"'{Path}' ist keine Fahrzeugdatei.");
			Root = new Fahrzeug(x, withVariants) { Parent = this };
		}
	}
}
