/*
 * Builds a PageSource tree of ConfigNode objects from markup found in text or a stream, and parses
 * view box values. The two public entry points locate a marker, position a reader at it and call
 * ParseXml. ParseXml walks an XmlTextReader and keeps a stack of open nodes, so each element or
 * text node is added to the node on top. ParseStyle merges inline style declarations into the
 * attribute dictionaries. The view box helpers split a property value into exactly four parts and,
 * for floats, reject any part that fails to parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Parses vector image markup and its view box values.
/// </summary>
internal static class XmlMetadataParser
{
    public static readonly SizeF DefaultSize = new SizeF(500f, 500f);

    public static bool TryReadViewBoxParts(ConfigNode node, out string[] parts)
    {
        parts = null;
        string value;
        // Without the view box property, both readers return false with a null result.
        if (!node.Properties.TryGetValue(StringTable.GetString(1523534920), out value))
            return parts?.Length == 4;
        return TrySplitFourValues(value, out parts);
    }

    public static bool TryReadViewBoxValues(ConfigNode node, out float[] values)
    {
        values = null;
        string value;
        if (!node.Properties.TryGetValue(StringTable.GetString(1523534920), out value))
            return values != null;
        return TryParseFloatValues(value, out values);
    }

    public static bool TrySplitFourValues(string text, out string[] parts)
    {
        parts = null;
        if (string.IsNullOrEmpty(text))
            return false;
        // Spaces and commas both separate parts, and empty entries are dropped. "0, 0 100 50"
        // gives four parts, while "0 0 100" gives three and fails.
        parts = text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        return parts.Length == 4;
    }

    public static bool TryParseFloatValues(string text, out float[] values)
    {
        string[] parts;
        bool success = TrySplitFourValues(text, out parts);
        // An unparsable part becomes float.MinValue, and any MinValue fails the whole result, so a
        // literal float.MinValue in the text is rejected too. values stays non-null even then.
        values = success ? Array.ConvertAll(parts, part => UnitConverter.ParseOrDefault(part, float.MinValue)) : null;
        return values != null && Array.TrueForAll(values, value => value != float.MinValue);
    }

    private static void ParseStyle(Dictionary<string, string> properties, string style)
    {
        // Declarations are split on any of four separators, then each one is split on one
        // key-value separator.
        string[] declarations = style.Split(new string[] { StringTable.GetString(1522883709), StringTable.GetString(1522931345), StringTable.GetString(1522931367), StringTable.GetString(1522931331) }, StringSplitOptions.RemoveEmptyEntries);
        string[] separator = new string[] { StringTable.GetString(1522931419) };
        foreach (string declaration in declarations)
        {
            string[] pair = declaration.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            // A declaration needs at least a key and a value; anything after the second part is
            // dropped.
            if (pair.Length >= 2)
            {
                string key = pair[0].Trim();
                // Removing the key first lets a declaration replace an existing key instead of
                // throwing on Add. Later declarations therefore win over earlier ones and over
                // attributes of the same name.
                properties.Remove(key);
                string value = pair[1].Trim();
                properties.Add(key, value);
            }
        }
    }

    public static PageSource ParseXmlFromMarker(string text)
    {
        int index = text.IndexOf(StringTable.GetString(1523534601));
        if (index == -1)
            throw new ArgumentException(StringTable.GetString(1523534834), StringTable.GetString(1523534797));
        StringReader reader = new StringReader(text);
        // The reader is advanced one character at a time to the marker's index, so parsing starts
        // at the marker.
        for (int i = 0; i < index; i++)
            reader.Read();
        return ParseXml(reader, false);
    }

    public static PageSource ParseXmlFromStream(Stream stream)
    {
        // The marker is searched for in the raw bytes, and the stream is moved back to its first
        // byte before a UTF-8 reader is built on it.
        long position = FindMarker(stream, StringTable.GetString(1523534601));
        if (position == -1L)
            throw new ArgumentException(StringTable.GetString(1523534834), StringTable.GetString(1523534774));
        stream.Seek(position, SeekOrigin.Begin);
        // Both entry points call ParseXml with strict set to false.
        return ParseXml(new StreamReader(stream, Encoding.UTF8, false, 4096), false);
    }

    private static PageSource ParseXml(TextReader reader, bool strict)
    {
        PageSource page = new PageSource();
        PageSource result;
        try
        {
            ConfigNode root = page.GetFont();
            // DTDs are prohibited, and only significant whitespace is reported.
            XmlTextReader xmlReader = new XmlTextReader(reader) { ProhibitDtd = true, WhitespaceHandling = WhitespaceHandling.Significant };
            Stack stack = new Stack();
            stack.Push(root);
            // skipRead skips the next Read when a step has already advanced the reader.
            bool skipRead = false;
            while (skipRead || xmlReader.Read())
            {
                skipRead = false;
                // Each node gets a new dictionary. A style attribute is not stored itself but
                // parsed after the loop, so its declarations override attributes whatever their
                // order.
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                if (xmlReader.HasAttributes)
                {
                    string style = string.Empty;
                    for (int index = 0; index < xmlReader.AttributeCount; index++)
                    {
                        xmlReader.MoveToAttribute(index);
                        string attributeName = xmlReader.Name;
                        if (attributeName == StringTable.GetString(1522718211))
                            attributes.Add(StringTable.GetString(1522718211), xmlReader.Value);
                        else if (attributeName == StringTable.GetString(1522717788))
                            style = xmlReader.GetAttribute(StringTable.GetString(1522717788));
                        else
                            attributes.Add(attributeName, xmlReader.Value);
                    }
                    if (!string.IsNullOrEmpty(style))
                        ParseStyle(attributes, style);
                    // Moving back to the element makes the node name and type read below refer to
                    // the element, not its last attribute.
                    xmlReader.MoveToElement();
                }

                string name = xmlReader.Name;
                ConfigNode parent = stack.Peek() as ConfigNode;
                ConfigNode node;
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Whitespace:
                        // Text, CDATA and whitespace become a child node named by one fixed
                        // string, with the text stored as its path. They are dropped when the
                        // parent has the name that counts as a page below.
                        ConfigNode textNode = new ConfigNode(StringTable.GetString(1522558681), attributes, parent);
                        textNode.SetPath(xmlReader.Value);
                        node = textNode;
                        if (parent != null && parent.GetName() != StringTable.GetString(1522868230))
                            parent.GetChildren().Add(parent.GetChildren().Count, node);
                        break;
                    case XmlNodeType.Element:
                        string localName = xmlReader.LocalName;
                        if (name == StringTable.GetString(1522883921))
                        {
                            try
                            {
                                // ReadInnerXml stores the element's content as the title and
                                // leaves the reader on the node after its end tag, which is why
                                // the next Read is skipped. A failure is ignored, and the title
                                // element itself is not added to the tree.
                                page.Title = xmlReader.ReadInnerXml();
                            }
                            catch (Exception)
                            {
                            }
                            skipRead = true;
                            break;
                        }

                        // One qualified name gets an SvgDocumentNode, and every other element gets
                        // a plain ConfigNode.
                        if (name == StringTable.GetString(1522948059))
                            node = new SvgDocumentNode(localName, name, attributes, parent);
                        else
                            node = new ConfigNode(localName, name, attributes, parent);

                        // Elements with this name, compared without regard to case, count toward
                        // page.Index.
                        if (node.GetName().Equals(StringTable.GetString(1522868230), StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (KeyValuePair<string, string> property in node.Properties)
                            {
                                string key = property.Key.ToString();
                                if (key == StringTable.GetString(1522868906) || key == StringTable.GetString(1523534779))
                                {
                                    string value = node.Properties[key].ToString();
                                    // A matching key whose value differs throws only in strict
                                    // mode; with strict false the loop simply stops.
                                    if (value == StringTable.GetString(1522868664) || !strict)
                                        break;
                                    throw new ProcessingException5(string.Format(StringTable.GetString(1523534763), key, value));
                                }
                            }
                            page.Index++;
                        }

                        parent.GetChildren().Add(parent.GetChildren().Count, node);
                        // Empty elements get no end tag, so only elements with content are pushed.
                        if (!xmlReader.IsEmptyElement)
                            stack.Push(node);
                        break;
                    case XmlNodeType.EndElement:
                        // An end tag pops only when it matches the open node's name or value;
                        // otherwise the stack is left as it is.
                        if (name == parent.GetName() || name == parent.Value)
                            stack.Pop();
                        break;
                }
            }
            result = page;
        }
        catch (Exception)
        {
            // Outside strict mode, a failure still returns the partial tree if at least one page
            // was counted, and null otherwise.
            if (strict)
                throw;
            result = page.Index > 0 ? page : null;
        }

        return result;
    }

    private static long FindMarker(Stream stream, string marker)
    {
        if (string.IsNullOrEmpty(marker))
            throw new ArgumentException(StringTable.GetString(1522930929));
        // Bytes are compared with the marker's characters, starting from the current stream
        // position.
        char first = marker[0];
        bool found = false;
        long length = stream.Length;
        while (stream.Position < length && !found)
        {
            if (stream.ReadByte() == first)
            {
                // After a first-character hit, the following bytes must match in sequence. On a
                // mismatch, the scan resumes after the byte that failed.
                for (int index = 1; index < marker.Length; index++)
                {
                    found = stream.ReadByte() == marker[index];
                    if (!found)
                        break;
                }
            }
        }

        if (!found)
            return -1L;
        // The position is just past the marker. A five-character marker starting at byte 100 ends
        // the scan at 105, which gives 100.
        return stream.Position - marker.Length;
    }
}
