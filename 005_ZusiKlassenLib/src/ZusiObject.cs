using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib
{
	/// <summary>
	/// Base class of an object read from a Zusi file
	/// </summary>
	/// <remarks>
	/// The object keeps the element it was read from. Derived classes read and write the attributes
	/// and elements of their known lists; every other attribute and element is written back as it
	/// was, in its place. An object stands in for its element wherever that element is written.
	/// </remarks>
	public class ZusiObject
	{
		private readonly string[] _knownAttributes;
		private readonly string[] _knownElements;
		private bool _isDirty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="x">XML data of element, null for an element the file lacks</param>
		/// <param name="knownAttributes">list of known attribute names</param>
		/// <param name="knownElements">List of known sub-element names</param>
		public ZusiObject(XElement x, string[] knownAttributes, string[] knownElements)
		{
			Element = x;
			_knownAttributes = knownAttributes;
			_knownElements = knownElements;
			x?.AddAnnotation(this);
		}

		/// <summary>
		/// The object this one belongs to
		/// </summary>
		public ZusiObject Parent { get; internal set; }

		/// <summary>
		/// Changed since read or last saved
		/// </summary>
		public bool IsDirty { get { return GetIsDirty(); } protected set { _isDirty = value; } }

		/// <summary>
		/// XML data of element
		/// </summary>
		protected XElement Element { get; }

		/// <summary>
		/// Combines two name lists, each name once
		/// </summary>
		public static string[] MergeArrays(string[] a, string[] b)
		{
			return a.Union(b).ToArray();
		}

		/// <summary>
		/// Write the element with all its content; this clears <see cref="IsDirty"/>
		/// </summary>
		public void Save(XmlWriter writer)
		{
			if (Element == null)
				return;
			writer.WriteStartElement(Element.Name.LocalName);
			SaveAttributes(writer);
			foreach (var a in Element.Attributes().Where(a => !_knownAttributes.Contains(a.Name.LocalName)))
				writer.WriteAttributeString(a.Name.LocalName, a.Name.NamespaceName, a.Value);
			SaveElements(writer);
			writer.WriteEndElement();
			_isDirty = false;
		}

		/// <summary>
		/// Write the known attributes
		/// </summary>
		protected virtual void SaveAttributes(XmlWriter writer)
		{
		}

		/// <summary>
		/// Write the content; known elements are left to derived classes
		/// </summary>
		protected virtual void SaveElements(XmlWriter writer)
		{
			foreach (var node in Element.Nodes())
				if (!(node is XElement e && _knownElements.Contains(e.Name.LocalName)))
					WriteNode(writer, node);
		}

		/// <summary>
		/// Dirty when this object or any object read from its content is
		/// </summary>
		protected virtual bool GetIsDirty()
		{
			return _isDirty || (Element != null && Element.Descendants().Any(d => d.Annotation<ZusiObject>()?._isDirty == true));
		}

		/// <summary>
		/// Write a node as it was read, each object in it standing in for its element
		/// </summary>
		protected static void WriteNode(XmlWriter writer, XNode node)
		{
			var e = node as XElement;
			if (e == null)
				node.WriteTo(writer);
			else if (e.Annotation<ZusiObject>() is ZusiObject o)
				o.Save(writer);
			else
			{
				writer.WriteStartElement(e.Name.LocalName, e.Name.NamespaceName);
				foreach (var a in e.Attributes())
					writer.WriteAttributeString(a.Name.LocalName, a.Name.NamespaceName, a.Value);
				foreach (var child in e.Nodes())
					WriteNode(writer, child);
				writer.WriteEndElement();
			}
		}
	}
}
