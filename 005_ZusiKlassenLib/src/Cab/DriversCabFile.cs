using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	/// <summary>
	/// A cab file (*.ftd): Info and a "Fuehrerstand" element with the gauges somewhere inside
	/// </summary>
	public class DriversCabFile : ZusiHauptDatei
	{
		private readonly XElement _cab;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">Full filename & path</param>
		/// <param name="root">Root element of the file</param>
		public DriversCabFile(string path, XElement root) : base(path, root, new string[0], new string[] { "Fuehrerstand" })
		{
			_cab = root.Element("Fuehrerstand");
			BrokenInstruments = _cab.Descendants("Zeigerinstrument")
				.Select(x => new Zeigerinstrument(x) { Parent = this })
				.Where(z => z.IsAscendingArcSequenceBroken).ToList();
		}

		/// <summary>
		/// File name without folder
		/// </summary>
		public string Name => System.IO.Path.GetFileName(Path);

		/// <summary>
		/// The gauges that were broken when the file was read
		/// </summary>
		public List<Zeigerinstrument> BrokenInstruments { get; }

		public bool HasBrokenInstruments => BrokenInstruments.Count > 0;

		/// <summary>
		/// The cab element is written after Info
		/// </summary>
		protected override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			WriteNode(writer, _cab);
		}
	}
}
