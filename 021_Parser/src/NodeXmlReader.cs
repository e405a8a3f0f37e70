/*
 * Converts the MetadataGroup items pulled from an ArchiveEntryBase into lines of XML text, which
 * are passed to the LineTextReader base through Initialize. The constructor picks one of two
 * modes. When the reader's call returns 2, the whole input is drained at once through an indenting
 * XmlWriter and replayed one line per LoadNext. Otherwise each LoadNext takes one item and builds
 * its tag, and for some start elements it keeps reading items until the matching end. Every tag
 * and attribute name passes through the static tagNameMap. The item field carries an item fetched
 * ahead of time from the constructor to the first LoadNext.
 */
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Class for reading metadata in the native XML format.
/// </summary>
internal sealed class NodeXmlReader : LineTextReader
{
    /// <summary>
    /// Source of all items; set once in the constructor, which rejects null.
    /// </summary>
    private readonly ArchiveEntryBase reader;
    /// <summary>
    /// Item fetched ahead of time for the next LoadNext; it is null once consumed, so LoadNext then
    /// fetches a fresh one.
    /// </summary>
    private MetadataGroup item;
    /// <summary>
    /// Non-null only in whole-input mode; when set, LoadNext reads lines from it and never touches
    /// item.
    /// </summary>
    private StringReader re_parsed_input_wrapper;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NodeXmlReader" /> class.
    /// </summary>
    /// <param name="reader">The metadata reader.</param>
    /// <exception cref="ArgumentNullException"><paramref name="reader" /> is <c>null</c>.</exception>
    public NodeXmlReader(ArchiveEntryBase reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }

