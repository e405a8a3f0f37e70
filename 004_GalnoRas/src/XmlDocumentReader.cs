/*
 * Steps through XML on an XmlTextReader built by XmlReaderFactory, from a stream or a string; the
 * string constructor always moves to content, the stream one only when asked. Callers walk
 * children with IsElement until it returns false at the parent's end tag, skip unwanted subtrees
 * with SkipToEndElement, and read attributes and values through typed helpers, most of which parse
 * with NumberFormatter. GetAttribute and its typed forms return the reader to the owning element,
 * so navigation can continue from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class XmlDocumentReader
{
	private readonly XmlTextReader reader;

	public XmlDocumentReader(Stream stream, bool moveToContent)
	{
		// The stream must be seekable; it is rewound so reading starts from the beginning even if
		// the caller has consumed part of it.
		stream.Position = 0L;
		reader = XmlReaderFactory.Create(stream);
		if (moveToContent)
		{
			reader.MoveToContent();
		}
	}

	public XmlDocumentReader(string str, IDictionary<string, string> options)
	{
		reader = XmlReaderFactory.Create(str, options);
		reader.MoveToContent();
	}

	[FeatureFlag(false)]
	public void Reset()
	{
	}

	public bool IsElement(string localName)
	{
		return IsElement(localName, ReadOptions.None);
	}

	/// <summary>
	/// Advances to the next element node at any depth and returns true, or returns false at the end
	/// tag named localName or at end of input; flags let text, whitespace, processing instructions
	/// and entity references also stop the scan. On &lt;a&gt;&lt;b/&gt;x&lt;/a&gt;, a call for a
	/// returns true at b, and the next call skips x and returns false at &lt;/a&gt;.
	/// </summary>
	public bool IsElement(string localName, ReadOptions flags)
	{
		reader.MoveToElement();
		// An empty element named localName has no content or end tag to wait for, so the scan ends
		// at once.
		if (IsEmptyElement() && GetLocalName() == localName)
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
				if (IsEndElement(localName))
				{
					return false;
				}
				break;
			case XmlNodeType.Text:
			case XmlNodeType.CDATA:
				if ((flags & ReadOptions.Text) != 0)
				{
					return true;
				}
				break;
			case XmlNodeType.SignificantWhitespace:
				if ((flags & ReadOptions.SignificantWhitespace) != 0)
				{
					return true;
				}
				break;
			case XmlNodeType.Whitespace:
				if ((flags & ReadOptions.Whitespace) != 0)
				{
					return true;
				}
				break;
			case XmlNodeType.ProcessingInstruction:
				if ((flags & ReadOptions.ProcessingInstruction) != 0)
				{
					return true;
				}
				break;
			case XmlNodeType.EntityReference:
				if ((flags & ReadOptions.EntityReference) != 0)
				{
					if (reader.CanResolveEntity)
					{
						reader.ResolveEntity();
					}
					return true;
				}
				break;
			default:
				break;
			}
		}
		return false;
	}

	public void SkipToEndElement()
	{
		reader.MoveToElement();
		if (IsEmptyElement())
		{
			return;
		}
		string text = GetLocalName();
		// Nested elements are skipped whole, so a nested element with the same local name cannot
		// end the loop early.
		while (!IsEndElement(text))
		{
			reader.Read();
			while (reader.NodeType == XmlNodeType.Element)
			{
				reader.Skip();
			}
		}
	}

	public bool IsEndElement(string localName)
	{
		return this.reader.NodeType == XmlNodeType.EndElement && GetLocalName() == localName;
	}

	/// <summary>
	/// Matches on local name only, ignoring prefix and namespace, and takes the first match; it
	/// scans forward from the current attribute, so call it while positioned on the element, and it
	/// returns to the element afterwards.
	/// </summary>
	public string GetAttribute(string localName, string defaultValue)
	{
		string result = defaultValue;
		while (this.reader.MoveToNextAttribute())
		{
			if (GetLocalName() == localName)
			{
				result = this.reader.Value;
				break;
			}
		}
		this.reader.MoveToElement();
		return result;
	}

	public int GetAttributeInt(string localName, int defaultValue)
	{
		// The default applies only when the attribute is absent; a present but empty value still
		// goes to the parser.
		string text = this.GetAttribute(localName, null);
		if (text == null)
		{
			return defaultValue;
		}
		return NumberFormatter.ParseInt(text);
	}

	public uint GetAttributeUInt(string localName, uint defaultValue)
	{
		string text = this.GetAttribute(localName, null);
		if (text == null)
		{
			return defaultValue;
		}
		return NumberFormatter.ParseUInt(text);
	}

	public long GetAttributeLong(string localName, long defaultValue)
	{
		string text = this.GetAttribute(localName, null);
		if (text == null)
		{
			return defaultValue;
		}
		return NumberFormatter.ParseLong(text);
	}

	public double GetAttributeDouble(string localName, double defaultValue)
	{
		string text = this.GetAttribute(localName, null);
		if (text == null)
		{
			return defaultValue;
		}
		return NumberFormatter.ParseDouble(text);
	}

	public bool GetAttributeBool(string localName, bool defaultValue)
	{
		string text = this.GetAttribute(localName, null);
		if (text == null)
		{
			return defaultValue;
		}
		return ParseBool(text);
	}

	public static bool ParseBool(string value)
	{
		// Case-sensitive: only "1", "true" and "t" are true, so "True" or "yes" read as false;
		// ReadBool uses NumberFormatter.ParseBoolean instead.
		if (!(value == "1") && !(value == "true") && !(value == "t"))
		{
			return false;
		}
		return true;
	}

	public Guid GetAttributeGuid(string localName, Guid defaultValue)
	{
		string text = this.GetAttribute(localName, null);
		if (!TextUtilities.HasText(text))
		{
			return defaultValue;
		}
		return new Guid(text);
	}

	public bool MoveToElement()
	{
		return this.reader.MoveToElement();
	}

	public bool MoveToNextAttribute()
	{
		return this.MoveToNextNonXmlnsAttribute(true);
	}

	public bool MoveToNextNonXmlnsAttribute(bool skipXmlns)
	{
		while (this.reader.MoveToNextAttribute())
		{
			// Only prefixed declarations are skipped; a default xmlns="..." attribute has an empty
			// prefix and is returned.
			if (this.reader.Prefix != "xmlns" || !skipXmlns)
			{
				return true;
			}
		}
		return false;
	}

	public string ReadText()
	{
		return this.reader.ReadString();
	}

	public string ReadTextUnescaped(bool removeCarriageReturns)
	{
		string text;
		if (removeCarriageReturns)
		{
			text = this.reader.ReadString().Replace("\r", "");
		}
		else
		{
			text = this.reader.ReadString();
		}
		// Carriage returns are stripped before the _x000d_ escapes are decoded, so encoded returns
		// survive removeCarriageReturns; only the listed lower and upper case forms are decoded.
		return text.Replace("_x000d_", "\r").Replace("_x000D_", "\r").Replace("_x000b_", "\v").Replace("_x000B_", "\v");
	}

	public int ReadInt()
	{
		return NumberFormatter.ParseInt(this.ReadText());
	}

	public bool ReadBool()
	{
		return NumberFormatter.ParseBoolean(this.ReadText());
	}

	public double ReadDouble()
	{
		return NumberFormatter.ParseDouble(this.ReadText());
	}

	public string ReadElementText()
	{
		return this.ReadElementText((IStringTransform)null, (VariableScope)null);
	}

	public string ReadElementText(IStringTransform transform, VariableScope scope)
	{
		string result = XmlReaderFactory.ReadElementContent(this.reader, transform, scope);
		// Skips whitespace, text and comments after the content so the reader rests on the next
		// element, end tag or other node.
		while (this.reader.NodeType == XmlNodeType.Whitespace || this.reader.NodeType == XmlNodeType.Text || this.reader.NodeType == XmlNodeType.Comment || this.reader.NodeType == XmlNodeType.SignificantWhitespace)
		{
			this.reader.Read();
		}
		return result;
	}

	public string LookupNamespace(string prefix)
	{
		return this.reader.LookupNamespace(prefix);
	}

	public string GetPrefix()
	{
		return this.reader.Prefix;
	}

	public string GetLocalName()
	{
		return this.reader.LocalName;
	}

	public string GetName()
	{
		return this.reader.Name;
	}

	public bool IsEmptyElement()
	{
		return this.reader.IsEmptyElement;
	}

	public string GetValue()
	{
		return this.reader.Value;
	}

	public int GetValueInt()
	{
		return NumberFormatter.ParseInt(this.GetValue());
	}

	public uint GetValueUInt()
	{
		return NumberFormatter.ParseUInt(this.GetValue());
	}

	public long GetValueLong()
	{
		return NumberFormatter.ParseLong(this.GetValue());
	}

	public double GetValueDouble()
	{
		return NumberFormatter.ParseDouble(this.GetValue());
	}

	public bool GetValueBool()
	{
		return ParseBool(this.GetValue());
	}

	public int GetValueHexInt()
	{
		// Keeps the low 32 bits and reinterprets them as signed, so a parsed 4294967295 becomes
		// -1.
		return (int)(NumberFormatter.ParseHex(this.reader.Value) & 4294967295L);
	}

	public string GetNamespaceUri()
	{
		return this.reader.NamespaceURI;
	}

	public XmlTextReader GetReader()
	{
		return this.reader;
	}

	public XmlNodeType GetNodeType()
	{
		return this.reader.NodeType;
	}
}
