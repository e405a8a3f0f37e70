/*
 * Reads an XML document from a stream in five ways: it checks the document's root element,
 * collects metadata properties, flattens body text to a string, pushes structured items into an
 * ItemCollection, and renders body text through a handler's formatter. Each public entry rewinds
 * the stream, wraps it in an XmlReader and scans for depth-1 elements whose names come from the
 * resource table. It then hands the shared reader to a helper that reads up to the matching end
 * tag at the same depth, so the caller's loop resumes right after that element. Lookup tables are
 * built once into static fields. Each entry but TryValidate turns an XmlException into
 * CorruptedDocumentException; TryValidate returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;

internal sealed partial class MetadataXmlParser
{
    /// <summary>
    /// Maps element depths 3 to 8 to break levels. CreateBreak clamps the depth to 8, so a depth of
    /// 10 gives Level6, and it never looks up depths below 3.
    /// </summary>
    private static readonly Dictionary<int, BreakKind> BreakKinds = CreateBreakKinds();
    /// <summary>
    /// Maps a property element's local name to the key it is stored under. Names that are not in
    /// this table are dropped by MapMetadataKey. Some entries map a name to itself.
    /// </summary>
    private static readonly Dictionary<string, string> MetadataKeys = CreateMetadataKeys();
    /// <summary>
    /// Holds the text that AppendTerminator adds after the end tag of each listed element. Four
    /// names map to Environment.NewLine and two share another resource string.
    /// </summary>
    private static readonly Dictionary<string, string> Terminators = CreateTerminators();
    /// <summary>
    /// Covers the same depth range 3 to 8 as BreakKinds, but CreateSettings uses it to pick an area
    /// name for rendered runs.
    /// </summary>
    private static readonly Dictionary<int, string> AreaNames = CreateAreaNames();
    /// <summary>
    /// Names treated as block containers. BreakBeforeBlock, AddElement and RenderElement search it
    /// with Array.IndexOf, so the order of entries has no effect.
    /// </summary>
    private static readonly string[] ContainerNames = CreateContainerNames();

    /// <summary>
    /// Returns true only when IsDocument reaches the expected element before any other named
    /// content. Malformed XML returns false instead of throwing, but a null stream still throws.
    /// </summary>
    public static bool TryValidate(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075429));

        // Setting Position needs a seekable stream, and every entry point rewinds this way so the
        // same stream can be read more than once.
        stream.Position = 0;

        try
        {
            // Disposing the reader ends this pass; with default reader settings the caller's
            // stream is not closed.
            using (XmlReader reader = XmlReader.Create(stream))
                return IsDocument(reader);
        }
        catch (XmlException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the properties of the first matching depth-1 element and ignores any later ones.
    /// Returns null when the document has no such element.
    /// </summary>
    public static IEnumerable<MetadataItem> ReadMetadata(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075438));

        try
        {
            // Set position to start
            stream.Position = 0;

            // Read document as XML
            using (XmlReader reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    // Depth 1 selects direct children of the root element.
                    if (reader.Depth == 1 && reader.LocalName == ResourceStrings.GetString(844075960))
                        return ReadCoreProperties(reader);
                }
            }
        }
        catch (XmlException)
        {
            // Failed to parse as XML
            throw new CorruptedDocumentException();
        }

        // Document doesn't contain any metadata
        return null;
    }

    /// <summary>
    /// Joins the flattened text of every matching depth-1 element, with a blank line between them.
    /// The first AppendLine ends the previous body's last line and the second adds the empty line,
    /// so bodies "A" and "B" give "A", two newlines, then "B".
    /// </summary>
    public static string ExtractText(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075091));

        StringBuilder text = new StringBuilder();
        try
        {
            // Set position to start
            stream.Position = 0;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.LocalName == ResourceStrings.GetString(844075076))
                    {
                        // The separator depends on text already collected, so a first body that
                        // flattens to an empty string gets no separator before the next body.
                        if (text.Length > 0)
                        {
                            text.AppendLine();
                            text.AppendLine();
                        }

                        text.Append(ReadBody(reader));
                    }
                }
            }
        }
        catch (XmlException)
        {
            // Failed to parse as XML
            throw new CorruptedDocumentException();
        }

        return text.ToString();
    }

    /// <summary>
    /// Feeds items for each body into the collection. A DocumentStartItem is added before the
    /// bodies and removed after them, so it brackets every item ParseBodies adds. An exception
    /// thrown while parsing skips the removal.
    /// </summary>
    public static void ParseDocument(Stream stream, ItemCollection items)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075081));

        if (items == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075122));

        try
        {
            // Set position to start
            stream.Position = 0;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                items.Prepend(new DocumentStartItem());
                ParseBodies(reader, items);
                items.RemoveFirst();
            }
        }
        catch (XmlException)
        {
            // Failed to parse as XML
            throw new CorruptedDocumentException();
        }
    }

    /// <summary>
    /// Works like ExtractText but renders each body through the handler's formatter. The handler is
    /// not checked for null here; RenderContext calls handler.CreateWriter() on it, so it must be
    /// set.
    /// </summary>
    public static string ExtractTextWithOptions(Stream stream, ReadOnlyHandler handler)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844075111));

        StringBuilder text = new StringBuilder();
        try
        {
            // Set position to start
            stream.Position = 0;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.LocalName == ResourceStrings.GetString(844075076))
                    {
                        if (text.Length > 0)
                        {
                            // As in ExtractText, the two AppendLine calls end the previous body's
                            // text and then leave one empty line.
                            text.AppendLine();
                            text.AppendLine();
                        }

                        text.Append(ExtractBodyText(reader, handler));
                    }
                }
            }
        }
        catch (XmlException)
        {
            // Failed to parse as XML
            throw new CorruptedDocumentException();
        }

        return text.ToString();
    }

    private static Dictionary<int, BreakKind> CreateBreakKinds()
    {
        return new Dictionary<int, BreakKind>
        {
            [3] = BreakKind.Level1,
            [4] = BreakKind.Level2,
            [5] = BreakKind.Level3,
            [6] = BreakKind.Level4,
            [7] = BreakKind.Level5,
            [8] = BreakKind.Level6
        };
    }

    private static Dictionary<string, string> CreateMetadataKeys()
    {
        return new Dictionary<string, string>
        {
            [ResourceStrings.GetString(844075112)] = ResourceStrings.GetString(844075811),
            [ResourceStrings.GetString(844075035)] = ResourceStrings.GetString(844075972),
            [ResourceStrings.GetString(844075020)] = ResourceStrings.GetString(844075020),
            [ResourceStrings.GetString(844075069)] = ResourceStrings.GetString(844075550),
            [ResourceStrings.GetString(844075053)] = ResourceStrings.GetString(844075923),
            [ResourceStrings.GetString(844075610)] = ResourceStrings.GetString(844075610)
        };
    }

    private static Dictionary<string, string> CreateTerminators()
    {
        return new Dictionary<string, string>
        {
            [ResourceStrings.GetString(844075222)] = Environment.NewLine,
            [ResourceStrings.GetString(844075230)] = Environment.NewLine,
            [ResourceStrings.GetString(844075206)] = Environment.NewLine,
            [ResourceStrings.GetString(844075248)] = Environment.NewLine,
            [ResourceStrings.GetString(844075259)] = ResourceStrings.GetString(844094847),
            [ResourceStrings.GetString(844075234)] = ResourceStrings.GetString(844094847)
        };
    }

    private static Dictionary<int, string> CreateAreaNames()
    {
        return new Dictionary<int, string>
        {
            [3] = ResourceStrings.GetString(844075157),
            [4] = ResourceStrings.GetString(844075164),
            [5] = ResourceStrings.GetString(844075143),
            [6] = ResourceStrings.GetString(844075150),
            [7] = ResourceStrings.GetString(844075185),
            [8] = ResourceStrings.GetString(844075192)
        };
    }

    private static string[] CreateContainerNames()
    {
        return new string[]
        {
            ResourceStrings.GetString(844075171),
            ResourceStrings.GetString(844076881),
            ResourceStrings.GetString(844076890),
            ResourceStrings.GetString(844076875),
            ResourceStrings.GetString(844076924),
            ResourceStrings.GetString(844075811),
            ResourceStrings.GetString(844076899),
            ResourceStrings.GetString(844075206),
            ResourceStrings.GetString(844076816)
        };
    }

    /// <summary>
    /// Reads nodes in document order. It returns true at the first node whose local name matches
    /// the target, and false at the first node that is neither that name, the other allowed root
    /// name, whitespace nor a comment. End-tag nodes are judged by name in the same way.
    /// </summary>
    private static bool IsDocument(XmlReader reader)
    {
        while (reader.Read())
        {
            bool isRoot = reader.LocalName == ResourceStrings.GetString(844102965);
            bool isTrivia = reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.Comment;

            if (!isRoot && !isTrivia && reader.LocalName != ResourceStrings.GetString(844076803))
                return false;

            if (reader.LocalName == ResourceStrings.GetString(844076803))
                return true;
        }

        // The document ended without the target element appearing.
        return false;
    }

    /// <summary>
    /// Parses each depth-1 body in turn. The license is checked once, and an unlicensed run stops
    /// as soon as the second body opens, so only the first body is parsed.
    /// </summary>
    private static void ParseBodies(XmlReader reader, ItemCollection items)
    {
        bool licensed = CapacityLimits.IsLicensed();
        int count = 0;

        while (reader.Read())
        {
            if (reader.Depth == 1 && reader.LocalName == ResourceStrings.GetString(844075076))
            {
                // Keep track of how many times this has been seen
                count++;

                // Without a license only the first one is parsed
                if (!licensed && count > 1)
                    return;

                ParseBody(reader, items);
            }
        }
    }

    /// <summary>
    /// Reads until the end tag at the starting depth. Only direct children with one of two names
    /// are read as property groups; other children and their descendants are passed over. Children
    /// of this element always have depth at least depth + 1, so the test matches exactly depth + 1.
    /// If input ends before that end tag, the document is treated as corrupt.
    /// </summary>
    private static IEnumerable<MetadataItem> ReadCoreProperties(XmlReader reader)
    {
        int depth = reader.Depth;
        Dictionary<string, string> properties = new Dictionary<string, string>();
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return ToMetadata(properties);

            if (reader.Depth <= depth + 1 && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == ResourceStrings.GetString(844076861) || reader.LocalName == ResourceStrings.GetString(844076844))
                    ReadPropertyGroup(reader, properties);
            }
        }

        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// An element with no recognised properties is treated as corrupt. Items follow the
    /// dictionary's enumeration order.
    /// </summary>
    private static IEnumerable<MetadataItem> ToMetadata(Dictionary<string, string> properties)
    {
        if (properties.Count == 0)
            throw new CorruptedDocumentException();

        List<MetadataItem> metadata = new List<MetadataItem>();
        foreach (KeyValuePair<string, string> pair in properties)
            metadata.Add(new MetadataItem(pair.Key, pair.Value));

        return metadata;
    }

    /// <summary>
    /// Reads each direct child of a group. The keywords element is combined by ReadKeywords, one
    /// named element is flattened by ReadText and stored under a different key, and any other child
    /// is kept only if MapMetadataKey knows its name. All groups share one dictionary, so a later
    /// duplicate key overwrites an earlier value, even across groups.
    /// </summary>
    private static void ReadPropertyGroup(XmlReader reader, Dictionary<string, string> properties)
    {
        int depth = reader.Depth;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return;

            if (reader.Depth <= depth + 1 && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == ResourceStrings.GetString(844076027))
                {
                    properties[ResourceStrings.GetString(844076027)] = ReadKeywords(reader);
                }
                else if (reader.LocalName == ResourceStrings.GetString(844076816))
                {
                    properties[ResourceStrings.GetString(844075960)] = ReadText(reader);
                }
                else
                {
                    string value;
                    string key = ReadProperty(reader, out value);
                    if (!string.IsNullOrEmpty(key))
                        properties[key] = value;
                }
            }
        }
    }

    /// <summary>
    /// The key comes from the last element name seen inside the property, not from the property
    /// element itself, and the value is the last text node. For example, an element a wrapping b
    /// with text "x" yields b's mapped key and "x". With no text node the value stays empty.
    /// </summary>
    private static string ReadProperty(XmlReader reader, out string value)
    {
        int depth = reader.Depth;
        string name = reader.LocalName, text = string.Empty;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
            {
                value = text;
                return MapMetadataKey(name);
            }

            if (reader.NodeType == XmlNodeType.Element)
                name = reader.LocalName;
            if (reader.NodeType == XmlNodeType.Text)
                text = reader.Value;
        }

        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// Null tells ReadPropertyGroup to skip the property.
    /// </summary>
    private static string MapMetadataKey(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        if (!MetadataKeys.ContainsKey(name))
            return null;

        return MetadataKeys[name];
    }

    /// <summary>
    /// Each end tag inside records the most recently opened element name together with the most
    /// recent text, so a child's value is the last text seen before its end tag. Input that ends
    /// before the closing tag is treated as corrupt.
    /// </summary>
    private static string ReadKeywords(XmlReader reader)
    {
        int depth = reader.Depth;
        Dictionary<string, string> parts = new Dictionary<string, string>();
        string name = string.Empty, value = string.Empty;
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return JoinKeywords(parts);

            if (reader.NodeType == XmlNodeType.Element)
                name = reader.LocalName;
            if (reader.NodeType == XmlNodeType.Text)
                value = reader.Value;
            if (reader.NodeType == XmlNodeType.EndElement && !string.IsNullOrEmpty(name))
                parts[name] = value;
        }

        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// Appends up to three named parts in a fixed order, separated by spaces. The fourth part is
    /// wrapped in a format string first, but only when something comes before it. For example,
    /// first part "A" and third part "C" give "A C", and the formatted fourth part follows after
    /// another space.
    /// </summary>
    private static string JoinKeywords(Dictionary<string, string> parts)
    {
        StringBuilder builder = new StringBuilder();

        // Add each part if it is present
        AppendPart(builder, parts.ContainsKey(ResourceStrings.GetString(844077017)) ? parts[ResourceStrings.GetString(844077017)] : null);
        AppendPart(builder, parts.ContainsKey(ResourceStrings.GetString(844077000)) ? parts[ResourceStrings.GetString(844077000)] : null);
        AppendPart(builder, parts.ContainsKey(ResourceStrings.GetString(844077050)) ? parts[ResourceStrings.GetString(844077050)] : null);

        if (parts.ContainsKey(ResourceStrings.GetString(844077034)))
        {
            string keywords = parts[ResourceStrings.GetString(844077034)];
            if (builder.Length > 0)
                keywords = string.Format(CultureInfo.CurrentCulture, ResourceStrings.GetString(844076955), keywords);
            AppendPart(builder, keywords);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Empty or missing parts add nothing, so they never leave a double space.
    /// </summary>
    private static void AppendPart(StringBuilder builder, string value)
    {
        if (string.IsNullOrEmpty(value))
            return;

        // Separate parts with a space if there is a preceding value
        if (builder.Length > 0)
            builder.Append(' ');

        builder.Append(value);
    }

    private static string ReadBody(XmlReader reader)
    {
        return ReadText(reader);
    }

    /// <summary>
    /// Flattens the element's subtree into plain text. For each node it adds, in order, a break
    /// before a block, a line or page break, normalised text, and the terminator for an end tag.
    /// lineLength counts the characters added since the last block start. Trailing breaks and
    /// terminators are trimmed when the element closes, and input that ends early is treated as
    /// corrupt.
    /// </summary>
    private static string ReadText(XmlReader reader)
    {
        int depth = reader.Depth;
        int lineLength = 0; // keeps track of new lines while parsing
        StringBuilder text = new StringBuilder();

        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return text.ToString().TrimEnd();

            // Runs before start is recorded, so a newline added for a new block is not counted
            // toward the new line's length.
            lineLength = BreakBeforeBlock(reader, text, lineLength);
            int start = text.Length;

            AppendLineBreak(reader, text, lineLength);

            // Simply extract contents of all text nodes
            if (reader.NodeType == XmlNodeType.Text && !string.IsNullOrEmpty(reader.Value))
                text.Append(NormalizeText(reader.Value));

            AppendTerminator(reader, text);
            // lineLength grows by everything this node added, including terminators. For example,
            // text "abc" and an end tag whose terminator is a newline add 3 plus the newline's
            // length. Only BreakBeforeBlock resets it to zero.
            lineLength += text.Length - start;
        }

        throw new CorruptedDocumentException();
    }

    /// <summary>
    /// When a table or container element opens, it starts a new line unless the text is already at
    /// the start of one, and returns 0 as the new line length. For example, lineLength 12 adds a
    /// newline and returns 0, while lineLength 0 returns 0 without adding anything.
    /// </summary>
    private static int BreakBeforeBlock(XmlReader reader, StringBuilder text, int lineLength)
    {
        // Check if current node is an opening tag
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName == ResourceStrings.GetString(844076943) || Array.IndexOf(ContainerNames, reader.LocalName) >= 0)
            {
                if (lineLength > 0)
                    text.AppendLine();

                return 0;
            }
        }

        return lineLength;
    }

    /// <summary>
    /// A page-break element always adds a newline. A line-break element adds one only when the
    /// current line already has text, so a break at the very start of a block leaves no empty line.
    /// </summary>
    private static void AppendLineBreak(XmlReader reader, StringBuilder text, int lineLength)
    {
        bool isPageBreak = reader.LocalName == ResourceStrings.GetString(844076979);
        bool isLineBreak = reader.LocalName == ResourceStrings.GetString(844075222) && lineLength > 0;

        // Check if current node is an opening tag
        if (reader.NodeType == XmlNodeType.Element && (isPageBreak || isLineBreak))
            text.AppendLine();
    }

    private static void AppendTerminator(XmlReader reader, StringBuilder text)
    {
        // Check the parsed type is an end tag
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            // Look up the local name for its matching terminator,
            // if recognised add it to the output
            if (Terminators.ContainsKey(reader.LocalName))
                text.Append(Terminators[reader.LocalName]);
        }
    }

    /// <summary>
    /// Joins the non-blank lines of a text node with single spaces and trims the edges where lines
    /// meet, but keeps the outer edges. For example, "  a ", a blank line, "  b  " and " c " become
    /// "  a b c ": the first line is right-trimmed, the middle line is fully trimmed and the last
    /// line is left-trimmed. A single line is kept unchanged. count is only used to test whether
    /// any line has been written yet.
    /// </summary>
    private static string NormalizeText(string value)
    {
        string line;
        StringBuilder text = new StringBuilder();
        using (TextReader reader = new StringReader(value))
        {
            // Maintain a record of the chars seen on all lines
            int count = 0;

            // Read first line
            line = reader.ReadLine();
            while (line != null)
            {
                if (string.IsNullOrEmpty(line.Trim()))
                {
                    // Skip over blank lines
                    line = reader.ReadLine();
                    continue;
                }

                // Separate lines by a space
                if (count > 0)
                    text.Append(' ');

                // The next line is read ahead so the code can tell whether the current line is the
                // last. A blank final line still counts as a following line, so the line before it
                // is trimmed on both sides.
                string next = reader.ReadLine();
                if (count == 0)
                {
                    // Simply append the first line that has content
                    text.Append(next == null ? line : line.TrimEnd());
                }
                else if (next != null)
                {
                    text.Append(line.Trim());
                }
                else
                {
                    // This is the last line, trim the start
                    text.Append(line.TrimStart());
                }

                count += line.Length;
                line = next;
            }
        }

        return text.ToString();
    }

    /// <summary>
    /// Turns one body into items. Names of open tracked elements go on a stack, and the body's own
    /// name sits at the bottom, added alongside a TokenText built from one of its attributes. Each
    /// node's type means at most one of CloseElement, AddText and OpenElement acts on it. When
    /// unlicensed, each paragraph element opened is counted, and once CapacityLimits.FitsCapacity
    /// rejects the count the body is closed early. The outer loop then reads on past the rest of
    /// the body.
    /// </summary>
    private static void ParseBody(XmlReader reader, ItemCollection items)
    {
        int depth = reader.Depth;
        Stack<string> open = new Stack<string>();
        open.Push(ResourceStrings.GetString(844075076));
        items.Prepend(new TokenText(reader.GetAttribute(ResourceStrings.GetString(844101889))));

        // Counts how many elements with two specific names are open. AddText passes this as a flag
        // to ImageSignature.
        int nesting = 0;
        ElementState state = new ElementState();
        bool licensed = CapacityLimits.IsLicensed();

        int paragraphs = 0;
        while (reader.Read())
        {
            // Check if we've left the element
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
            {
                // Close off open elements
                CloseAll(items, open, licensed);
                return;
            }

            if (!licensed && reader.NodeType == XmlNodeType.Element && reader.LocalName == ResourceStrings.GetString(844075171))
            {
                paragraphs++;
                if (!CapacityLimits.FitsCapacity(paragraphs))
                {
                    // Close off open elements
                    CloseAllTruncated(items, open);
                    return;
                }
            }

            // Check for elements that have completed
            nesting = CloseElement(reader, items, open, state, nesting);

            AddText(reader, items, nesting);

            // Look for new elements that need tracking
            nesting = OpenElement(reader, items, open, state, nesting);
        }
    }

    /// <summary>
    /// Pops every open name, with one RemoveFirst for each. When unlicensed, just before the last
    /// entry (the body) is removed, an extra TokenText is added whose text match comes from
    /// ResourcePaths.GetLogPath().
    /// </summary>
    private static void CloseAll(ItemCollection items, Stack<string> open, bool licensed)
    {
        while (open.Count > 0)
        {
            if (!licensed && open.Count == 1)
            {
                items.Prepend(new TokenText());
                items.NotifyTextMatch(new ImageSignature(), ResourcePaths.GetLogPath());
                items.RemoveFirst();
            }

            items.RemoveFirst();
            open.Pop();
        }
    }

    /// <summary>
    /// Text is normalised the same way as in ReadText. Whitespace-only nodes have a different node
    /// type and are not reported.
    /// </summary>
    private static void AddText(XmlReader reader, ItemCollection items, int nesting)
    {
        // Check the parsed type is a text node
        if (reader.NodeType == XmlNodeType.Text)
        {
            items.NotifyTextMatch(new ImageSignature(nesting > 0), NormalizeText(reader.Value));
        }
    }

    /// <summary>
    /// Two element names only raise nesting and are never pushed. Other elements go to AddElement,
    /// and the name is pushed only when a non-null name comes back, so that CloseElement can later
    /// match it against the top of the stack.
    /// </summary>
    private static int OpenElement(XmlReader reader, ItemCollection items, Stack<string> open, ElementState state, int nesting)
    {
        // Check if current node is an opening tag
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName == ResourceStrings.GetString(844076962) || reader.LocalName == ResourceStrings.GetString(844076627))
                return nesting + 1;

            string name = AddElement(reader, items, state);
            if (!string.IsNullOrEmpty(name))
                open.Push(name);
        }

        return nesting;
    }

    /// <summary>
    /// Two element names only lower nesting. End tags for one name add a separator. Otherwise, only
    /// an end tag that matches the top of the stack closes anything: it clears the current
    /// container if that is the one ending, removes the first item and pops the name. End tags that
    /// do not match the top are ignored.
    /// </summary>
    private static int CloseElement(XmlReader reader, ItemCollection items, Stack<string> open, ElementState state, int nesting)
    {
        // Check the parsed type is an end tag
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            if (reader.LocalName == ResourceStrings.GetString(844076962) || reader.LocalName == ResourceStrings.GetString(844076627))
                return nesting - 1;

            if (reader.LocalName == ResourceStrings.GetString(844075230))
                items.Prepend(new SeparatorItem());
            else if (reader.LocalName == open.Peek())
            {
                if (reader.LocalName == state.GetContainer())
                    state.SetContainer(null);

                // Match up its termination, clean off when done
                items.RemoveFirst();
                open.Pop();
            }
        }

        return nesting;
    }

    /// <summary>
    /// Same as CloseAll for an unlicensed run, which is the only way this is reached, so the extra
    /// token is added before the body's entry is removed.
    /// </summary>
    private static void CloseAllTruncated(ItemCollection items, Stack<string> open)
    {
        while (open.Count > 0)
        {
            if (open.Count == 1)
            {
                items.Prepend(new TokenText());
                items.NotifyTextMatch(new ImageSignature(), ResourcePaths.GetLogPath());
                items.RemoveFirst();
            }

            items.RemoveFirst();
            open.Pop();
        }
    }

    /// <summary>
    /// Adds one item for a recognised element and returns the name to track, or null. Paragraphs
    /// get a TokenText from an attribute. Containers also become the current container that
    /// CreateBreak uses. Page breaks add a separator but are not tracked, and line breaks add a
    /// BreakItem. Any other name goes to AddStructureElement.
    /// </summary>
    private static string AddElement(XmlReader reader, ItemCollection items, ElementState state)
    {
        string name = reader.LocalName;
        if (name == ResourceStrings.GetString(844075171))
            items.Prepend(new TokenText(reader.GetAttribute(ResourceStrings.GetString(844075765))));

        else if (Array.IndexOf(ContainerNames, name) > -1)
        {
            state.SetContainer(name);
            items.Prepend(new TextElement(name));
        }

        else if (name == ResourceStrings.GetString(844076614))
            items.Prepend(new StringSource(reader.GetAttribute(ResourceStrings.GetString(844076622))));

        else if (name == ResourceStrings.GetString(844076979))
        {
            items.Prepend(new SeparatorItem());
            return null;
        }

        else if (name == ResourceStrings.GetString(844075222))
            items.Prepend(CreateBreak(state.GetContainer(), reader.Depth));

        else return AddStructureElement(reader, items, state);

        return name;
    }

    /// <summary>
    /// Handles table structure. A table resets the state through StartTable. A row adds a RowItem
    /// with the current row index and then increments it. A cell adds an IntPairValue of the row
    /// index minus one and the current cell index, then increments the cell index. For example, a
    /// row that opens at index 0 gets RowItem(0) and leaves 1 stored, so its cells report row 0.
    /// Unknown names add nothing and return null.
    /// </summary>
    private static string AddStructureElement(XmlReader reader, ItemCollection items, ElementState state)
    {
        int index;
        string name = reader.LocalName;
        if (name == ResourceStrings.GetString(844076943))
        {
            state.StartTable();
            items.Prepend(new TextContainer());
        }

        else if (name == ResourceStrings.GetString(844075248))
        {
            state.StartRow();
            items.Prepend(new RowItem(state.GetRowIndex()));
            index = state.GetRowIndex();
            state.SetRowIndex(++index);
        }

        else if (name == ResourceStrings.GetString(844075259) || name == ResourceStrings.GetString(844075234))
        {
            items.Prepend(new IntPairValue(state.GetRowIndex() - 1, state.GetCellIndex()));
            index = state.GetCellIndex();
            state.SetCellIndex(++index);
        }

        else return null;

        return name;
    }

    /// <summary>
    /// A leveled break is used only inside one particular container and at depth 3 or deeper. Depth
    /// 5 gives Level3; depth 8 or more gives Level6.
    /// </summary>
    private static BreakItem CreateBreak(string container, int depth)
    {
        if (container == ResourceStrings.GetString(844075811) && depth >= 3)
            return new BreakItem(BreakKinds[Math.Min(depth, 8)]);

        return new BreakItem();
    }

    /// <summary>
    /// A new RenderContext is made for each body, so the handler creates one formatter per body.
    /// </summary>
    private static string ExtractBodyText(XmlReader reader, ReadOnlyHandler handler)
    {
        RenderContext context = new RenderContext(handler);
        StringBuilder builder = new StringBuilder();
        builder.Append(RenderBody(context, reader));
        return builder.ToString();
    }

    /// <summary>
    /// Remembers only the most recently opened container, not a stack. An end tag with that
    /// container's name clears it, even if an outer container is still open. Elements read by
    /// ReadRuns or RenderContainer are consumed through their own end tags, so this loop never sees
    /// those end tags.
    /// </summary>
    private static string RenderBody(RenderContext context, XmlReader reader)
    {
        StringBuilder text = new StringBuilder();

        // Use the level of nesting instead of a stack
        string container = null;
        int depth = reader.Depth;

        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return text.ToString();

            // Check the parsed type is an end tag
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                // Match up its termination
                if (container == reader.LocalName)
                    container = null;
            }

            if (reader.NodeType == XmlNodeType.Element)
                container = RenderElement(context, reader, text, container);
        }

        // Reached only when input ends before the body's end tag; the partial text is returned
        // instead of throwing, unlike ReadText.
        return text.ToString();
    }

    /// <summary>
    /// Updates the current container when this element is one. Three element names are read as runs
    /// and formatted with settings based on the container and depth; a table is rendered as a
    /// whole. The container is returned so RenderBody can carry it forward.
    /// </summary>
    private static string RenderElement(RenderContext context, XmlReader reader, StringBuilder text, string container)
    {
        string current = container;

        if (Array.IndexOf(ContainerNames, reader.LocalName) != -1)
            current = reader.LocalName;

        if (reader.LocalName == ResourceStrings.GetString(844075222) || reader.LocalName == ResourceStrings.GetString(844075206) || reader.LocalName == ResourceStrings.GetString(844076924))
        {
            TextRun run = ReadRuns(reader);
            if (run != null)
                text.Append(context.GetFormatter().ProcessTarget(run, CreateSettings(current, reader.Depth)));
        }

        if (reader.LocalName == ResourceStrings.GetString(844076943))
            text.Append(RenderContainer(context, reader));

        return current;
    }

    /// <summary>
    /// Renders one table. The ListState gets a child handler from the context's handler, and
    /// completed rows are appended as they close. Start tracking runs before end tracking on each
    /// node, which matters for cells.
    /// </summary>
    private static string RenderContainer(RenderContext context, XmlReader reader)
    {
        StringBuilder text = new StringBuilder();
        int depth = reader.Depth;
        ListState state = new ListState(context.GetHandler().CreateHandler());
        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return text.ToString();

            TrackRowStart(reader, context, state);
            TrackRowEnd(reader, state, text);
        }

        return text.ToString();
    }

    /// <summary>
    /// A row start increments the row index (the first row becomes 0, from -1), resets the cell
    /// index to -1 and starts a new AreaCollection. For a cell, RenderCell reads through the cell's
    /// end tag, so TrackRowEnd then sees that end tag on the same iteration.
    /// </summary>
    private static void TrackRowStart(XmlReader reader, RenderContext context, ListState state)
    {
        int index;

        // Check for elements of interest
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName == ResourceStrings.GetString(844075248))
            {
                index = state.GetRowIndex();
                state.SetRowIndex(++index);
                state.SetCellIndex(-1);
                state.SetAreas(new AreaCollection(state.GetRowIndex()));
            }

            if (reader.LocalName == ResourceStrings.GetString(844075259) || reader.LocalName == ResourceStrings.GetString(844075234))
                state.SetText(RenderCell(context, reader));
        }
    }

    /// <summary>
    /// A row end hands the collected areas to the target and appends its output, then clears them.
    /// A cell end increments the cell index, so the first cell is 0, and records the row, cell and
    /// the text last stored by TrackRowStart.
    /// </summary>
    private static void TrackRowEnd(XmlReader reader, ListState state, StringBuilder text)
    {
        int index;
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            if (reader.LocalName == ResourceStrings.GetString(844075248))
            {
                text.Append(state.GetTarget().ProcessTargetDefault(state.GetAreas()));
                state.SetAreas(null);
            }

            if (reader.LocalName == ResourceStrings.GetString(844075259) || reader.LocalName == ResourceStrings.GetString(844075234))
            {
                index = state.GetCellIndex();
                state.SetCellIndex(++index);

                RenderSettings settings = new RenderSettings(state.GetRowIndex(), state.GetCellIndex(), state.GetText());
                state.GetAreas().Add(settings);
            }
        }
    }

    /// <summary>
    /// Returns null when the cell has no text and no paragraph end. Otherwise it formats with the
    /// default settings, not the depth-based ones.
    /// </summary>
    private static string RenderCell(RenderContext context, XmlReader reader)
    {
        TextRun run = ReadRuns(reader);
        if (run == null)
            return null;

        return context.GetFormatter().ProcessTarget(run, ParserSettings2.Default);
    }

    /// <summary>
    /// Mirrors CreateBreak: for example, the specific container at depth 4 uses AreaNames[4], and
    /// anything outside it gets ParserSettings2.Empty.
    /// </summary>
    private static ParserSettings2 CreateSettings(string container, int depth)
    {
        if (container == ResourceStrings.GetString(844075811) && depth >= 3)
            return new ParserSettings2(null, null, AreaNames[Math.Min(depth, 8)]);

        return ParserSettings2.Empty;
    }

    /// <summary>
    /// Builds a chain of runs from text nodes and paragraph-end newlines. Each run is tagged with
    /// whether the reader is inside two named elements. The result of each Append becomes the
    /// current run, while first keeps the earliest one. Returns null when neither kind of node
    /// occurs.
    /// </summary>
    private static TextRun ReadRuns(XmlReader reader)
    {
        bool inCell, inRow;
        TextRun current, first;
        int depth = reader.Depth;

        first = null;
        current = null;
        inCell = false;
        inRow = false;

        while (reader.Read())
        {
            if (reader.Depth == depth && reader.NodeType == XmlNodeType.EndElement)
                return first;

            inCell |= reader.LocalName == ResourceStrings.GetString(844076627);
            inRow |= reader.LocalName == ResourceStrings.GetString(844076962);

            // Flags are taken before an end tag clears them, so the end tag of a tracked element
            // still carries its own flag. The flags are on or off rather than counted, so a nested
            // element with the same name clears them when it ends.
            FlagPair flags = new FlagPair(inCell, inRow);

            // Check the parsed type is an end tag
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                inCell &= reader.LocalName != ResourceStrings.GetString(844076627);
                inRow &= reader.LocalName != ResourceStrings.GetString(844076962);

                current = AppendParagraphEnd(reader, current, flags);
            }

            current = AppendTextRun(reader, current, flags);

            if (first == null)
                first = current;
        }

        return first;
    }

    /// <summary>
    /// A paragraph end adds a newline, starting a run if none exists yet.
    /// </summary>
    private static TextRun AppendParagraphEnd(XmlReader reader, TextRun run, FlagPair flags)
    {
        if (reader.LocalName == ResourceStrings.GetString(844075230))
        {
            if (run != null)
                return run.Append(Environment.NewLine, flags);

            return new TextRun(Environment.NewLine, flags);
        }

        return run;
    }

    /// <summary>
    /// Whitespace-only nodes have their own node type and do not add to the run.
    /// </summary>
    private static TextRun AppendTextRun(XmlReader reader, TextRun run, FlagPair flags)
    {
        // Check if found a text element
        if (reader.NodeType == XmlNodeType.Text)
        {
            if (run != null)
                return run.Append(reader.Value, flags);

            return new TextRun(reader.Value, flags);
        }

        return run;
    }

    private sealed partial class RenderContext
    {
        /// <summary>
        /// The handler is kept so RenderContainer can ask it for a child handler; the formatter is
        /// created once, in the constructor.
        /// </summary>
        private ReadOnlyHandler handler;
        private TextFormatterBase formatter;

        public RenderContext(ReadOnlyHandler handler)
        {
            SetHandler(handler);
            SetFormatter(handler.CreateWriter());
        }
    }

    private sealed partial class ListState
    {
        private int cellIndex;
        private int rowIndex;
        private string text;
        private AreaCollection areas;
        private ChildBase target;

        /// <summary>
        /// Both indexes start at -1 so that the first row or cell increment gives 0. No areas exist
        /// until a row opens.
        /// </summary>
        public ListState(ChildBase target)
        {
            SetCellIndex(-1);
            SetRowIndex(-1);
            SetAreas(null);
            SetTarget(target);
        }
    }

    private sealed partial class ElementState
    {
        /// <summary>
        /// container drives CreateBreak's leveled breaks; rowIndex and cellIndex number the rows
        /// and cells in AddStructureElement.
        /// </summary>
        private string container;
        private int rowIndex;
        private int cellIndex;
    }
}
