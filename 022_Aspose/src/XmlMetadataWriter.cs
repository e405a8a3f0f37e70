/*
 * Holds output settings, pending entries and tags for writing font metadata as XML, and runs
 * Initialize as soon as it is constructed.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal sealed partial class XmlMetadataWriter
{
	private FontFile fontFile;

	private XmlWriter escapingXmlTextWriter;

	private MemoryStream escapingMemoryStream;

	public bool IncludeHeader;

	public bool IncludeFooter;

	public bool UseTabs;

	public bool UseAttributes;

	private string currentName;

	private string currentValue;

	private PairAdjustmentTable pairAdjustments;

	private bool initialized;

	private List<XmpEntry> entries = new List<XmpEntry>();

	/// <summary>
	/// Keyed and sorted by tag number, so iteration visits tags in ascending order.
	/// </summary>
	private SortedDictionary<uint, string> tags = new SortedDictionary<uint, string>();

	private static Encoding encoding = Encoding.UTF8;

	public XmlMetadataWriter(FontFile image)
	{
		fontFile = image;
		Initialize();
	}

	/// <summary>
	/// Name, value and 16-bit tag for one pending entry.
	/// </summary>
	private struct XmpEntry
	{
		public string Name;

		public string Value;

		public short Tag;

		public XmpEntry(string name, string value, short tag)
		{
			Name = name;
			Value = value;
			Tag = tag;
		}
	}
}
