using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib.Cab
{
	/// <summary>
	/// A point of a gauge's scale: value and needle angle in radians
	/// </summary>
	public class Bogen : ZusiObject, INotifyPropertyChanged
	{
		private float _winkel;
		private float _previewWinkel;

		public Bogen(XElement x) : base(x, new string[] { "Winkel" }, new string[0])
		{
			_winkel = _previewWinkel = (float?)x.Attribute("Winkel") ?? 0f;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public float Wert => (float?)Element.Attribute("Wert") ?? 0f;

		public float Winkel
		{
			get { return _winkel; }
			set { _winkel = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// The angle a repair would give
		/// </summary>
		public float PreviewWinkel
		{
			get { return _previewWinkel; }
			set { _previewWinkel = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// An angle of 0 is only written where the file had it
		/// </summary>
		protected override void SaveAttributes(XmlWriter writer)
		{
			if (_winkel != 0 || Element.Attribute("Winkel") != null)
				writer.WriteAttributeFloat("Winkel", _winkel, -1);
		}

		private void OnPropertyChanged([CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
