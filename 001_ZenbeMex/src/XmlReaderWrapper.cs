/*
 * Wraps an XmlTextReader obtained from StringUnescaper, built either over a rewound stream or over
 * an XML string with supplied namespaces, and adds forward navigation and typed reads. All element
 * and attribute name matching goes through GetNodeName, which compares local names unless
 * qualified names were requested at construction. ReadUntilElement and SkipToEnd move forward
 * through elements, the attribute getters step onto attributes and back to their element, and
 * numeric and boolean reads pass text through NumberFormatter3 or IsTruthy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal class XmlReaderWrapper
{
	/// <summary>
	/// Only the stream constructors set this; with the string constructors it stays null, so
	/// GetStream then returns null.
	/// </summary>
	private readonly Stream stream;
	private readonly XmlTextReader reader;
	private readonly bool useQualifiedNames;

	public XmlReaderWrapper(Stream stream) : this(stream, true, false)
	{
	}

	public XmlReaderWrapper(Stream stream, bool moveToContent, bool useQualifiedNames)
	{
		this.useQualifiedNames = useQualifiedNames;
		// Rewinds so reading starts at the beginning whatever earlier code consumed; a stream that
		// cannot seek throws here.
		stream.Position = 0L;
		reader = StringUnescaper.CreateReader(stream);
		if (moveToContent)
		{
			reader.MoveToContent();
		}
		this.stream = stream;
	}

	public XmlReaderWrapper(Stream stream, bool moveToContent) : this(stream, moveToContent, false)
	{
	}

	public XmlReaderWrapper(string xml, IDictionary<string, string> namespaces, bool useQualifiedNames)
	{
		reader = StringUnescaper.CreateReader(xml, namespaces);
		reader.MoveToContent();
		this.useQualifiedNames = useQualifiedNames;
	}

	public XmlReaderWrapper(string xml, IDictionary<string, string> namespaces) : this(xml, namespaces, false)
	{
	}

	public bool ReadUntilElement(string name)
	{
		return ReadUntilElement(name, MatchMode.None);
	}

	/// <summary>
	/// Returns true when the reader lands on the next start element of any name, or on a node type
	/// enabled in mode. Returns false on the end tag called name or at the end of input. End tags
	/// with other names are passed over, so the walk descends into nested children.
	/// </summary>
	public bool ReadUntilElement(string name, MatchMode mode)
	{
		reader.MoveToElement();
		// An empty element such as <x/> produces no end-tag node, so without this check the loop
		// would run past it into the parent's content.
		if (IsEmptyElement() && GetNodeName() == name)
		{
			return false;
		}

		while (reader.Read())
		{
			switch (reader.NodeType)
			{
				case XmlNodeType.Element:
					return true;
				case XmlNodeType.EndElement:
					if (IsEndElement(name))
					{
						return false;
					}
					break;
				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
					if ((mode & MatchMode.Text) != 0)
					{
						return true;
					}
					break;
				case XmlNodeType.SignificantWhitespace:
					if ((mode & MatchMode.SignificantWhitespace) != 0)
					{
						return true;
					}
					break;
				case XmlNodeType.Whitespace:
					if ((mode & MatchMode.Whitespace) != 0)
					{
						return true;
					}
					break;
				case XmlNodeType.ProcessingInstruction:
					if ((mode & MatchMode.ProcessingInstruction) != 0)
					{
						return true;
					}
					break;
				case XmlNodeType.EntityReference:
					if ((mode & MatchMode.EntityReference) != 0)
					{
						// When entity references are requested, the reference is expanded first if
						// the reader is able to.
						if (reader.CanResolveEntity)
						{
							reader.ResolveEntity();
						}
						return true;
					}
					break;
			}
		}
		return false;
	}

	public virtual void SkipToEnd()
	{
		reader.MoveToElement();
		if (IsEmptyElement())
		{
			return;
		}
		// Child elements are skipped whole, so nested elements with the same name cannot end the
		// loop early; the reader stops on the matching end tag, not after it.
		string name = GetNodeName();
		reader.Read();
		while (!IsEndElement(name))
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.Skip();
			}
			else
			{
				reader.Read();
			}
		}
	}

	public bool IsEndElement(string name)
	{
		return reader.NodeType == XmlNodeType.EndElement && GetNodeName() == name;
	}

	public string GetAttribute(string name, string defaultValue)
	{
		// Takes the first attribute whose name matches and then returns to the element, so later
		// navigation starts from there; if no attribute matches, the result is defaultValue.
		string result = defaultValue;
		while (reader.MoveToNextAttribute())
		{
			if (GetNodeName() == name)
			{
				result = reader.Value;
				break;
			}
		}
		reader.MoveToElement();
		return result;
	}

	public int GetAttributeInt(string name, int defaultValue)
	{
		string value = GetAttribute(name, null);
		if (value == null)
		{
			return defaultValue;
		}
		return NumberFormatter3.ParseInt(value);
	}

	public uint GetAttributeUInt(string name, uint defaultValue)
	{
		string value = GetAttribute(name, null);
		if (value == null)
		{
			return defaultValue;
		}
		return NumberFormatter3.ParseUInt(value);
	}

	public long GetAttributeLong(string name, long defaultValue)
	{
		string value = GetAttribute(name, null);
		if (value == null)
		{
			return defaultValue;
		}
		return NumberFormatter3.ParseLong(value);
	}

	public double GetAttributeDouble(string name, double defaultValue)
	{
		string value = GetAttribute(name, null);
		if (value == null)
		{
			return defaultValue;
		}
		return NumberFormatter3.ParseDouble(value);
	}

	public bool GetAttributeBool(string name, bool defaultValue)
	{
		string value = GetAttribute(name, null);
		if (value == null)
		{
			return defaultValue;
		}
		return IsTruthy(value);
	}

	public static bool IsTruthy(string value)
	{
		return value == StringTable2.Lookup(-2076898735) || value == StringTable2.Lookup(-2076897078) || value == StringTable2.Lookup(-2076887458);
	}

	public Guid GetAttributeGuid(string name, Guid defaultValue)
	{
		string value = GetAttribute(name, null);
		// The numeric getters fall back only when the attribute is missing, but this one also
		// falls back when StringHelper.IsValid rejects the text; text that passes that check but
		// is not a GUID makes the Guid constructor throw FormatException.
		if (!StringHelper.IsValid(value))
		{
			return defaultValue;
		}
		return new Guid(value);
	}

	public bool MoveToElement()
	{
		return reader.MoveToElement();
	}

	public bool HasAttributes()
	{
		return HasMoreAttributes(true);
	}

	/// <summary>
	/// Leaves the reader on the first qualifying attribute, so callers must call MoveToElement
	/// before moving on. With skipNamespaceDeclarations set, attributes whose prefix equals the
	/// table string are passed over.
	/// </summary>
	public bool HasMoreAttributes(bool skipNamespaceDeclarations)
	{
		while (reader.MoveToNextAttribute())
		{
			if (reader.Prefix != StringTable2.Lookup(-2076910360) || !skipNamespaceDeclarations)
			{
				return true;
			}
		}
		return false;
	}

	public string ReadText()
	{
		return reader.ReadString();
	}

	public string ReadTextNormalized(bool removeMarker)
	{
		// The marker is removed before the replacements run, so copies of it produced by the first
		// two replacements stay in the result.
		string text = removeMarker
			? reader.ReadString().Replace(StringTable2.Lookup(-2076900927), string.Empty)
			: reader.ReadString();
		return text
			.Replace(StringTable2.Lookup(-2076992400), StringTable2.Lookup(-2076900927))
			.Replace(StringTable2.Lookup(-2076992414), StringTable2.Lookup(-2076900927))
			.Replace(StringTable2.Lookup(-2076395701), StringTable2.Lookup(-2076395707))
			.Replace(StringTable2.Lookup(-2076395651), StringTable2.Lookup(-2076395707));
	}

	public int ReadInt()
	{
		return NumberFormatter3.ParseInt(ReadText());
	}

	public bool ReadBool()
	{
		return NumberFormatter3.ParseBool(ReadText());
	}

	public double ReadDouble()
	{
		return NumberFormatter3.ParseDouble(ReadText());
	}

	public string ReadElementValue()
	{
		return ReadElementValue(null, null);
	}

	public string ReadElementValue(ITextTransformer transformer, ReadSettings settings)
	{
		string value = StringUnescaper.ReadValue(reader, transformer, settings);
		// Passes over whitespace, text and comment nodes that follow the value, leaving the reader
		// on the next element, end tag or other node; any text passed here is not added to value.
		while (reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.Text
			|| reader.NodeType == XmlNodeType.Comment || reader.NodeType == XmlNodeType.SignificantWhitespace)
		{
			reader.Read();
		}
		return value;
	}

	public IDictionary<string, string> GetScopeNamespaces()
	{
		return reader.GetNamespacesInScope(XmlNamespaceScope.Local);
	}

	public string LookupNamespace(string prefix)
	{
		return reader.LookupNamespace(prefix);
	}

	public void ReadSkippingWhitespace()
	{
		// Whitespace handling is switched off for this single Read so whitespace nodes are passed
		// over, and is then restored for later reads.
		WhitespaceHandling previous = reader.WhitespaceHandling;
		reader.WhitespaceHandling = WhitespaceHandling.None;
		reader.MoveToElement();
		reader.Read();
		reader.WhitespaceHandling = previous;
	}

	public string GetPrefix()
	{
		return reader.Prefix;
	}

	public string GetLocalName()
	{
		return reader.LocalName;
	}

	public string GetName()
	{
		return reader.Name;
	}

	public bool IsEmptyElement()
	{
		return reader.IsEmptyElement;
	}

	public string GetValue()
	{
		return reader.Value;
	}

	public int ValueInt()
	{
		return NumberFormatter3.ParseInt(GetValue());
	}

	public uint ValueUInt()
	{
		return NumberFormatter3.ParseUInt(GetValue());
	}

	public long ValueLong()
	{
		return NumberFormatter3.ParseLong(GetValue());
	}

	public double ValueDouble()
	{
		return NumberFormatter3.ParseDouble(GetValue());
	}

	public virtual bool ValueBool()
	{
		return IsTruthy(GetValue());
	}

	public int ValueFlags()
	{
		// Keeps the low 32 bits and casts, so a parsed value of 4294967295 (0xFFFFFFFF) comes back
		// as -1.
		return (int)(NumberFormatter3.ParseHex(reader.Value) & 0xFFFFFFFFL);
	}

	public string GetNamespaceUri()
	{
		return reader.NamespaceURI;
	}

	public XmlTextReader GetReader()
	{
		return reader;
	}

	public Stream GetStream()
	{
		return stream;
	}

	public XmlNodeType GetNodeType()
	{
		return reader.NodeType;
	}

	/// <summary>
	/// ReadUntilElement, SkipToEnd, IsEndElement and GetAttribute all match names through this
	/// method, so names passed to them must carry the prefix when useQualifiedNames is true.
	/// </summary>
	private string GetNodeName()
	{
		if (!useQualifiedNames)
		{
			return GetLocalName();
		}
		return GetName();
	}
}
