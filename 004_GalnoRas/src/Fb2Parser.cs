/*
 * Parses FictionBook XML from a seekable stream in several independent passes, each of which
 * rewinds the stream to position 0 and opens its own XmlReader. IsFictionBook checks the first
 * significant node, and GetMetadata walks the root's description child into name/value items.
 * ExtractPlainText and ReadBodyText turn the root's body children into flat text or into text
 * rendered by a serializer taken from the supplied settings. ReadDocument replays the body as Add
 * and RemoveFirst calls on a handler, pairing opening nodes with a RemoveFirst when their element
 * closes. Most helpers record an element's Depth and read forward to the EndElement at that same
 * depth, so each consumes exactly its own subtree and hands the reader back on that end tag. An
 * XmlException in any pass except IsFictionBook becomes CorruptedDocumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;

internal sealed partial class Fb2Parser
{
    /// <summary>
    /// Keyed by the reader Depth of a paragraph inside a title: 3 (a p in a title directly under
    /// body, with FictionBook at depth 0) gives Heading1, and each extra level goes one heading
    /// deeper; callers only look up depths of 3 or more and clamp with Math.Min(depth, 8), so every
    /// key they can produce exists.
    /// </summary>
    private static readonly Dictionary<int, HeadingLevel> HeadingLevels = CreateHeadingLevels();
    /// <summary>
    /// Translates element names found under title-info and publish-info to metadata item names; a
    /// name missing here makes MapMetadataName return null, and ReadInfo then drops that element.
    /// </summary>
    private static readonly Dictionary<string, string> MetadataNames = CreateMetadataNames();
    /// <summary>
    /// Text appended by ReadPlainText when one of these elements closes: paragraphs, verse lines,
    /// author lines and table rows end a line, while cells end with a space so the cells of one row
    /// stay on one line.
    /// </summary>
    private static readonly Dictionary<string, string> ClosingSeparators = CreateClosingSeparators();
    /// <summary>
    /// Same depth keys as HeadingLevels, but giving the style names used by GetLayoutOptions in the
    /// rendered-text path.
    /// </summary>
    private static readonly Dictionary<int, string> HeadingStyles = CreateHeadingStyles();
    /// <summary>
    /// In ReadPlainText the start of one of these elements resets the line counter; in StartElement
    /// and AppendFormattedElement its name becomes the current style, except that StartElement
    /// tests section before this list, so section never sets the style there.
    /// </summary>
    private static readonly string[] StructureElements = CreateStructureElements();

    /// <summary>
    /// Reports whether the first significant node is a FictionBook element; malformed XML yields
    /// false instead of an exception. The rewind happens outside the try, so a stream that cannot
    /// seek fails with the stream's own exception.
    /// </summary>
    public static bool IsFictionBook(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");

        stream.Position = 0;
        try
        {
            // The default XmlReaderSettings do not close the input, so disposing the reader leaves
            // the stream open for later passes to rewind and reuse.
            using (var reader = XmlReader.Create(stream))
               return IsFictionBookRoot(reader);
        }
        catch (XmlException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns metadata from the first description element that is a direct child of the root, or
    /// null when there is none. Reading stops as soon as that element is done, so XML after it is
    /// never parsed and errors there go unnoticed.
    /// </summary>
    public static IEnumerable<MetadataItem> GetMetadata(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");

        try
        {
            stream.Position = 0;
            using (var reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    // Depth 1 means a direct child of the root element; description elements
                    // nested deeper are ignored.
                    if (reader.Depth == 1 && reader.LocalName == "description")
                        return ReadDescription(reader);
                }
            }

            // The document has no description element
            return null;
        }
        catch (XmlException)
        {
            // Only XmlException is converted here; a description with no usable values throws
            // CorruptedDocumentException directly from ReadDescription or CreateMetadataItems.
            throw new CorruptedDocumentException();
        }
    }

    /// <summary>
    /// Joins the plain text of every body that is a direct child of the root, in document order; a
    /// document without a body gives an empty string.
    /// </summary>
    public static string ExtractPlainText(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");

        try
        {
            var content = new StringBuilder();
            stream.Position = 0;
            using (var reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.LocalName == "body")
                    {
                        // Before each later body, two line breaks end the previous text and add
                        // one blank line; the check on Length means a first body that produced no
                        // text gets no separator, and ReadPlainText trims trailing whitespace so
                        // blank lines do not pile up.
                        if (content.Length > 0)
                        {
                            content.AppendLine();
                            content.AppendLine();
                        }
                        content.Append(ReadBody(reader));
                    }
                }
            }
            return content.ToString();
        }
        catch (XmlException)
        {
            throw new CorruptedDocumentException();
        }
    }

    /// <summary>
    /// Feeds the handler a DocumentStart, then the body events from ReadBodies, then one
    /// RemoveFirst matching the DocumentStart. If parsing fails midway, the handler keeps what was
    /// added so far and that closing RemoveFirst is not issued.
    /// </summary>
    public static void ReadDocument(Stream stream, ElementCollection2 handler)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
        if (handler == null)
            throw new ArgumentNullException("handler");

        try
        {
            stream.Position = 0;
            using (var reader = XmlReader.Create(stream))
            {
                handler.Add(new DocumentStart());

                ReadBodies(reader, handler);

                handler.RemoveFirst();
            }
        }
        catch (XmlException)
        {
            throw new CorruptedDocumentException();
        }
    }

    /// <summary>
    /// Like ExtractPlainText, but each body found is rendered through a BodyContext built from
    /// settings. settings is not checked for null; it is first used when a body element is reached.
    /// </summary>
    public static string ReadBodyText(Stream stream, SignatureProviderBase2 settings)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");

        try
        {
            var content = new StringBuilder();
            stream.Position = 0;
            using (var reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.LocalName == "body")
                    {
                        if (content.Length > 0)
                        {
                            content.AppendLine();
                            content.AppendLine();
                        }
                        content.Append(ReadFormattedBody(reader, settings));
                    }
                }
            }
            return content.ToString();
        }
        catch (XmlException)
        {
            throw new CorruptedDocumentException();
        }
    }

    #region private methods

    private static Dictionary<int, HeadingLevel> CreateHeadingLevels()
    {
        return new Dictionary<int, HeadingLevel>
        {
            { 3, HeadingLevel.Heading1 },
            { 4, HeadingLevel.Heading2 },
            { 5, HeadingLevel.Heading3 },
            { 6, HeadingLevel.Heading4 },
            { 7, HeadingLevel.Heading5 },
            { 8, HeadingLevel.Heading6 }
        };
    }

    private static Dictionary<string, string> CreateMetadataNames()
    {
        return new Dictionary<string, string>
        {
            { "book-title"      ,"title" },
            { "lang"            ,"language" },
            { "keywords"        ,"keywords" },
            { "book-name"       ,"subject" },
            { "year"            ,"published-date" },
            { "publisher"       ,"publisher" }
        };
    }

    private static Dictionary<string, string> CreateClosingSeparators()
    {
        return new Dictionary<string, string>
        {
            { "p", Environment.NewLine },
            { "v", Environment.NewLine },
            { "text-author", Environment.NewLine },
            { "tr", Environment.NewLine },
            { "td", " " },
            { "th", " " }
        };
    }

    private static Dictionary<int, string> CreateHeadingStyles()
    {
        return new Dictionary<int, string>
        {
            { 3, "H1" },
            { 4, "H2" },
            { 5, "H3" },
            { 6, "H4" },
            { 7, "H5" },
            { 8, "H6" }
        };
    }

    private static string[] CreateStructureElements()
    {
        return new[] { "section", "poem", "epigraph", "cite", "stanza", "title", "subtitle", "text-author", "annotation" };
    }

    /// <summary>
    /// Skips the XML declaration (whose LocalName is xml), whitespace and comments, and decides on
    /// the first other node: true only if its local name is FictionBook, so any namespace or prefix
    /// is accepted. Example: a declaration, a comment and then a FictionBook element give true; any
    /// other element or processing instruction first gives false, as does input with no nodes.
    /// </summary>
    private static bool IsFictionBookRoot(XmlReader reader)
    {
        var isWhitespace = false;
        while(reader.Read())
        {
            var isXml = reader.LocalName == "xml";
            isWhitespace = reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.Comment;
            if (!isXml && !isWhitespace && reader.LocalName != "FictionBook")
                return false;
            if (reader.LocalName == "FictionBook")
                return true;
        }
        return false;
    }

    /// <summary>
    /// Streams each body that is a direct child of the root into the handler. When
    /// LayoutMath.IsActivated() returns false, reading stops at the second body, so only the first
    /// one is emitted.
    /// </summary>
    private static void ReadBodies(XmlReader reader, ElementCollection2 handler)
    {
        var checkLimit = LayoutMath.IsActivated();
        var bodyCount = 0;
        while (reader.Read())
        {
            if (reader.Depth == 1 && reader.LocalName == "body")
            {
                bodyCount++;
                if (!checkLimit && bodyCount > 1)
                    break;

                ReadStructuredBody(reader, handler);
            }
        }
    }

    /// <summary>
    /// Collects values from title-info and publish-info children and returns them when the
    /// description's end tag is reached. ReadInfo consumes a whole info block, and the depth check
    /// ignores deeper nodes, so other children and their descendants contribute nothing. Both
    /// blocks share one dictionary, so a later value with the same metadata name replaces an
    /// earlier one. Running out of input before the end tag throws.
    /// </summary>
    private static IEnumerable<MetadataItem> ReadDescription(XmlReader reader)
    {
        var depth = reader.Depth;
        var values = new Dictionary<string, string>();
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return CreateMetadataItems(values);

            if (reader.Depth <= depth + 1 && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == "title-info" || reader.LocalName == "publish-info")
                    ReadInfo(reader, values);
            }
        }

        // The element shouldn't be empty
        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// A description that yielded no recognised value is treated as corrupt rather than returned
    /// empty; item order is whatever the Dictionary enumeration gives.
    /// </summary>
    private static IEnumerable<MetadataItem> CreateMetadataItems(Dictionary<string, string> values)
    {
        if (values.Count == 0)
            throw new CorruptedDocumentException();

        var result = new List<MetadataItem>();
        foreach (var pair in values)
            result.Add(new MetadataItem(pair.Key, pair.Value));

        return result;
    }

    /// <summary>
    /// Reads one info block: author children become one combined name under author, annotation
    /// becomes flattened text under description, and any other child goes through ReadInfoItem and
    /// is kept only if its name maps. A second author element overwrites the first, so only the
    /// last author is returned.
    /// </summary>
    private static void ReadInfo(XmlReader reader, Dictionary<string, string> values)
    {
        var depth = reader.Depth;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return;

            if (reader.Depth <= depth + 1 && reader.NodeType == XmlNodeType.Element)
            {
                string value;
                if (reader.LocalName == "author")
                {
                    values["author"] = ReadAuthor(reader); 
                }
                else if (reader.LocalName == "annotation")
                {
                    values["description"] = ReadPlainText(reader);
                }
                else
                {
                    string name = ReadInfoItem(reader, out value); 
                    if (!string.IsNullOrEmpty(name))
                        values[name] = value;
                }
            }
        }
    }

    /// <summary>
    /// Reads one child element to its end tag and returns its mapped name, with the last text node
    /// seen as the value. If the element holds nested elements, the name comes from the last nested
    /// element that started, not the outer one. Example: lang containing en gives language with
    /// value en; genre containing x gives null, which ReadInfo discards.
    /// </summary>
    private static string ReadInfoItem(XmlReader reader, out string value)
    {
        var depth = reader.Depth;
        var name = reader.LocalName;
        var lastTextValue = string.Empty;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
            {
                value = lastTextValue;
                return MapMetadataName(name);
            }

            if (reader.NodeType == XmlNodeType.Element)
                name = reader.LocalName;

            if (reader.NodeType == XmlNodeType.Text)
                lastTextValue = reader.Value;
        }

        // The element shouldn't just open, it should have some value inside
        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// Null and empty names, and names not in MetadataNames, give null; ReadInfo skips any element
    /// whose mapped name is null or empty.
    /// </summary>
    private static string MapMetadataName(string name)
    {
        // Map the FB2 element name to the metadata item name
        if (string.IsNullOrEmpty(name) || !MetadataNames.ContainsKey(name))
            return null;

        return MetadataNames[name];
    }

    private static string ReadAuthor(XmlReader reader)
    {
        // The element consists of elements where every one represents 
        // a part of author's name. Some of them can be missing.
        var depth = reader.Depth;
        // Keyed by the most recent element name; the current text is stored whenever any end tag
        // arrives, so other child elements are stored too, but CombineAuthorName reads only four
        // keys.
        var values = new Dictionary<string, string>();
        var name = string.Empty;
        var value = string.Empty;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return CombineAuthorName(values);

            if (reader.NodeType == XmlNodeType.Element)
            {
                name = reader.LocalName;
                // Reset on every start so a name part without text stores an empty string, which
                // AppendName then skips.
                value = string.Empty;
            }

            if (reader.NodeType == XmlNodeType.Text)
                value = reader.Value;

            // If the name element is gathered add it to the collection
            if (reader.NodeType == XmlNodeType.EndElement && !string.IsNullOrEmpty(name))
                values[name] = value;
        }

        // The element shouldn't be empty
        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// Joins first, middle and last name with single spaces in that order, skipping missing or
    /// empty parts; a nickname is wrapped in parentheses only when some part came before it.
    /// Example: first-name A, last-name C and nickname N give "A C (N)"; nickname N alone gives
    /// "N"; no parts give an empty string.
    /// </summary>
    private static string CombineAuthorName(Dictionary<string, string> values)
    {
        var combined = new StringBuilder();
        AppendName(combined, values.ContainsKey("first-name") ? values["first-name"] : null);
        AppendName(combined, values.ContainsKey("middle-name") ? values["middle-name"] : null);
        AppendName(combined, values.ContainsKey("last-name") ? values["last-name"] : null);
        if (values.ContainsKey("nickname"))
        {
            var nickname = values["nickname"];
            if (combined.Length > 0)
                nickname = string.Format(CultureInfo.CurrentCulture, "({0})", nickname);
            AppendName(combined, nickname);
        }
        return combined.ToString();
    }

    /// <summary>
    /// Adds a separating space only between parts, never before the first one.
    /// </summary>
    private static void AppendName(StringBuilder combined, string name)
    {
        if (string.IsNullOrEmpty(name))
            return;

        if (combined.Length > 0)
            combined.Append(' ');

        combined.Append(name);
    }

    private static string ReadBody(XmlReader reader)
    {
        // Read up to the closing element and return body value
        return ReadPlainText(reader);
    }

    /// <summary>
    /// Flattens an element's subtree to text; the reader starts on the start tag and ends on the
    /// matching end tag. The empty variable is a running count of characters appended since the
    /// last structure element started, and it decides whether a new structure element or paragraph
    /// needs a line break first. Example: two paragraphs A and B give A, a break from the first p's
    /// end tag, a break from the second p's start because the count is positive, then B, so
    /// paragraphs end up separated by a blank line. Trailing whitespace is trimmed, and running out
    /// of input throws.
    /// </summary>
    private static string ReadPlainText(XmlReader reader)
    {
        var depth = reader.Depth;
        var empty = 0;
        var body = new StringBuilder();
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return body.ToString().TrimEnd();

            // Runs before initialLength is taken, so the break it inserts does not count toward
            // the new element's characters, and the count restarts at 0.
            empty = StartStructureElement(reader, body, empty);

            var initialLength = body.Length;

            StartLine(reader, body, empty);

            if (reader.NodeType == XmlNodeType.Text && !string.IsNullOrEmpty(reader.Value))
                body.Append(JoinSoftWrappedLines(reader.Value));

            AppendClosingSeparator(reader, body);

            // Counts everything this node added (line starts, text and closing separators), so
            // even a closed paragraph with no text makes the next p start a new line.
            empty += body.Length - initialLength;
        }

        // The element shouldn't be empty
        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// table is tested separately because it is not in StructureElements. The break is added only
    /// when something was written since the previous structure start, so nested starts such as
    /// section then title do not stack blank lines.
    /// </summary>
    private static int StartStructureElement(XmlReader reader, StringBuilder body, int empty)
    {
        // Replace paragraph of given elements with new lines in order to parser text into the lines
        if (reader.NodeType == XmlNodeType.Element && (reader.LocalName == "table" || Array.IndexOf(StructureElements, reader.LocalName) >= 0))
        {
            if (empty > 0)
                body.AppendLine();

            return 0;
        }

        return empty;
    }

    /// <summary>
    /// empty-line always produces a break, even at the very start; a p produces one only when text
    /// was written since the last structure element started, so the first paragraph right after
    /// such a start gets no leading break.
    /// </summary>
    private static void StartLine(XmlReader reader, StringBuilder body, int empty)
    {
        // Detect empty line or paragraph element and start a new line if the body is not empty
        var isEmptyLine = reader.LocalName == "empty-line";
        var isParagraph = reader.LocalName == "p" && empty > 0;
        // The NodeType check keeps the end tag of an empty-line written with separate start and
        // end tags from adding a second break.
        if (reader.NodeType == XmlNodeType.Element && (isEmptyLine || isParagraph))
            body.AppendLine();
    }

    private static void AppendClosingSeparator(XmlReader reader, StringBuilder body)
    {
        // Append the separator defined for the closing element
        if (reader.NodeType == XmlNodeType.EndElement && ClosingSeparators.ContainsKey(reader.LocalName))
            body.Append(ClosingSeparators[reader.LocalName]);
    }

    /// <summary>
    /// Joins a text node that was wrapped across several source lines into one line with single
    /// spaces, dropping whitespace-only lines. A kept line followed by any further line, even a
    /// blank one, is trimmed on both sides (the first kept line only at its end); the line with
    /// nothing after it loses only leading whitespace. Example: "Hello\n   world  \n  end " becomes
    /// "Hello world end "; a single-line value is returned unchanged.
    /// </summary>
    private static string JoinSoftWrappedLines(string value)
    {
        // Helper reader detects the soft line wrap, and append extra space when need it
        var builder = new StringBuilder();
        using (TextReader content = new StringReader(value))
        {
            // Only compared with 0 as a marker that something was written; its exact value is
            // never used.
            int length = 0;
            string line = content.ReadLine();
            while (line is object)
            {
                if (string.IsNullOrEmpty(line.Trim()))
                {
                    line = content.ReadLine();
                    continue;
                }

                if (length > 0)
                    builder.Append(' ');

                var nextLine = content.ReadLine();
                if (length == 0)
                    builder.Append(nextLine == null ? line : line.TrimEnd());
                else if (nextLine != null)
                    builder.Append(line.Trim());
                else
                    builder.Append(line.TrimStart());

                length += line.Length;
                line = nextLine;
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Replays one body as handler events. tagStack mirrors the opening nodes added to the handler,
    /// starting with the body's own node, so each matched end tag issues exactly one RemoveFirst
    /// and whatever is still open when reading stops can be closed innermost first. lineIndex
    /// counts how many emphasis or strong elements enclose the current node; those add no handler
    /// node and only change the flag given with text.
    /// </summary>
    private static void ReadStructuredBody(XmlReader reader, ElementCollection2 handler)
    {
        var tagStack = new Stack<string>();
        tagStack.Push("body");

        var checkLimit = LayoutMath.IsActivated();
        var depth = reader.Depth;
        // Opened for the body element and matched by the body entry pushed above; GetAttribute
        // gives null when the body has no name attribute.
        handler.Add(new NamedTextNode(reader.GetAttribute("name")));
        var lineIndex = 0;
        // Track the current style and table position
        var textStyle = new SectionState();
        var sectionCounter = 0;
        while (reader.Read())
        {
            // The body's own end tag closes everything still on the stack, the body entry
            // included.
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
            {
                CloseElements(handler, tagStack, checkLimit);
                break;
            }

            // Break reading document if limit is reached
            if (!checkLimit
                && reader.NodeType == XmlNodeType.Element
                && reader.LocalName == "section"
                && !LayoutMath.IsWithinHeight(++sectionCounter))
            {
                // sectionCounter changes only on section starts while checkLimit is false, because
                // the increment sits after the other short-circuited conditions. Once
                // LayoutMath.IsWithinHeight rejects the count, everything open is closed and the
                // rest of the body is skipped.
                CloseOpenElements(handler, tagStack);
                break;
            }

            // Each node is a start tag, a text node or an end tag, so at most one of these three
            // calls acts on it; lineIndex is threaded through the start and end handlers.
            lineIndex = HandleElementStart(reader, handler, tagStack, textStyle, lineIndex);

            HandleText(reader, handler, lineIndex);

            lineIndex = HandleElementEnd(reader, handler, tagStack, textStyle, lineIndex);
        }
    }

    /// <summary>
    /// Pops every remaining entry with a matching RemoveFirst, innermost first. When verifyLimit is
    /// false, an extra NamedTextNode carrying the text from
    /// EvaluationMessages2.GetEvaluationMessage() is added and closed while the last entry, the
    /// body, is still open.
    /// </summary>
    private static void CloseElements(ElementCollection2 handler, Stack<string> tagStack, bool verifyLimit)
    {
        // Restrictedly end all the opened elements to avoid
        // infinity output in a case of invalid structure
        while (tagStack.Count > 0)
        {
            if (!verifyLimit && tagStack.Count == 1)
            {
                handler.Add(new NamedTextNode());
                handler.ReportFailure(new FontDescriptor(), EvaluationMessages2.GetEvaluationMessage());
                handler.RemoveFirst();
            }

            handler.RemoveFirst();
            tagStack.Pop();
        }
    }

    /// <summary>
    /// Text goes through JoinSoftWrappedLines and is reported with a flag that is true while at
    /// least one emphasis or strong element is open.
    /// </summary>
    private static void HandleText(XmlReader reader, ElementCollection2 handler, int lineIndex)
    {
        if (reader.NodeType == XmlNodeType.Text)
            handler.ReportFailure(new FontDescriptor(lineIndex > 0), JoinSoftWrappedLines(reader.Value));
    }

    /// <summary>
    /// emphasis and strong only raise lineIndex and push nothing, so their end tags are matched by
    /// the decrement in HandleElementEnd, not by the stack. When StartElement returns null
    /// (empty-line and unrecognised names), nothing is pushed and no RemoveFirst will be issued for
    /// that element.
    /// </summary>
    private static int HandleElementStart(XmlReader reader, ElementCollection2 handler, Stack<string> tagStack, SectionState textStyle, int lineIndex)
    {
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName == "emphasis" || reader.LocalName == "strong")
                return ++lineIndex;

            // Define the markup for all supported markups
            var tag = StartElement(reader, handler, textStyle);

            // Add the tags that need a closing markup to the queue
            if (!string.IsNullOrEmpty(tag))
                tagStack.Push(tag);
        }

        return lineIndex;
    }

    /// <summary>
    /// A v end tag adds an EmptyLineNode, since v starts never push anything. Other end tags close
    /// a node only when they match the stack top, so end tags of elements that were never pushed
    /// are ignored and the stack stays in step with the handler. The body entry stays at the bottom
    /// until the body's end tag, so Peek always finds an entry. Closing the element that set
    /// textStyle.Style clears it, so later paragraphs are no longer headings.
    /// </summary>
    private static int HandleElementEnd(XmlReader reader, ElementCollection2 handler, Stack<string> tagStack, SectionState textStyle, int lineIndex)
    {
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            if (reader.LocalName == "emphasis" || reader.LocalName == "strong")
                return --lineIndex;

            // Close an element with the closing markup
            if (reader.LocalName == "v")
                handler.Add(new EmptyLineNode());
            else if (reader.LocalName == tagStack.Peek())
            {
                if (reader.LocalName == textStyle.Style)
                    textStyle.Style = null;
                handler.RemoveFirst();
                tagStack.Pop();
            }
        }
        return lineIndex;
    }

    /// <summary>
    /// Same unwinding as CloseElements, but the extra message node is always added before the last
    /// entry closes; it runs only when the section limit cuts the body short.
    /// </summary>
    private static void CloseOpenElements(ElementCollection2 handler, Stack<string> tagStack)
    {
        while (tagStack.Count > 0)
        {
            // Restrictedly end all the opened elements to avoid
            // infinity output in a case of invalid structure
            if (tagStack.Count == 1)
            {
                handler.Add(new NamedTextNode());
                handler.ReportFailure(new FontDescriptor(), EvaluationMessages2.GetEvaluationMessage());
                handler.RemoveFirst();
            }

            handler.RemoveFirst();
            tagStack.Pop();
        }
    }

    /// <summary>
    /// Adds the opening node for one element and returns the tag to push, or null when nothing must
    /// be closed later. section opens a NamedTextNode with its id attribute and leaves the style
    /// unchanged; other structure elements record their name as the current style. The link target
    /// is looked up by the qualified name xlink:href, so it is found only when the document uses
    /// that prefix.
    /// </summary>
    private static string StartElement(XmlReader reader, ElementCollection2 handler, SectionState textStyle)
    {
        var element = reader.LocalName;
        if (element == "section")
        {
            handler.Add(new NamedTextNode(reader.GetAttribute("id")));
        }
        else if (Array.IndexOf(StructureElements, element) > -1)
        {
            textStyle.Style = element;
            handler.Add(new LabelContent(element)); // title, subtitle, ...
        }
        else if (element == "a")
        {
            handler.Add(new TextValue5(reader.GetAttribute("xlink:href")));
        }
        else if (element == "empty-line")
        {
            handler.Add(new EmptyLineNode());
            return null;
        }
        else if (element == "p")
        {
            // The paragraph's own reader depth decides its heading level in CreateParagraph.
            handler.Add(CreateParagraph(textStyle.Style, reader.Depth));
        }
        else // table, td, th, tr and the rest
        {
            return StartTableElement(reader, handler, textStyle);
        }
        return element;
    }

    /// <summary>
    /// Handles table, tr, td and th and returns null for anything else, which then gets neither a
    /// node nor a stack entry. RowIndex advances right after a row node is added, so cells use
    /// RowIndex - 1 to get their enclosing row's index, and ColumnIndex advances once per cell from
    /// the value ResetColumnIndex set.
    /// </summary>
    private static string StartTableElement(XmlReader reader, ElementCollection2 handler, SectionState textStyle)
    {
        var element = reader.LocalName;
        if (element == "table")
        {
            textStyle.ResetRowIndex();
            handler.Add(new ContentNode());
        }
        else if (element == "tr")
        {
            textStyle.ResetColumnIndex();
            handler.Add(new ValueHolder6(textStyle.RowIndex));
            textStyle.RowIndex = textStyle.RowIndex + 1;
        }
        else if (element == "td" || element == "th")
        {
            handler.Add(new Dimensions3(textStyle.RowIndex - 1, textStyle.ColumnIndex)); // It's assumed that rowIndex has been initialized when a new row starts
            textStyle.ColumnIndex = textStyle.ColumnIndex + 1;
        }
        else
            return null;
        
        return element;
    }

    /// <summary>
    /// Example: with FictionBook at depth 0, body 1, section 2 and title 3, a p at depth 4 gives
    /// Heading2; a p in a title directly under body is at depth 3 and gives Heading1; depths above
    /// 8 are clamped to Heading6.
    /// </summary>
    private static DocumentHolder2 CreateParagraph(string style, int depth)
    {
        // The code defines the following mapping:
        // * the section title is a heading starting with 1st level
        // * the rest of tags is the default paragraph
        if (style == "title" && depth >= 3)
            return new DocumentHolder2(HeadingLevels[Math.Min(depth, 8)]);

        return new DocumentHolder2();
    }

    /// <summary>
    /// Every body read gets a new BodyContext, and so a new serializer from
    /// settings.CreateSigner().
    /// </summary>
    private static string ReadFormattedBody(XmlReader reader, SignatureProviderBase2 settings)
    {
        var recognizer = new BodyContext(settings);
        var body = new StringBuilder();
        body.Append(ReadFormattedElements(recognizer, reader));
        return body.ToString();
    }

    /// <summary>
    /// Reads until XmlReader.Read returns false, with no depth check, so it returns only at the end
    /// of the document. paragraphStyle holds just one structure name: a nested structure element
    /// replaces the outer one, and closing it sets null rather than restoring the outer name.
    /// </summary>
    private static string ReadFormattedElements(BodyContext recognizer, XmlReader reader)
    {
        var body = new StringBuilder();
        string paragraphStyle = null;
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.EndElement && paragraphStyle == reader.LocalName)
                paragraphStyle = null;

            if (reader.NodeType == XmlNodeType.Element)
                paragraphStyle = AppendFormattedElement(recognizer, reader, body, paragraphStyle);
        }
        return body.ToString();
    }

    /// <summary>
    /// p, text-author and stanza are consumed whole by ReadParagraph, which leaves the reader on
    /// their end tag, and are rendered with layout options from the style and the element's depth;
    /// one with no text and no v renders nothing. text-author and stanza are themselves in
    /// StructureElements, so they render with their own name as style and get default layout.
    /// Tables are consumed whole by ReadTable.
    /// </summary>
    private static string AppendFormattedElement(BodyContext recognizer, XmlReader reader, StringBuilder body, string paragraphStyle)
    {
        var newStyle = paragraphStyle;
        var elementIndex = Array.IndexOf(StructureElements, reader.LocalName);
        if (elementIndex != -1)
            newStyle = reader.LocalName;

        if (reader.LocalName == "p" || reader.LocalName == "text-author" || reader.LocalName == "stanza")
        {
            var style = ReadParagraph(reader);
            if (style != null)
                body.Append(recognizer.Serializer.Render(style, GetLayoutOptions(newStyle, reader.Depth)));
        }

        if (reader.LocalName == "table")
            body.Append(ReadTable(recognizer, reader));

        return newStyle;
    }

    /// <summary>
    /// Renders a table row by row with the renderer from recognizer.Provider.CreateOptions(),
    /// concatenating the text of all rows, and returns on the table's end tag, leaving the reader
    /// there.
    /// </summary>
    private static string ReadTable(BodyContext recognizer, XmlReader reader)
    {
        var body = new StringBuilder();
        var depth = reader.Depth;
        var context = new TableState(recognizer.Provider.CreateOptions());
        while (reader.Read())
        {
            // The end of the table element
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return body.ToString();

            // Order matters: for td and th, HandleTableStart reads the cell through ReadParagraph,
            // which leaves the reader on the cell's end tag, so HandleTableEnd in the same pass
            // sees that end tag and adds the cell. With the calls swapped, that end tag would be
            // skipped and the cell lost.
            HandleTableStart(reader, recognizer, context);
            HandleTableEnd(reader, context, body);
        }
        return body.ToString();
    }

    private static void HandleTableStart(XmlReader reader, BodyContext recognizer, TableState context)
    {
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName == "tr")
            {
                // RowIndex and CellIndex start at -1, so the first row is 0 and, after the
                // increment in HandleTableEnd, the first cell of each row is 0.
                context.RowIndex = context.RowIndex + 1;
                context.CellIndex = -1;
                context.Row = new TableRow(context.RowIndex);
            }

            if (reader.LocalName == "td" || reader.LocalName == "th")
                context.CellText = ReadCell(recognizer, reader);
        }
    }

    /// <summary>
    /// A cell end adds a TableCell holding the text read at its start; a row end renders the row
    /// and drops it. CellText is set afresh at every cell start, so an empty cell gets null rather
    /// than the previous cell's text.
    /// </summary>
    private static void HandleTableEnd(XmlReader reader, TableState context, StringBuilder body)
    {
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            if (reader.LocalName == "tr")
            {
                body.Append(context.Renderer.RenderDefault(context.Row));
                context.Row = null;
            }

            if (reader.LocalName == "td" || reader.LocalName == "th")
            {
                context.CellIndex = context.CellIndex + 1;
                var styled = new TableCell(context.RowIndex, context.CellIndex, context.CellText);
                context.Row.AddCell(styled);
            }
        }
    }

    /// <summary>
    /// Null when the cell has no text and no v; otherwise always rendered with
    /// TextLayoutOptions.Compact, whatever style is current.
    /// </summary>
    private static string ReadCell(BodyContext recognizer, XmlReader reader)
    {
        var style = ReadParagraph(reader);
        if (style == null)
            return null;
        return recognizer.Serializer.Render(style, TextLayoutOptions.Compact);
    }

    /// <summary>
    /// Same rule as CreateParagraph: inside a title at depth 3 or deeper the paragraph gets style
    /// H1 to H6 by depth, clamped at 8, and everything else gets TextLayoutOptions.Default.
    /// Example: a p at depth 5 inside a title gives H3.
    /// </summary>
    private static TextLayoutOptions GetLayoutOptions(string style, int depth)
    {
        if (style == "title" && depth >= 3)
        {
            int? left = null;
            return new TextLayoutOptions(left, null, HeadingStyles[Math.Min(depth, 8)]);
        }

        return TextLayoutOptions.Default;
    }

    /// <summary>
    /// Builds a chain of PathSegment nodes for one element's text, returning the first node, or
    /// null if nothing was appended. The strong and emphasis flags are raised by any node of that
    /// name, start or end, and an end tag clears its flag only after the style for that node has
    /// been captured, so text inside those elements is marked. Names are compared with reader.Name,
    /// the qualified name. Running out of input returns what was built instead of throwing.
    /// </summary>
    private static PathSegment ReadParagraph(XmlReader reader)
    {
        var depth = reader.Depth;
        PathSegment root = null;
        PathSegment node = null;
        var isStrong = false;
        var isEmphasis = false;
        while (reader.Read())
        {
            // The end of the paragraph element
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return root;

            isStrong |= reader.Name == "strong";
            isEmphasis |= reader.Name == "emphasis";
            var style = new TwoFlagValue(isStrong, isEmphasis);

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                isStrong = reader.Name != "strong" && isStrong;
                isEmphasis = reader.Name != "emphasis" && isEmphasis;
                // A v end tag adds a line-break segment, so the verse lines of a stanza render as
                // separate lines.
                node = AppendLineBreak(reader, node, style);
            }

            node = AppendText(reader, node, style);

            // Save a first node as the root node
            if (root == null)
                root = node;
        }

        return root;
    }

    /// <summary>
    /// Returns a new root segment when nothing exists yet, the result of parent.Append otherwise,
    /// and the parent itself for any node that is not a v end tag.
    /// </summary>
    private static PathSegment AppendLineBreak(XmlReader reader, PathSegment parent, TwoFlagValue style)
    {
        // Replace a line break tag with a new line. It has to be the end of the paragraph.
        if (reader.Name == "v")
        {
            // Don't append after the root node
            if (parent == null)
                return new PathSegment(Environment.NewLine, style);

            // The new node for the new paragraph line has to be appended at the end.
            return parent.Append(Environment.NewLine, style);
        }
        return parent;
    }

    /// <summary>
    /// Same chaining rule as AppendLineBreak, applied to text nodes; unlike the plain-text and
    /// handler paths, soft-wrapped lines are not joined here.
    /// </summary>
    private static PathSegment AppendText(XmlReader reader, PathSegment parent, TwoFlagValue style)
    {
        if (reader.NodeType == XmlNodeType.Text)
        {
            // Don't append after the root node
            if (parent == null)
                return new PathSegment(reader.Value, style);

            return parent.Append(reader.Value, style);
        }
        return parent;
    }

    #endregion

    private sealed partial class BodyContext
    {
        private SignatureProviderBase2 provider;
        private UrlBuilderBase serializer;

        /// <summary>
        /// Keeps the settings for ReadTable, which asks them for table options, and creates the
        /// serializer once; every paragraph and cell of the body is rendered with it.
        /// </summary>
        public BodyContext(SignatureProviderBase2 settings)
        {
            Provider = settings;
            Serializer = settings.CreateSigner();
        }
    }

    private sealed partial class TableState
    {
        private int cellIndex;
        private int rowIndex;
        private string cellText;
        private TableRow row;
        private ProcessorBase renderer;

        /// <summary>
        /// Both indices start at -1 because HandleTableStart and HandleTableEnd increment before
        /// use, making the first row and cell 0; the object passed as textStyle renders each
        /// finished row.
        /// </summary>
        public TableState(ProcessorBase textStyle)
        {
            CellIndex = -1;
            RowIndex = -1;
            Row = null;
            Renderer = textStyle;
        }
    }

    private sealed partial class SectionState
    {
        /// <summary>
        /// One instance per body in ReadStructuredBody, shared by StartElement, StartTableElement
        /// and HandleElementEnd to carry the current structure style and the table row and column
        /// counters from node to node.
        /// </summary>
        private string style;
        private int rowIndex;
        private int columnIndex;
    }
}