        this.reader = reader;
        // In whole-input mode the reader is drained here, so later LoadNext calls only replay
        // buffered lines.
        if (reader.__n6e4fe97bef1ecb893b2f1f22() == 2)
        {
            re_parsed_input_wrapper = RecomposeInputAsString();
        }
        else
        {
            re_parsed_input_wrapper = null;
            // The first item is fetched now so the start-element test below can look at it; it
            // stays in item and is emitted by the first LoadNext rather than being lost.
            item = reader.__n6e4fe97bef1ecb893b2f1f22();

            if (item != null)
            {
                if (item.GetLabel() == ResourceStrings.azv(844076642) && 
                    item.GetKind() == ElementKind.Start)
                {
                    // A "<root>" line is emitted before any item text only when the first item is
                    // a start element with this particular label.
                    Initialize("<root>");
                }
            }
        }
    }

    /// <summary>
    /// Built once per type; if the table held a duplicate key, Dictionary.Add would throw while the
    /// type is initialized, so its keys must stay distinct.
    /// </summary>
    private static readonly Dictionary<string, string> tagNameMap = GetTagNamesMapTable();

    /// <summary>
    /// Releases resources associated with the current instance.
    /// </summary>
    /// <param name="disposing"><c>true</c> - if called from the <see cref="M:Dispose()" /> method of the class; <c>false</c> - if called from the finalizer of the class.</param>
    protected override void Dispose(bool disposing)
    {
        // reader cannot be null after construction, because the constructor throws on null.
        if (this.reader != null)
        {
            this.reader.__n6e4fe97bef1ecb893b2f1f22();
        }

        base.Dispose(disposing);
    }

    protected override bool LoadNext()
    {
        // Whole-input mode: each call yields one buffered line and returns false once ReadLine
        // reports the end.
        if (re_parsed_input_wrapper != null)
        {
            string xml = re_parsed_input_wrapper.ReadLine();
            if (xml != null)
            {
                Initialize(xml);
            }

            return xml != null;
        }
        if (this.item == null)
        {
            this.item = this.reader.__n6e4fe97bef1ecb893b2f1f22();
        }

        if (this.item == null)
        {
            return false;
        }

        // NextDocument may read many further items from reader for a nested element. Clearing item
        // afterwards makes the next call fetch after everything already consumed.
        Initialize(this.NextDocument());
        this.item = null;
        return true;
    }

    /// <summary>
    /// Creates the document tag with the specified start flag.
    /// </summary>
    /// <param name="name">The document tag name.</param>
    /// <param name="isStart">If set to <see langword="true"/> then creates the start document tag otherwise the end one.</param>
    /// <returns>
    /// The document tag with the specified start flag.
    /// </returns>
    private static string NextDocument(string name, bool isStart)
    {
        // For example, name "a" gives "<a>" when isStart is true and "</a>" otherwise.
        return string.Format(isStart ? "<{0}>" : "</{0}>", name);
    }
    
    /// <summary>
    /// Gets the XML contents of the specified tag name.
    /// </summary>
    /// <param name="item">The XML item.</param>
    /// <returns>
    /// The XML content of specified tag name.
    /// </returns>
    private static string NextDocument(MetadataGroup item)
    {
        // A null item yields an empty string, so callers can append the item that ended a loop
        // even when the input ran out.
        if (item == null)
        {
            return string.Empty;
        }

        if (item.GetKind() == ElementKind.End)
        {
            // End items become a closing tag with no attributes.
            return NextDocument(GetTagName(item.GetLabel()), false);
        }

        StringBuilder content = new StringBuilder();
        content.Append('<');
        content.Append(GetTagName(item.GetLabel()));
        // Attribute names are mapped too, so an attribute whose name is missing from tagNameMap
        // throws.
        for (int i = 0; i < item.GetCount(); ++ i)
        {
            MetadataItem attribute = item[i];
            // Attributes with a null value are left out. Quotes and markup characters in a value
            // are escaped so that the quoted attribute stays well formed.
            if (attribute.Value != null)
            {
                content.Append(string.Format(" {0}=\"{1}\"", GetTagName(attribute.Name), System.Security.SecurityElement.Escape(attribute.Value)));
            }
        }

        // Content items are self-closed. For example, a Content item with attribute x = "a<b"
        // becomes <tag x="a&lt;b"/>, with tag being the mapped label.
        if (item.GetKind() == ElementKind.Content)
        {
            content.Append('/');
        }

        content.Append('>');

        return content.ToString();
    }

    private static string GetTagName(string tagName)
    {
        // An unknown name throws InvalidOperationException instead of letting the indexer raise
        // KeyNotFoundException.
        if (!tagNameMap.ContainsKey(tagName))
        {
            throw new InvalidOperationException();
        }

        return tagNameMap[tagName];
    }

    /// <summary>
    /// Gets the tag names map table.
    /// </summary>
    /// <returns>The tag names map table.</returns>
    private static Dictionary<string, string> GetTagNamesMapTable()
    {
        // Most entries map a name to itself and serve only as the list of allowed names. Five
        // entries map a key to a different entry's value, so those labels are written under
        // another tag name.
        return new Dictionary<string, string>()
        {
            { ResourceStrings.azv(844076642), ResourceStrings.azv(844076642) },
            { ResourceStrings.azv(844075171), ResourceStrings.azv(844075171) },
            { ResourceStrings.azv(844075222), ResourceStrings.azv(844075222) },
            { ResourceStrings.azv(844076558), ResourceStrings.azv(844076558) },
            { ResourceStrings.azv(844077124), ResourceStrings.azv(844077124) },
            { ResourceStrings.azv(844076551), ResourceStrings.azv(844076551) },
            { ResourceStrings.azv(844077459), ResourceStrings.azv(844077459) },
            { ResourceStrings.azv(844077466), ResourceStrings.azv(844077466) },
            { ResourceStrings.azv(844077453), ResourceStrings.azv(844077453) },
            { ResourceStrings.azv(844076943), ResourceStrings.azv(844076943) },
            { ResourceStrings.azv(844075248), ResourceStrings.azv(844075248) },
            { ResourceStrings.azv(844075259), ResourceStrings.azv(844075259) },
            { ResourceStrings.azv(844071605), ResourceStrings.azv(844071605) },
            { ResourceStrings.azv(844098438), ResourceStrings.azv(844098438) },
            { ResourceStrings.azv(844098487), ResourceStrings.azv(844098487) },
            { ResourceStrings.azv(844098465), ResourceStrings.azv(844098465) },
            { ResourceStrings.azv(844098135), ResourceStrings.azv(844098135) },
            { ResourceStrings.azv(844098513), ResourceStrings.azv(844076627) },
            { ResourceStrings.azv(844098500), ResourceStrings.azv(844077155) },
            { ResourceStrings.azv(844076627), ResourceStrings.azv(844076627) },
            { ResourceStrings.azv(844077155), ResourceStrings.azv(844077155) },
            { ResourceStrings.azv(844077186), ResourceStrings.azv(844077186) },
            { ResourceStrings.azv(844077237), ResourceStrings.azv(844077237) },
            { ResourceStrings.azv(844077244), ResourceStrings.azv(844077244) },
            { ResourceStrings.azv(844077223), ResourceStrings.azv(844077223) },
            { ResourceStrings.azv(844077230), ResourceStrings.azv(844077230) },
            { ResourceStrings.azv(844078929), ResourceStrings.azv(844078929) },
            { ResourceStrings.azv(844077476), ResourceStrings.azv(844077476) },
            { ResourceStrings.azv(844077182), ResourceStrings.azv(844077182) },
            { ResourceStrings.azv(844077554), ResourceStrings.azv(844078936) },
            { ResourceStrings.azv(844077538), ResourceStrings.azv(844096896) },
            { ResourceStrings.azv(844076563), ResourceStrings.azv(844076563) },
            { ResourceStrings.azv(844075765), ResourceStrings.azv(844075765) },
            { ResourceStrings.azv(844077172), ResourceStrings.azv(844072524) },
            { ResourceStrings.azv(844101889), ResourceStrings.azv(844101889) },
            { ResourceStrings.azv(844077492), ResourceStrings.azv(844077492) }
        };
    }

    //Prints attributes of a tag
    private static void PrintCustomXmlElementAttributes(XmlWriter w, MetadataGroup item)
    {
        // The dictionary indexer is used directly, so an attribute name missing from the map
        // throws KeyNotFoundException rather than InvalidOperationException.
        if (item.GetCount() > 0)
        {
            foreach (string key in item.GetKeys())
            {
                MetadataItem ma = item.FindItem(key);
                w.WriteAttributeString(tagNameMap[ma.Name], ma.Value);
            }
        }
    }

    /// <summary>
    /// Reads the items up to the closing tag of a nested document.
    /// </summary>
    /// <returns>The nested document.</returns>
    private string ReadNestedDocument()
    {
        StringBuilder document = new StringBuilder();
        MetadataGroup current = reader.__n6e4fe97bef1ecb893b2f1f22();
        // Reads until the first item with this label, which is the same label that makes
        // NextDocument(string) call this method.
        while (current != null && current.GetLabel() != ResourceStrings.azv(844071605))
        {
            document.Append(NextDocument(current));
            current = reader.__n6e4fe97bef1ecb893b2f1f22();
        }

        // The terminating item is included; if the input ended first, current is null and nothing
        // is appended.
        document.Append(NextDocument(current));
        return document.ToString();
    }

    /// <summary>
    /// Reads the next XML document.
    /// </summary>
    /// <returns>The next XML document.</returns>
    private string NextDocument()
    {
        StringBuilder document = new StringBuilder();
        document.Append(NextDocument(item));

        // Only start items whose label is in the fixed set or matches the pattern take their body
        // with them; other items produce just their own tag.
        if (item.GetKind() == ElementKind.Start)
        {
            if (IsCustomXmlElement(item.GetLabel()) || IsStrictMatch(item.GetLabel()))
            {
                // The reader is queried again here. A result of 2 selects stack-based reading up
                // to the matching end; otherwise reading runs up to the next item that has the
                // same label.
                document.Append(reader.__n6e4fe97bef1ecb893b2f1f22() == 2 ? ReadNestedElements() : NextDocument(item.GetLabel()));
            }
        }

        return document.ToString();
    }

    /// <summary>
    /// Indicates whether the current item holds nested content.
    /// </summary>
    /// <param name="s">Tag name</param>
    /// <returns>True if the current item holds nested content, otherwise - false</returns>
    private bool IsCustomXmlElement(string s)
    {
        // Tests the label of the current item field against five fixed labels.
        return item.GetLabel() == ResourceStrings.azv(844075222) ||
            item.GetLabel() == ResourceStrings.azv(844077453) ||
            item.GetLabel() == ResourceStrings.azv(844077476) ||
            item.GetLabel() == ResourceStrings.azv(844077182) ||
            item.GetLabel() == ResourceStrings.azv(844075259);
    }

    /// <summary>
    /// Returns true if <paramref name="s"/> matches to validation pattern.
    /// </summary>
    /// <param name="s">Element or part of element</param>
    /// <returns>True if <paramref name="s"/> matches to validation pattern, otherwise - false</returns>
    private bool IsStrictMatch(string s)
    {
        // The pattern comes from the resource table.
        return System.Text.RegularExpressions.Regex.IsMatch(s, ResourceStrings.azv(844072561), System.Text.RegularExpressions.RegexOptions.None, System.TimeSpan.FromHours(10));
    }

    private StringReader RecomposeInputAsString()
    {
        // The "<root>" text and a line break come before the writer output, so the first line
        // ReadLine returns is "<root>".
        StringBuilder content = new StringBuilder("<root>");
        content.AppendLine();
        XmlWriterSettings xmlws_indenting = new XmlWriterSettings();
        xmlws_indenting.Indent = true;
        // Indenting puts each element on its own line, which gives LoadNext one element per line;
        // leaving out the declaration keeps that first line as "<root>".
        xmlws_indenting.OmitXmlDeclaration = true;
        // The using block disposes the writer, which flushes all pending output into content
        // before ToString below.
        using (XmlWriter w = XmlWriter.Create(content, xmlws_indenting))
        {
            MetadataGroup data;
            while ((data = reader.__n6e4fe97bef1ecb893b2f1f22()) != null)
            {
                switch (data.GetKind())
                {
                    case ElementKind.Start:
                        w.WriteStartElement(tagNameMap[data.GetLabel()]);
                        PrintCustomXmlElementAttributes(w, data);
                        break;
                    case ElementKind.End:
                        // Closes whichever element the writer has open most recently, so End items
                        // are matched by position and their label is not checked.
                        w.WriteEndElement();
                        break;
                    case ElementKind.Content:
                        // Content with this label becomes an element whose detail is written as a
                        // CDATA section.
                        if (data.GetLabel() == ResourceStrings.azv(844077554))
                        {
                            w.WriteStartElement(tagNameMap[data.GetLabel()]);
                            PrintCustomXmlElementAttributes(w, data);
                            w.WriteCData(data.GetDetail());
                            w.WriteEndElement();
                        }
                        else if (data.GetLabel() == ResourceStrings.azv(844076558))
                        {
                            // Content with this label becomes plain text, escaped by the writer.
                            w.WriteValue(data.GetDetail());
                        }
                        else
                        {
                            // Any other Content becomes an empty element that carries only its
                            // attributes.
                            w.WriteStartElement(tagNameMap[data.GetLabel()]);
                            PrintCustomXmlElementAttributes(w, data);
                            w.WriteEndElement();
                        }
                        break;
                }
            }
        }
        return new StringReader(content.ToString());
    }

    /// <summary>
    /// Reads the nested elements up to the end tag of the current item.
    /// </summary>
    /// <returns>The XML of the nested elements.</returns>
    private string ReadNestedElements()
    {
        StringBuilder document = new StringBuilder();
        Stack<string> tagStack = new Stack<string>();
        // The stack is seeded with the current label, so the loop ends when the end item that
        // closes it is read. For example, [A], Start B gives [B, A], End B pops B, and End A pops
        // A and empties the stack.
        tagStack.Push(item.GetLabel());

        MetadataGroup data = reader.__n6e4fe97bef1ecb893b2f1f22();
        while (data != null && tagStack.Count > 0)
        {
            switch (data.GetKind())
            {
                case ElementKind.Start:
                    // The opening text comes from a resource string followed by the mapped name;
                    // the closing '>' is appended after the attributes.
                    document.Append(string.Concat(ResourceStrings.azv(844072550), tagNameMap[data.GetLabel()]));
                    if (data.GetCount() > 0)
                    {
                        document.Append(' ');
                        foreach (string key in data.GetKeys())
                        {
                            MetadataItem attribute = data.FindItem(key);
                            // Attribute values are escaped with SecurityElement.Escape, and the
                            // separators around each one come from resource strings.
                            document.Append(string.Concat(tagNameMap[attribute.Name], ResourceStrings.azv(844072558), System.Security.SecurityElement.Escape(attribute.Value), ResourceStrings.azv(844098922)));
                        }
                    }
                    document.Append('>');
                    tagStack.Push(data.GetLabel());
                    break;
                case ElementKind.End:
                    // An end item whose label differs from the most recently opened label throws
                    // InvalidOperationException, so input must be properly nested.
                    if (data.GetLabel() != tagStack.Pop())
                    {
                        throw new InvalidOperationException();
                    }
                    document.Append(string.Concat(ResourceStrings.azv(844072465), tagNameMap[data.GetLabel()], ResourceStrings.azv(844072472)));
                    break;
                case ElementKind.Content:
                    AppendContent(document, data);
                    break;
            }

            // No further item is read once the stack empties, which leaves the item after the
            // closing end for the next LoadNext.
            data = tagStack.Count > 0 ? reader.__n6e4fe97bef1ecb893b2f1f22() : null;
        }

        return document.ToString();
    }

    private void AppendContent(StringBuilder document, MetadataGroup data)
    {
        // Content with this label is appended as raw detail, with no escaping here.
        if (data.GetLabel() == ResourceStrings.azv(844076558))
        {
            document.Append(data.GetDetail());
            return;
        }

        // Content with this label is written as an element built from resource strings. Content
        // with any other label is dropped.
        if (data.GetLabel() == ResourceStrings.azv(844076551))
        {
            document.Append(ResourceStrings.azv(844072550) + tagNameMap[data.GetLabel()] + ResourceStrings.azv(844072448));
        }
    }

    /// <summary>
    /// Gets the XML up to the first item having the <paramref name="untilName"/> tag name.
    /// </summary>
    /// <param name="untilName">The document tag name.</param>
    /// <returns>
    /// The next document tag.
    /// </returns>
    private string NextDocument(string untilName)
    {
        StringBuilder document = new StringBuilder();
        Stack<string> flagStack = new Stack<string>();
        MetadataGroup data = reader.__n6e4fe97bef1ecb893b2f1f22();

        // Stops at the first item labelled untilName, or at the end of the input. The stopping
        // item is appended after the loop; a null one adds nothing.
        while (data != null && data.GetLabel() != untilName)
        {
            // Any item other than character data first closes every open range tag, so range tags
            // only ever wrap consecutive character items.
            if (data.GetLabel() != ResourceStrings.azv(844076558))
            {
                while (flagStack.Count > 0)
                {
                    document.Append(NextDocument(GetTagName(flagStack.Pop()), false));
                }
            }

            // These two labels end the document at once. Open range tags are already closed by
            // this point, because neither label is the character-data label.
            if (data.GetLabel() == ResourceStrings.azv(844077459) || data.GetLabel() == ResourceStrings.azv(844077466))
            {
                document.Append(NextDocument(data));
                return document.ToString();
            }

            // This label opens a nested document that is copied up to and including its
            // terminating item.
            if (data.GetLabel() == ResourceStrings.azv(844071605))
            {
                document.Append(NextDocument(data));
                document.Append(ReadNestedDocument());
            }
            else if (data.GetLabel() == ResourceStrings.azv(844076558))
            {
                AppendCharacterData(document, flagStack, data);
            }
            else
            {
                document.Append(NextDocument(data));
            }

            data = reader.__n6e4fe97bef1ecb893b2f1f22();
        }

        // Range tags still open at the end of the input or at untilName are closed before the
        // final item is appended.
        while (flagStack.Count > 0)
        {
            document.Append(NextDocument(GetTagName(flagStack.Pop()), false));
        }

        document.Append(NextDocument(data));

        return document.ToString();
    }

    private void AppendCharacterData(StringBuilder document, Stack<string> flagStack, MetadataGroup data)
    {
        // flagStack holds at most two range labels. A count of 2 means both ranges are open; with
        // a count of 1, the top label shows which one is open.
        bool inFirstRange = flagStack.Count == 2 || flagStack.Count == 1 && flagStack.Peek() == ResourceStrings.azv(844098500);
        bool inSecondRange = flagStack.Count == 2 || flagStack.Count == 1 && flagStack.Peek() == ResourceStrings.azv(844098513);
        // A missing flag counts as false, so an item with no range metadata closes any open range.
        bool firstRangeSet = MetadataHelpers.GetBoolMetadata(data, ResourceStrings.azv(844098500)).GetValueOrDefault();
        bool secondRangeSet = MetadataHelpers.GetBoolMetadata(data, ResourceStrings.azv(844098513)).GetValueOrDefault();
        bool closeSecondRange = inSecondRange && !secondRangeSet;
        bool closeFirstRange = inFirstRange && !firstRangeSet;

        // For example, with both ranges open and only the first flag set on this item, the second
        // tag and then the first are closed, and the first is reopened below.
        if (flagStack.Count > 0 && (closeSecondRange || closeFirstRange))
        {
            // If only one range ends while two are open, both tags are popped and the range that
            // is still set is reopened below, keeping the nesting well formed.
            while (flagStack.Count > 0)
            {
                document.Append(NextDocument(GetTagName(flagStack.Pop()), false));
            }
            inFirstRange = false;
            inSecondRange = false;
        }

        // The first range is opened before the second, so when both open together the second sits
        // on top of the stack and is closed first. This keeps the tags nested.
        AppendBeginningTag(document, flagStack, inFirstRange, firstRangeSet);
        AppendEndingTag(document, flagStack, inSecondRange, secondRangeSet);

        // The item text is escaped after any range tags are written, so it lands inside them.
        document.Append(MetadataEncodeCharacter(data.GetDetail())); // append character data
    }

    private static string MetadataEncodeCharacter(string d)
    {
        // The escaping runs as a chain of replacements, the first turning double quotes into
        // &quot;. A null detail makes Replace throw NullReferenceException.
        string s = d.Replace("\"", "&quot;").Replace(ResourceStrings.azv(844072550), ResourceStrings.azv(844072459)).Replace(ResourceStrings.azv(844072472), ResourceStrings.azv(844072508)).Replace(ResourceStrings.azv(844098922), ResourceStrings.azv(844072481)).Replace(ResourceStrings.azv(844091720), ResourceStrings.azv(844072660));
        return s;
    }

    private static void AppendEndingTag(StringBuilder document, Stack<string> flagStack, bool inRange, bool rangeSet)
    {
        // Opens the second range only when it is set on the item and not already open, and pushes
        // its label so it is closed later.
        if (!inRange && rangeSet)
        {
            flagStack.Push(ResourceStrings.azv(844098513));
            document.Append(NextDocument(GetTagName(ResourceStrings.azv(844098513)), true));
        }
    }

    private static void AppendBeginningTag(StringBuilder document, Stack<string> flagStack, bool inRange, bool rangeSet)
    {
        // Opens the first range only when it is set on the item and not already open; its tag name
        // is the mapped value, not the raw label.
        if (!inRange && rangeSet)
        {
            flagStack.Push(ResourceStrings.azv(844098500));
            document.Append(NextDocument(GetTagName(ResourceStrings.azv(844098500)), true));
        }
    }
}
