using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.IO;

namespace ZusiKlassenLib
{
    /// <summary>
    /// Base class for a top-level Zusi XML element
    /// </summary>
    public class ZusiHauptDatei : ZusiObject
    {
        private string _path;

        /// <summary>
        /// Full filename & path
        /// </summary>
        public string Path { get { return _path; } set { SetPath(value); } }

        protected Info _info;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="path">Full filename & path</param>
		/// <param name="x">XML data of element</param>
        /// <param name="knownAttributes">list of known attribute names</param>
		/// <param name="knownElements">List of known sub-element names</param>
		public ZusiHauptDatei(string path, XElement x, string[] knownAttributes, string[] knownElements) : base(x, knownAttributes, MergeArrays(knownElements, new string[] { "Info" }))
        {
			_path = path;
			_info = new Info(x.Element("Info"));
		}

		/// <summary>
		/// Write file
		/// </summary>
		/// <param name="fname">Filename to write to</param>
		public void Save(string fname)
		{
			// FileMode.Create overwrites an existing file. FileShare.Read lets other readers open
			// it while it is being written.
			using (FileStream fs = new FileStream(fname, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				XmlWriterSettings xws = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true, OmitXmlDeclaration = false };
				using (XmlWriter writer = XmlWriter.Create(fs, xws))
				{
					// true writes standalone="yes" into the XML declaration.
					writer.WriteStartDocument(true);
					base.Save(writer);
					writer.WriteEndDocument();
					writer.Flush();
				}
			}
		}

		/// <summary>
		/// Add an author entry naming the running program to Info, once per file; a host
		/// without an entry assembly is named by the assembly that asks
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddMyAuthorEntry()
		{
			var program = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
			string name = program.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? program.GetName().Name;
			if (!_info.AuthorEntries.Any(a => a.AuthorName == name))
				_info.AddAuthorEntry(name);
		}

		/// <summary>
		/// A change inside the Info block alone also marks the whole file as dirty.
		/// </summary>
		protected override bool GetIsDirty()
		{
			if (base.GetIsDirty())
				return true;
			return _info.IsDirty;
		}

		/// <summary>
		/// Info is written after all elements written by the base class.
		/// </summary>
		protected override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			_info.Save(writer);
		}

        /// <summary>
        /// Set the path, but *don't* set <see cref="ZusiObject.IsDirty"/>
        /// </summary>
        /// <param name="value">New file name</param>
        protected virtual void SetPath(string value)
        {
            _path = value;
        }
	}
}
