using System.Xml.Linq;

namespace ZusiKlassenLib.Common
{
	/// <summary>
	/// An "AutorEintrag" of a file's Info block
	/// </summary>
	public class AuthorEntry : ZusiObject
	{
		public AuthorEntry(XElement x) : base(x, new string[0], new string[0]) { }

		public string AuthorName => (string)Element.Attribute("AutorName");
	}
}
