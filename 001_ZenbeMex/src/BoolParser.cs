/*
 * Wraps an XmlTextReader built either over a whole stream or over a string fragment with supplied
 * namespace bindings. It offers forward-only navigation and typed reads of attributes, element
 * text and the current node's value. Names are compared by local name unless useQualifiedNames is
 * set, in which case the prefixed name is used. MoveToElementNamed, given a parent's name, returns
 * true at each element it meets and false at that parent's closing tag, so it pairs with
 * SkipElement for children that are not read. Attribute getters always return the reader to the
 * element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

#pragma warning disable 1591

internal class BoolParser
{
    private readonly Stream stream;

    private readonly XmlTextReader reader;

    private readonly bool useQualifiedNames;

    /// <summary>
    /// Moves to content and matches by local name.
    /// </summary>
    public BoolParser(Stream stream) : this(stream, true, false)
    {
    }

    /// <summary>
    /// The stream is rewound to position 0 first, so it must be seekable and any earlier reads of
    /// it are ignored. With moveToContent, the reader passes leading declaration, comment and
    /// whitespace nodes and stops at the first content node.
    /// </summary>
    public BoolParser(Stream stream, bool moveToContent, bool useQualifiedNames)
    {
        this.useQualifiedNames = useQualifiedNames;
        stream.Position = 0L;
        this.reader = NodeCopier2.CreateSafeXmlReader(stream);
        if (moveToContent)
        {
            this.reader.MoveToContent();
        }
        this.stream = stream;
    }

    public BoolParser(Stream stream, bool moveToContent) : this(stream, moveToContent, false)
    {
    }

    /// <summary>
    /// Fragment form: the stream field stays null, so GetStream returns null, and moving to content
    /// always happens.
    /// </summary>
    public BoolParser(string xml, IDictionary<string, string> namespaces, bool useQualifiedNames)
    {
        this.reader = NodeCopier2.CreateFragmentReader(xml, namespaces);
        this.reader.MoveToContent();
        this.useQualifiedNames = useQualifiedNames;
    }

    public BoolParser(string xml, IDictionary<string, string> namespaces) : this(xml, namespaces, false)
    {
    }

    /// <summary>
    /// Passes no flags, so only an element or the named closing tag stops the scan. Text, CDATA,
    /// whitespace, processing instructions and entity references are all read past.
    /// </summary>
    public bool MoveToElementNamed(string name)
    {
        return this.MoveToNodeMatching(name, 0);
    }

    /// <summary>
    /// Returns true at the next element of any name. That includes deeper descendants if the caller
    /// did not skip the previous element. Returns false at the closing tag named name or at end of
    /// input. Example, reader on &lt;a&gt; in &lt;a&gt;&lt;b/&gt;x&lt;/a&gt;: a call with "a" reads
    /// to &lt;b/&gt; and returns true. The next call from &lt;b/&gt; passes the empty check because
    /// the name there is b, skips text x since no Text flag is set, and returns false at
    /// &lt;/a&gt;.
    /// </summary>
    public bool MoveToNodeMatching(string name, TraversalFlag flags)
    {
        // Steps back from an attribute to its element first, so attribute reads before this call
        // do not change where the scan starts.
        this.reader.MoveToElement();
        // An empty element has no separate closing tag, so without this check the scan would run
        // past it into its siblings looking for one.
        if (this.IsEmptyElement() && this.GetElementName() == name)
        {
            return false;
        }
        while (this.reader.Read())
        {
            switch (this.reader.NodeType)
            {
                case XmlNodeType.Element:
                    return true;
                case XmlNodeType.EndElement:
                    if (this.IsEndElementNamed(name))
                    {
                        return false;
                    }
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                    if ((flags & TraversalFlag.Text) != 0)
                    {
                        return true;
                    }
                    break;
                case XmlNodeType.SignificantWhitespace:
                    if ((flags & TraversalFlag.SignificantWhitespace) != 0)
                    {
                        return true;
                    }
                    break;
                case XmlNodeType.Whitespace:
                    if ((flags & TraversalFlag.Whitespace) != 0)
                    {
                        return true;
                    }
                    break;
                case XmlNodeType.ProcessingInstruction:
                    if ((flags & TraversalFlag.ProcessingInstruction) != 0)
                    {
                        return true;
                    }
                    break;
                case XmlNodeType.EntityReference:
                    if ((flags & TraversalFlag.EntityReference) != 0)
                    {
                        // Resolution is tried only when the reader supports it; either way the
                        // method stops on the entity reference.
                        if (this.reader.CanResolveEntity)
                        {
                            this.reader.ResolveEntity();
                        }
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing for an empty element. Otherwise it reads until an end tag with the current
    /// element's name and leaves the reader on that closing tag, not after it. Nested elements are
    /// jumped over whole with Skip.
    /// </summary>
    public virtual void SkipElement()
    {
        this.reader.MoveToElement();
        if (this.IsEmptyElement())
        {
            return;
        }
        string elementName = this.GetElementName();
        this.reader.Read();
        while (!this.IsEndElementNamed(elementName))
        {
            if (this.reader.NodeType == XmlNodeType.Element)
            {
                this.reader.Skip();
            }
            else
            {
                this.reader.Read();
            }
        }
    }

    public bool IsEndElementNamed(string name)
    {
        return this.reader.NodeType == XmlNodeType.EndElement && this.GetElementName() == name;
    }

    /// <summary>
    /// Scans forward from the first attribute, or from the one after the current attribute if the
    /// reader sits on one, and takes the first match. MoveToElement then returns to the owning
    /// element whether or not a match was found, so the next lookup scans the full list again.
    /// </summary>
    public string GetStringAttribute(string name, string defaultValue)
    {
        string text = defaultValue;
        while (this.reader.MoveToNextAttribute())
        {
            if (this.GetElementName() == name)
            {
                text = this.reader.Value;
                break;
            }
        }
        this.reader.MoveToElement();
        return text;
    }

    /// <summary>
    /// Only a missing attribute yields the default. A present one, even an empty one, is handed to
    /// FormatHelper; the other numeric getters below follow the same rule.
    /// </summary>
    public int GetIntAttribute(string name, int defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (text == null)
        {
            return defaultValue;
        }
        return FormatHelper.ParseInt(text);
    }

    public uint GetUIntAttribute(string name, uint defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (text == null)
        {
            return defaultValue;
        }
        return FormatHelper.ParseUInt(text);
    }

    public long GetLongAttribute(string name, long defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (text == null)
        {
            return defaultValue;
        }
        return FormatHelper.ParseLong(text);
    }

    public double GetDoubleAttribute(string name, double defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (text == null)
        {
            return defaultValue;
        }
        return FormatHelper.ParseDoubleOrZero(text);
    }

    /// <summary>
    /// A present attribute that is not one of the three accepted strings gives false, not the
    /// default.
    /// </summary>
    public bool GetBoolAttribute(string name, bool defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (text == null)
        {
            return defaultValue;
        }
        return BoolParser.IsTrueValue(text);
    }

    /// <summary>
    /// Exact, case-sensitive comparison against three fixed StringTable entries; anything else,
    /// including null, is false.
    /// </summary>
    public static bool IsTrueValue(string value)
    {
        return value == StringTable.cgza(1247029289) || value == StringTable.cgza(1247031850) || value == StringTable.cgza(1247024145);
    }

    /// <summary>
    /// Unlike the numeric getters, an empty value also falls back to the default, because
    /// HasContent is checked rather than null. A non-empty value that is not a valid GUID makes the
    /// Guid constructor throw FormatException.
    /// </summary>
    public Guid GetGuidAttribute(string name, Guid defaultValue)
    {
        string text = this.GetStringAttribute(name, null);
        if (!StringHelper.HasContent(text))
        {
            return defaultValue;
        }
        return new Guid(text);
    }

    public bool MoveToOwnerElement()
    {
        return this.reader.MoveToElement();
    }

    public bool HasNextNonNamespaceAttribute()
    {
        return this.HasNextAttributeSkipping(true);
    }

    /// <summary>
    /// Advances over one or more attributes and stays on the one it reports. With skipNamespaces,
    /// attributes whose prefix equals a fixed StringTable entry are passed over. On false the
    /// reader is not moved back to the element, so MoveToOwnerElement is needed before
    /// element-level calls.
    /// </summary>
    public bool HasNextAttributeSkipping(bool skipNamespaces)
    {
        while (this.reader.MoveToNextAttribute())
        {
            if (this.reader.Prefix != StringTable.cgza(1247149411) || !skipNamespaces)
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

    /// <summary>
    /// With removeLineBreaks, one fixed string is removed before the replacements. That is the same
    /// table entry the first two replacements produce, so the occurrences they create are kept. The
    /// four replacements run left to right, each on the previous result.
    /// </summary>
    public string ReadTextUnescaped(bool removeLineBreaks)
    {
        string value = removeLineBreaks ? this.reader.ReadString().Replace(StringTable.cgza(1247027844), string.Empty) : this.reader.ReadString();
        return value.Replace(StringTable.cgza(1246933851), StringTable.cgza(1247027844)).Replace(StringTable.cgza(1246933845), StringTable.cgza(1247027844)).Replace(StringTable.cgza(1247644007), StringTable.cgza(1247643985)).Replace(StringTable.cgza(1247643977), StringTable.cgza(1247643985));
    }

    public int ReadInt()
    {
        return FormatHelper.ParseInt(this.ReadText());
    }

    public bool ReadBool()
    {
        return FormatHelper.ParseBool(this.ReadText());
    }

    public double ReadDouble()
    {
        return FormatHelper.ParseDoubleOrZero(this.ReadText());
    }

    public string ReadElementString()
    {
        return this.ReadElementText(null, null);
    }

    /// <summary>
    /// After the text is read, the loop consumes following whitespace, text, comment and
    /// significant-whitespace nodes. The reader ends on the next element, end tag or other node.
    /// </summary>
    public string ReadElementText(ITextTransform transform, ScopedDictionary scope)
    {
        string result = NodeCopier2.ReadElementTextWithScope(this.reader, transform, scope);
        while (this.reader.NodeType == XmlNodeType.Whitespace || this.reader.NodeType == XmlNodeType.Text || this.reader.NodeType == XmlNodeType.Comment || this.reader.NodeType == XmlNodeType.SignificantWhitespace)
        {
            this.reader.Read();
        }
        return result;
    }

    public IDictionary<string, string> GetLocalNamespaces()
    {
        return this.reader.GetNamespacesInScope(XmlNamespaceScope.Local);
    }

    public string ResolveNamespace(string prefix)
    {
        return this.reader.LookupNamespace(prefix);
    }

    /// <summary>
    /// Whitespace handling is switched off only for this single Read, so whitespace right after the
    /// element is passed over; the caller's setting is then restored.
    /// </summary>
    public void ReadPastElement()
    {
        WhitespaceHandling whitespaceHandling = this.reader.WhitespaceHandling;
        this.reader.WhitespaceHandling = WhitespaceHandling.None;
        this.reader.MoveToElement();
        this.reader.Read();
        this.reader.WhitespaceHandling = whitespaceHandling;
    }

    public string GetPrefix()
    {
        return this.reader.Prefix;
    }

    public string GetLocalName()
    {
        return this.reader.LocalName;
    }

    public string GetFullName()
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

    public int GetInt()
    {
        return FormatHelper.ParseInt(this.GetValue());
    }

    public uint GetUInt()
    {
        return FormatHelper.ParseUInt(this.GetValue());
    }

    public long GetLong()
    {
        return FormatHelper.ParseLong(this.GetValue());
    }

    public double GetDouble()
    {
        return FormatHelper.ParseDoubleOrZero(this.GetValue());
    }

    public virtual bool GetBoolValue()
    {
        return BoolParser.IsTrueValue(this.GetValue());
    }

    /// <summary>
    /// Parses as a 64-bit integer and keeps the low 32 bits. For example, "4294967295" gives
    /// 0xFFFFFFFF, which the int cast turns into -1, and "4294967296" gives 0.
    /// </summary>
    public int GetLowBits()
    {
        return (int)(FormatHelper.ParseLongInvariant(this.reader.Value) & 4294967295L);
    }

    public string GetNamespaceUri()
    {
        return this.reader.NamespaceURI;
    }

    public XmlTextReader GetXmlReader()
    {
        return this.reader;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public XmlNodeType GetNodeType()
    {
        return this.reader.NodeType;
    }

    /// <summary>
    /// Used for attribute names as well as element names, so the useQualifiedNames choice also
    /// governs attribute lookups.
    /// </summary>
    private string GetElementName()
    {
        if (!this.useQualifiedNames)
        {
            return this.GetLocalName();
        }
        return this.GetFullName();
    }
}
