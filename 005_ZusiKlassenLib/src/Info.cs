using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZusiKlassenLib.Common;

namespace ZusiKlassenLib
{
	/// <summary>
	/// The "Info" block of a Zusi file
	/// </summary>
	public class Info : ZusiObject
	{
		public Info(XElement x) : base(x ?? new XElement("Info"), new string[0], new string[0])
		{
			AuthorEntries = Element.Elements("AutorEintrag").Select(e => new AuthorEntry(e) { Parent = this }).ToList();
		}

		public List<AuthorEntry> AuthorEntries { get; }

		/// <summary>
		/// Add an author entry behind the others
		/// </summary>
		public void AddAuthorEntry(string authorName)
		{
			var x = new XElement("AutorEintrag", new XAttribute("AutorName", authorName));
			Element.Add(x);
			AuthorEntries.Add(new AuthorEntry(x) { Parent = this });
			IsDirty = true;
		}
	}
}
