/*
 * Reads and writes the metadata of an EPUB package held in a zip stream. The first read or write
 * finds the package document through META-INF/container.xml, loads it, and caches it together with
 * its metadata element. Every later call works on that cached XML. ReadPackage2 and ReadDublinCore
 * turn the metadata into property packages. WritePackage and WriteDublinCore edit the cached XML
 * and then write the whole package document back into its zip entry. Prefix declarations on the
 * root element are parsed and remapped so that meta elements can be matched on read and, for major
 * version 3 or higher, declared again on write.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Ebook;
using GalnoRas.Metadata.Standards.DublinCore;

internal sealed class EpubMetadataFile : ZipArchiveReader
{
	private readonly ZipEntryHelper _zipHelper;

	private readonly DublinCoreXmlMapper _dublinCoreMapper;

	/// <summary>
	/// Holds the encoding name that both write paths stamp into the XML declaration before saving.
	/// Encoding.UTF8.WebName gives "utf-8".
	/// </summary>
	private readonly string _encodingName;

	/// <summary>
	/// Maps a prefix to its namespace URI. Any prefix listed here is reserved: a declared prefix
	/// with the same name but a different URI gets renamed in BuildPrefixMap.
	/// </summary>
	private readonly Dictionary<string, string> _defaultPrefixes;

	/// <summary>
	/// These four fields stay null until EnsurePackageLoaded fills them. After that they are reused
	/// for the lifetime of the instance.
	/// </summary>
	private XmlDocument _packageDocument;

	private XmlNode _metadataNode;

	private string _packageDirectory;

	private string _packagePath;

	private EpubMetadataFile(Stream stream, ZipEntryHelper zip, DublinCoreXmlMapper dublinCoreMapper)
		: base(stream)
	{
		_encodingName = Encoding.UTF8.WebName;
		_defaultPrefixes = new Dictionary<string, string> { 
		{
			"dcterms",
			"http://purl.org/dc/terms/"
		} };
		_zipHelper = zip;
		_dublinCoreMapper = dublinCoreMapper;
	}

	/// <summary>
	/// A file counts as an EPUB only if the zip check passes and a "mimetype" entry exists whose
	/// decoded text equals "application/epub+zip" exactly. Any extra characters, such as a trailing
	/// newline, make it return false.
	/// </summary>
	public override bool IsZipFile()
	{
		if (!base.IsZipFile())
		{
			return false;
		}
		// The stream is rewound before each entry extraction because earlier reads may have left
		// it at another position.
		ActiveStream().Seek(0L, SeekOrigin.Begin);
		using (MemoryStream memoryStream = _zipHelper.ExtractEntry(ActiveStream(), "mimetype", false))
		{
			if (memoryStream == null)
			{
				return false;
			}
			string content = GetConverter().arhb(memoryStream.ToArray());
			return "application/epub+zip" == content;
		}
	}

	/// <summary>
	/// Splits the prefix attribute on a colon followed by whitespace, or on whitespace alone, then
	/// takes the tokens in pairs. For example, "a: X b: Y" gives a→X and b→Y. A trailing token with
	/// no partner is ignored, and a repeated prefix keeps its last URI.
	/// </summary>
	private Dictionary<string, string> ParsePrefixes(XmlElement element)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string attributeValue = XmlHelpers.GetAttributeValue(element, "prefix");
		if (attributeValue != null)
		{
			string[] array = Regex.Split(attributeValue, ":\\s+|\\s+");
			for (int i = 0; i < array.Length; i += 2)
			{
				if (i + 1 < array.Length)
				{
					string key = array[i].Trim();
					string value = array[i + 1].Trim();
					dictionary[key] = value;
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Builds the reverse map, from namespace URI to prefix. The default dcterms entry goes in
	/// first and takes precedence. A declared prefix whose URI is already mapped is skipped. A
	/// declared prefix that reuses a default name for a different URI gets a number appended; for
	/// example, "dcterms" becomes "dcterms1", or "dcterms2" if "dcterms1" is also declared.
	/// </summary>
	private Dictionary<string, string> BuildPrefixMap(Dictionary<string, string> prefixes)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> item in _defaultPrefixes)
		{
			dictionary[item.Value] = item.Key;
		}
		foreach (KeyValuePair<string, string> item2 in prefixes)
		{
			string key = item2.Key;
			string value = item2.Value;
			if (!dictionary.ContainsKey(value))
			{
				string text = key;
				if (_defaultPrefixes.ContainsKey(text))
				{
					int num = 0;
					do
					{
						text = $"{key}{++num}";
					}
					while (_defaultPrefixes.ContainsKey(text) || prefixes.ContainsKey(text));
				}
				dictionary.Add(value, text);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Only meta elements whose rmi() is null or empty become text properties. After them come the
	/// cover image, the root version attribute and the unique identifier, each set only when
	/// present.
	/// </summary>
	public EpubPackage ReadPackage2()
	{
		EnsurePackageLoaded();
		EpubPackage epubPackage = new EpubPackage();
		string xpath = XmlHelpers.BuildXPath(new[] { "http://www.idpf.org/2007/opf", "meta" });
		XmlNodeList xmlNodeList = _metadataNode.SelectNodes(xpath);
		if (xmlNodeList != null)
		{
			Dictionary<string, string> dictionary = ParsePrefixes(_packageDocument.DocumentElement);
			Dictionary<string, string> prefixes = BuildPrefixMap(dictionary);
			{
				foreach (XmlNode item in xmlNodeList)
				{
					MetaElement3 metadataItem = new MetaElement3(item, dictionary, prefixes);
					if (string.IsNullOrEmpty(metadataItem.rmi()))
					{
						epubPackage.SetTextProperty(metadataItem.rmg(), metadataItem.rmh());
					}
				}
			}
		}
		EpubCoverExtractor coverExtractor = new EpubCoverExtractor(ActiveStream(), _packageDocument, _packageDirectory);
		byte[] array = coverExtractor.GetCoverBytes();
		if (array != null)
		{
			epubPackage.SetCoverImage(array);
		}
		string text = XmlHelpers.GetAttributeValue(_packageDocument.DocumentElement, "version");
		if (text != null)
		{
			epubPackage.SetVersion(text);
		}
		// The root's unique-identifier attribute names the id of a dc:identifier element. The
		// first element with that id and non-empty text supplies the package's unique identifier.
		string id = XmlHelpers.GetAttributeValue(_packageDocument.DocumentElement, "unique-identifier");
		if (id != null)
		{
			xpath = string.Format("*[namespace-uri()='{0}' and local-name()='{1}']", "http://purl.org/dc/elements/1.1/", "identifier");
			XmlNode xmlNode = null;
			XmlNodeList identifierNodes = _metadataNode.SelectNodes(xpath);
			if (identifierNodes != null)
			{
				foreach (XmlNode candidate in identifierNodes)
				{
					if (candidate.Attributes?["id"]?.Value == id)
					{
						xmlNode = candidate;
						break;
					}
				}
			}
			if (xmlNode != null && !string.IsNullOrEmpty(xmlNode.InnerText))
			{
				epubPackage.SetUniqueIdentifier(xmlNode.InnerText);
			}
		}
		return epubPackage;
	}

	/// <summary>
	/// Existing meta elements are visited from last to first. An element whose name matches a
	/// string property is rewritten and replaced in place. Any other element with an empty rmi() is
	/// removed, while elements with a non-empty rmi() are left as they are.
	/// </summary>
	public void WritePackage(EpubPackage epubPackage)
	{
		EnsurePackageLoaded();
		XmlElement documentElement = _packageDocument.DocumentElement;
		Dictionary<string, string> dictionary = ParsePrefixes(documentElement);
		Dictionary<string, string> prefixes = BuildPrefixMap(dictionary);
		UniqueSet<string> updatedNames = new UniqueSet<string>();
		UniqueSet<string> usedPrefixes = new UniqueSet<string>();
		// GetMajorVersion returns -1 for a null or unparsable version, so such packages take the
		// same branches as version 2 and earlier.
		int num = GetMajorVersion(epubPackage.Version);
		string xpath = XmlHelpers.BuildXPath(new[] { "http://www.idpf.org/2007/opf", "meta" });
		XmlNodeList xmlNodeList = _metadataNode.SelectNodes(xpath);
		if (xmlNodeList != null)
		{
			for (int i = xmlNodeList.Count - 1; i >= 0; i--)
			{
				MetaElement3 metadataItem = new MetaElement3(xmlNodeList[i], dictionary, prefixes);
				if (epubPackage.Contains(metadataItem.rmg()) && epubPackage[metadataItem.rmg()].Value.Type == MetadataPropertyType.String)
				{
					metadataItem.rmh((string)epubPackage[metadataItem.rmg()].Value.RawValue);
					_metadataNode.ReplaceChild(metadataItem.rmm(), xmlNodeList[i]);
					// The name is recorded so that the append loop below does not add a second
					// element for a property that was already updated in place.
					updatedNames.TryAdd(metadataItem.rmg());
					if (metadataItem.rmj() != null)
					{
						usedPrefixes.TryAdd(metadataItem.rmj());
					}
				}
				else if (string.IsNullOrEmpty(metadataItem.rmi()))
				{
					_metadataNode.RemoveChild(xmlNodeList[i]);
				}
			}
		}
		foreach (MetadataProperty property in epubPackage)
		{
			// A property is appended only if it has a descriptor granting Add access, was not
			// updated above, and holds a string.
			if (property.Descriptor == null || (property.Descriptor.AccessLevel & PropertyAccessLevels.Add) == PropertyAccessLevels.None || updatedNames.Contains(property.Name) || property.Value.Type != MetadataPropertyType.String)
			{
				continue;
			}
			MetaElement3 metadataItem2 = ((num > 2) ? MetaElement3.rmg(property.Name, (string)property.Value.RawValue, _packageDocument) : MetaElement3.rmh(property.Name, (string)property.Value.RawValue, _packageDocument));
			_metadataNode.AppendChild(metadataItem2.rmm());
			if (metadataItem2.rmj() != null)
			{
				usedPrefixes.TryAdd(metadataItem2.rmj());
			}
		}
		// For version 3 and higher, the prefix attribute is rebuilt to list only the prefixes that
		// rewritten or new elements use. Each pair is written as "prefix: uri " and the last
		// trailing space is trimmed off. If no prefix is used, the attribute is left removed.
		if (num > 2)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, string> item in prefixes)
			{
				if (usedPrefixes.Contains(item.Value))
				{
					stringBuilder.AppendFormat("{0}: {1} ", item.Value, item.Key);
				}
			}
			documentElement.RemoveAttribute("prefix");
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Length--;
				documentElement.SetAttribute("prefix", stringBuilder.ToString());
			}
		}
		XmlHelpers.SetXmlDeclarationEncoding(_packageDocument, _encodingName);
		SavePackageDocument();
	}

	public DublinCorePackage ReadDublinCore()
	{
		EnsurePackageLoaded();
		return _dublinCoreMapper.ReadDublinCorePackage(_metadataNode, PropertyAccessLevels.Full);
	}

	public void WriteDublinCore(DublinCorePackage dublinCorePackage)
	{
		EnsurePackageLoaded();
		_dublinCoreMapper.WriteDublinCoreNodes(dublinCorePackage, _metadataNode);
		XmlHelpers.SetXmlDeclarationEncoding(_packageDocument, _encodingName);
		SavePackageDocument();
	}

	/// <summary>
	/// Serializes the cached document and replaces the package entry in the zip. The zip therefore
	/// changes only when a write method runs.
	/// </summary>
	private void SavePackageDocument()
	{
		ActiveStream().Seek(0L, SeekOrigin.Begin);
		using (MemoryStream output = new MemoryStream())
		{
			_packageDocument.Save(output);
			_zipHelper.ReplaceEntry(ActiveStream(), _packagePath, output.ToArray());
		}
	}

	/// <summary>
	/// Parses the text before the first dot as the major version. For example, "3.0" gives 3 and
	/// "2.0.1" gives 2.
	/// </summary>
	private int GetMajorVersion(string version)
	{
		string text = version;
		if (text != null && int.TryParse(text.Split('.')[0], out var result))
		{
			return result;
		}
		return -1;
	}

	/// <summary>
	/// Follows container/rootfiles/rootfile in the container namespace and takes the first match.
	/// Its full-path attribute, URI-unescaped, is the package document's path inside the zip. Any
	/// missing piece raises InvalidFormatException.
	/// </summary>
	private string GetPackagePath()
	{
		ActiveStream().Seek(0L, SeekOrigin.Begin);
		XmlDocument xmlDocument;
		using (MemoryStream memoryStream = _zipHelper.ExtractEntry(ActiveStream(), "META-INF/container.xml", true))
		{
			if (memoryStream == null)
			{
				throw new InvalidFormatException(string.Format("{0} not found", "META-INF/container.xml"));
			}
			XmlDocument xmlDocument2 = XmlHelpers.LoadDocument(memoryStream);
			xmlDocument = xmlDocument2;
		}
		if (xmlDocument.DocumentElement == null)
		{
			throw new InvalidFormatException(string.Format("{0} has no root node", "META-INF/container.xml"));
		}
		string xpath = XmlHelpers.BuildXPathString(new[] { "urn:oasis:names:tc:opendocument:xmlns:container", "container", "urn:oasis:names:tc:opendocument:xmlns:container", "rootfiles", "urn:oasis:names:tc:opendocument:xmlns:container", "rootfile" });
		XmlNode xmlNode = xmlDocument.DocumentElement.SelectSingleNode(xpath);
		if (xmlNode == null || xmlNode.Attributes == null)
		{
			throw new InvalidFormatException(string.Format("Could not read {0}", "META-INF/container.xml"));
		}
		string text = XmlHelpers.GetAttributeValue(xmlNode, "full-path");
		if (text == null)
		{
			throw new InvalidFormatException(string.Format("The {0} attribute is missing in the selected {1} node", "full-path", "rootfile"));
		}
		return XmlHelpers.UnescapeUriData(text);
	}

	/// <summary>
	/// Loads the package document lazily and only once. The path must be resolved first, because
	/// both the package directory and the entry to extract depend on it.
	/// </summary>
	private void EnsurePackageLoaded()
	{
		if (_packageDocument == null)
		{
			_packagePath = GetPackagePath();
			_packageDirectory = Path.GetDirectoryName(_packagePath);
			ActiveStream().Seek(0L, SeekOrigin.Begin);
			using (MemoryStream memoryStream = _zipHelper.ExtractEntry(ActiveStream(), _packagePath, false))
			{
				if (memoryStream == null)
				{
					throw new InvalidFormatException(string.Format("Required {0} not found", _packagePath));
				}
				_packageDocument = XmlHelpers.LoadDocument(memoryStream);
				_metadataNode = GetMetadataNode(_packageDocument);
			}
		}
	}

	/// <summary>
	/// Returns the metadata child of the package root, or null when there is none. Only a missing
	/// root element throws.
	/// </summary>
	private XmlNode GetMetadataNode(XmlDocument xmlDocument)
	{
		if (xmlDocument.DocumentElement == null)
		{
			throw new InvalidFormatException("The selected Package Document has no root element");
		}
		string xpath = XmlHelpers.BuildXPathString(new[] { "http://www.idpf.org/2007/opf", "package", "http://www.idpf.org/2007/opf", "metadata" });
		return xmlDocument.DocumentElement.SelectSingleNode(xpath);
	}
}
