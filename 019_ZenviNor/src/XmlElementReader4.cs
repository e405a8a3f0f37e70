/*
 * Forward-only cursor over one XmlTextReader, built either from a stream rewound to its start or
 * from text with an entity table. Both constructors move to the first content node. SeekNode and
 * SkipElement walk nodes inside the current element, and attribute getters scan attributes and
 * then return to the element. Typed readers convert element text or the current node's value
 * through TextConversion or StrToBool. All methods share and move the same cursor, so their order
 * of calls decides what each one sees.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

internal sealed class XmlElementReader4
{
    private readonly XmlTextReader xmlTextReader;
    //------------------------------------------------------------------------
    // the Stream constructor opens an XML Stream For Reading. 
    //------------------------------------------------------------------------
    public XmlElementReader4(Stream stream)
    {
        // Setting Position needs a seekable stream; reading always starts at the beginning
        // whatever the caller left the position at.
        stream.Position = 0;
        this.xmlTextReader = XmlHelper.CreateXmlReader(stream);
        // MoveToContent skips the declaration, comments and whitespace, so the reader starts on
        // the root element.
        this.xmlTextReader.MoveToContent();
    }

    public XmlElementReader4(string xmlText, Hashtable EntityCollections)
    {
        this.xmlTextReader = XmlHelper.CreateXmlReaderWithNamespaces(xmlText, EntityCollections);
        this.xmlTextReader.MoveToContent();
    }

    //------------------------------------------------------------------------
    // This method finds the specified element int he XML document (forwards only)
    // Finds the first occurance of the element
    //------------------------------------------------------------------------
    public bool MoveToElementNamed(string element)
    {
        return SeekNode(element, XmlNodeFindMode.Any);
    }

    /// <summary>
    /// Moves back from any attribute to its element, then reads forward. It returns true at the
    /// next start tag of any name, and at text, significant whitespace or whitespace only when Mode
    /// has the matching flag; it returns false at an end tag named element or at end of input. From
    /// &lt;a&gt; over "&lt;a&gt;x&lt;b/&gt;&lt;/a&gt;" without the text flag, the text is passed
    /// and it stops on &lt;b&gt;. End tags with other names are passed over, so the search can run
    /// past the close of a parent element.
    /// </summary>
    public bool SeekNode( string element, XmlNodeFindMode Mode  )
	{
		this.xmlTextReader.MoveToElement();
		
		// An empty element with the sought name has no content or end tag, so the search fails at
		// once.
		if (IsEmptyElement() && GetLocalName() == element)
			return false;


		while (this.xmlTextReader.Read())
		{
			switch (this.xmlTextReader.NodeType)
			{
				case XmlNodeType.Element:
				{
					return true;
				}
				case XmlNodeType.EndElement:
				{
					if (!IsEndElementNamed(element))
						continue;
					return false;
				}
				case XmlNodeType.Text:
				{
					if ((Mode & XmlNodeFindMode.TextNode) == 0)
						continue;
					return true;
				}
				case XmlNodeType.SignificantWhitespace:
				{
					if ((Mode & XmlNodeFindMode.Whitespace) == 0)
						continue;
					return true;
				}
				case XmlNodeType.Whitespace:
				{
					if ((Mode & XmlNodeFindMode.EmptyNode) == 0)
						continue;
					return true;
				}

			}
		}

		return false;
	}

    /// <summary>
    /// Leaves the cursor on the end tag of the current element, not past it; an empty element
    /// leaves the cursor unmoved.
    /// </summary>
    public void SkipElement()
	{
		this.xmlTextReader.MoveToElement();
		
		if (IsEmptyElement())
			return;

		string element = GetLocalName();

		this.xmlTextReader.Read();
		while (!IsEndElementNamed(element))
		{
			if (this.xmlTextReader.NodeType == XmlNodeType.Element)
			{
				// Child elements are skipped whole, so a nested element with the same name cannot
				// end the loop early.
				this.xmlTextReader.Skip();
			}
			else
			{
				this.xmlTextReader.Read();
			}
		}
	}

    //------------------------------------------------------------------------
    // This method determines if the name of the current end element is name
    //------------------------------------------------------------------------
    public bool IsEndElementNamed(string element)
    {
        // Start tags return false even when the name matches.
        if (this.xmlTextReader.NodeType == XmlNodeType.EndElement)
        {
            return (GetLocalName() == element);
        }
        return false;
    }

    /// <summary>
    /// Scanning continues from the current attribute, or from the first one when the reader is on
    /// the element, and the first match wins. MoveToElement runs whether or not a match was found,
    /// so the next call again starts from the element.
    /// </summary>
    public string GetAttributeOrDefault(string attrName, string defaultVal)
    {
        string result = defaultVal;

        while (this.xmlTextReader.MoveToNextAttribute())
        {
            if (GetLocalName() == attrName)
            {
                result = this.xmlTextReader.Value;
                break;
            }
        }
        this.xmlTextReader.MoveToElement();

        return result;
    }

    public int GetInt32Attribute(string attrName, int defaultVal)
    {
        var attributeString = GetAttributeOrDefault(attrName, null);
        // Only a missing attribute gives the default; an empty one is still passed to
        // ParseIntLenient.
        if (attributeString == null) return defaultVal;

        return TextConversion.ParseIntLenient(attributeString);
    }

    public double GetDoubleAttribute(string attrName, double defaultVal)
    {
        var attributeString = GetAttributeOrDefault(attrName, null);
        if (attributeString == null) return defaultVal;

        return TextConversion.ParseDoubleOrZero(attributeString);
    }

	public bool GetBooleanAttribute( string attrName, bool defaultVal )
	{
		string s = GetAttributeOrDefault( attrName, null );
		if (s == null)
			return defaultVal;

		return StrToBool( s );
	}


	/// <summary>
	/// True only for an exact, case-sensitive match with one of the three resource strings; any
	/// other text gives false.
	/// </summary>
	private static bool StrToBool( string s )
	{
		if (s == ResourceStrings2.GetString(-923326934) ||
			s == ResourceStrings2.GetString(-923311240) ||
			s == ResourceStrings2.GetString(-923305564)) 
		{ 
			return true;
		}
		
		return false;
	}

	public Guid GetGuidAttribute( string attrName, Guid defaultVal )
	{
        var value = GetAttributeOrDefault(attrName, null);
        if (value == null)
            return defaultVal;
        // A missing attribute gives the default, but malformed text makes the Guid constructor
        // throw FormatException.
        return new Guid(value);
    }

    public bool MoveToElementNode()
    {
        return this.xmlTextReader.MoveToElement();
    }
    
    //------------------------------------------------------------------------
    // Move to the next attribute that does not carry the skipped prefix.
    // Returns true if found.  Returns false if no attributes left.
    //------------------------------------------------------------------------

    public bool MoveToNonNamespaceAttribute()
    {
        // Continues from the current attribute, so repeated calls step through the attributes. On
        // success the reader is left on the found attribute, where GetLocalName and GetValue read
        // it; MoveToElementNode returns to the element.
        while (this.xmlTextReader.MoveToNextAttribute())
        {
            if (this.xmlTextReader.Prefix != ResourceStrings2.GetString(-923396443))
            {
                return true;
            }
        }
        return false;
    }

    //------------------------------------------------------------------------
    // Reads a string.  This method will advance the cursor to the next text element if need.
    //------------------------------------------------------------------------
    public string ReadStringContent()
    {
        return this.xmlTextReader.ReadString();
    }

    //------------------------------------------------------------------------
    // Reads a int.  This method will advance the cursor to the next text element if need.
    //------------------------------------------------------------------------
    public int ReadInt32()
    {
        return TextConversion.ParseIntLenient(ReadStringContent());
    }

    //------------------------------------------------------------------------
    // Reads a bool.  This method will advance the cursor to the next text element if need.
    //------------------------------------------------------------------------
    public bool ReadBoolean()
    {
        return TextConversion.ParseBool(ReadStringContent());
    }

    /// <summary>
    ///  Reads outer  xml. And moves the current position to the next significant xml node.
    /// </summary>
    public string ReadOuterXmlText()
    {
        // ReadOuterXml moves past the element. The loop then also steps over text nodes, so loose
        // text after the element is dropped.
        var result = this.xmlTextReader.ReadOuterXml();
        while (this.xmlTextReader.NodeType == XmlNodeType.Whitespace || this.xmlTextReader.NodeType == XmlNodeType.Text)
        {
            this.xmlTextReader.Read();
        }
        return result;
    }

    public string GetPrefix()
    {
        return this.xmlTextReader.Prefix;
    }

    public string GetLocalName()
    {
        return this.xmlTextReader.LocalName;
    }

    private bool IsEmptyElement()
    {
        return this.xmlTextReader.IsEmptyElement;
    }

    public string GetValue()
    {
        return this.xmlTextReader.Value;
    }

    public int ReadInt32Value()
    {
        // Reads the current node's Value, such as an attribute found by
        // MoveToNonNamespaceAttribute, rather than element content as ReadInt32 does.
        return TextConversion.ParseIntLenient(GetValue());
    }

    public double ReadDoubleValue()
    {
        return TextConversion.ParseDoubleOrZero(GetValue());
    }

    internal bool ReadBooleanValue()
    {
        return StrToBool(GetValue());
    }

    public int ReadUInt32Value()
    {
        // Keeps the low 32 bits and reinterprets them as signed: if ParseLong yields 4294967295
        // the result is -1, and 3000000000 gives -1294967296.
        return (int) (TextConversion.ParseLong(this.xmlTextReader.Value) & 0xFFFFFFFFL);
    }

    public string GetNamespaceUri()
    {
        return xmlTextReader.NamespaceURI;
    }
}
