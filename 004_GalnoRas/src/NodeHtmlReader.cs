/*
 * Turns the node stream of an IChangeSession into lines of XML-like markup for a line-based
 * reader. For session version 2 the constructor drains the whole stream at once through an
 * XmlWriter, and TryAdvance then hands out one line of that text per call. For other versions
 * nodes are pulled lazily: each TryAdvance renders one node, and an opening paragraph, list item,
 * quote, code, cell or heading node also consumes the nodes up to its closing one. That whole
 * block, with bold and italic runs wrapped in strong and em tags, becomes a single line. Tag and
 * attribute names pass through one static vocabulary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using GalnoRas.Parser.Data;

/// <summary>
/// Each successful TryAdvance passes exactly one line to SetText, and returning false ends the
/// sequence.
/// </summary>
internal sealed class NodeHtmlReader : LineTextReader
{
    private readonly IChangeSession source;
    /// <summary>
    /// Node already read from the session but not yet rendered. The constructor may leave the first
    /// node here, and TryAdvance clears it after rendering.
    /// </summary>
    private XmlTag currentNode;
    /// <summary>
    /// Non-null only in version 2 mode, where it holds the whole pre-rendered document and selects
    /// which TryAdvance branch runs.
    /// </summary>
    private StringReader textReader;

    /// <summary>
    /// Maps session names to output names and doubles as the list of accepted names. Most names map
    /// to themselves, while isBold and isItalic become strong and em, codeBlock becomes codeblock,
    /// codeInfo becomes info and url becomes link.
    /// </summary>
    private static readonly Dictionary<string, string> htmlEditorVocabulary = GenerateVocabulary();

    public NodeHtmlReader(IChangeSession nodeSource)
    {
        if (nodeSource == null)
            throw new ArgumentNullException(nameof(nodeSource));

        source = nodeSource;

        // Version 2 reads the entire stream here, so after construction the session has no nodes
        // left for the lazy path.
        if (nodeSource.Version() == 2)
        {
            textReader = GenerateXml();
            return;
        }

        textReader = null;
        // The first node is kept in currentNode so the first TryAdvance renders it instead of
        // reading a new one.
        currentNode = nodeSource.Read();

        if (currentNode != null)
        {
            if (currentNode.GetTagName() == "document"
                && currentNode.GetKind() == NodeKind.BeginningNode)
            {
                // When the stream opens with a document start node, an XML declaration becomes the
                // current text before any line is advanced.
                SetText("<?xml version=\"1.0\"?>");
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The session is reset before the base disposal, whether or not disposing is true.
        source?.Reset();

        base.Dispose(disposing);
    }

    protected override bool TryAdvance()
    {
        if (textReader != null)
        {
            string line = textReader.ReadLine();
            if (line != null)
            {
                SetText(line);
            }

            // A null line means the pre-rendered text is exhausted, so the reader reports the end.
            return line != null;
        }

        // Normally null here, except on the first call when the constructor left the first node
        // pending.
        if (currentNode == null)
        {
            currentNode = source.Read();
        }

        if (currentNode == null)
        {
            return false;
        }

        // ProcessCurrentNode may read further nodes from the session, so one call can consume a
        // whole paragraph.
        SetText(ProcessCurrentNode());

        // Clearing the pending node forces the next call to read a fresh one.
        currentNode = null;
        return true;
    }

    /// <summary>
    /// For example, "p" with isOpening false gives "&lt;/p&gt;".
    /// </summary>
    private static string PreprocessXmlNodeNameTag(string nodeName, bool isOpening)
    {
        string structure = isOpening ? "<{0}>" : "</{0}>";

        return string.Format(structure, nodeName);
    }

    private static string PreprocessXmlNode(XmlTag node)
    {
        // A null node appears when the stream ends before the expected closing node, and then
        // nothing is appended.
        if (node == null)
        {
            return string.Empty;
        }

        // End nodes are written without attributes, so only the closing tag name is produced.
        if (node.GetKind() == NodeKind.EndNode)
        {
            return PreprocessXmlNodeNameTag(ConvertNodeName(node.GetTagName()), false);
        }

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append('<');
        stringBuilder.Append(ConvertNodeName(node.GetTagName()));

        int count = node.GetItemCount();
        for (int index = 0; index < count; index++)
        {
            MetadataItem metadata = node[index];

            // Attributes whose value is null are left out, and names go through the vocabulary, so
            // isBold is written as strong.
            if (metadata.Value != null)
            {
                stringBuilder.Append(
                    string.Format(
                        " {0}=\"{1}\"",
                        ConvertNodeName(metadata.Name),
                        SecurityElement.Escape(metadata.Value)));
            }
        }

        // A closed node is written self-closing, for example "<br/>".
        if (node.GetKind() == NodeKind.ClosedNode)
        {
            stringBuilder.Append('/');
        }

        stringBuilder.Append('>');

        return stringBuilder.ToString();
    }

    private static string ConvertNodeName(string originalName)
    {
        // A name missing from the vocabulary throws InvalidOperationException, so only known tag
        // and attribute names reach the output through this path.
        if (!htmlEditorVocabulary.ContainsKey(originalName))
            throw new InvalidOperationException();

        return htmlEditorVocabulary[originalName];
    }

    private static Dictionary<string, string> GenerateVocabulary()
    {
        return new Dictionary<string, string>
        {
            { "document", "document" },
            { "section", "section" },
            { "p", "p" },
            { "run", "run" },
            { "hyperlink", "hyperlink" },
            { "br", "br" },
            { "ol", "ol" },
            { "ul", "ul" },
            { "li", "li" },
            { "table", "table" },
            { "tr", "tr" },
            { "td", "td" },
            { "shape", "shape" },

            //Table properties
            { "rowIndex", "rowIndex" },
            { "columnIndex", "columnIndex" },
            { "rowSpan", "rowSpan" },
            { "columnSpan", "columnSpan" },

            { "isBold", "strong" },
            { "isItalic", "em" },

            { "strong", "strong" },
            { "em", "em" },
            { "h1", "h1" },
            { "h2", "h2" },
            { "h3", "h3" },
            { "h4", "h4" },
            { "h5", "h5" },
            { "h6", "h6" },
            { "blockquote", "blockquote" },
            { "code", "code" },
            { "codeBlock", "codeblock" },
            { "codeInfo", "info" },
            { "style", "style" },
            { "id", "id" },
            { "url", "link" },
            { "name", "name" },
            { "isChecked", "isChecked" },
        };
    }

    /// <summary>
    /// Opens a strong tag only when the run is bold and no bold tag is already open. The source
    /// name isBold, not the output name, goes on the stack, so closing converts it again.
    /// </summary>
    private static void PushInlineStyleIsBoldXmlNode(
        StringBuilder stringBuilder,
        Stack<string> tagStack,
        bool isCurrentNodeBold,
        bool isPreviousNodeBold)
    {
        if (isCurrentNodeBold && (!isPreviousNodeBold))
        {
            tagStack.Push("isBold");

            string tag = PreprocessXmlNodeNameTag(ConvertNodeName("isBold"), true);
            stringBuilder.Append(tag);
        }
    }

    /// <summary>
    /// Same rule as for bold, applied to italic with an em tag.
    /// </summary>
    private static void PushInlineStyleIsItalicXmlNode(
        StringBuilder stringBuilder,
        Stack<string> tagStack,
        bool isCurrentNodeItalic,
        bool isPreviousNodeItalic)
    {
        if (isCurrentNodeItalic && (!isPreviousNodeItalic))
        {
            tagStack.Push("isItalic");

            string tag = PreprocessXmlNodeNameTag(ConvertNodeName("isItalic"), true);
            stringBuilder.Append(tag);
        }
    }

    /// <summary>
    /// Builds the version 2 rendering in one pass. Start nodes open elements, and end nodes close
    /// the most recently opened element without checking its name. codeBlock content goes into
    /// CDATA, run values become text of the enclosing element, and other closed nodes become empty
    /// elements.
    /// </summary>
    private StringReader GenerateXml()
    {
        // The declaration is written by hand, and OmitXmlDeclaration keeps XmlWriter from adding
        // its own, so the text starts with exactly this line.
        StringBuilder builder = new StringBuilder("<?xml version=\"1.0\"?>");
        builder.AppendLine();

        // Indentation puts elements on separate lines, which TryAdvance later hands out one at a
        // time.
        XmlWriterSettings settings = new XmlWriterSettings
        {
            Indent = true,
            OmitXmlDeclaration = true
        };

        // The writer is flushed when disposed, which is why builder is read only after this block.
        using (XmlWriter writer = XmlWriter.Create(builder, settings))
        {
            for (XmlTag node = source.Read(); node != null; node = source.Read())
            {
                switch (node.GetKind())
                {
                    case NodeKind.BeginningNode:
                    {
                        // The dictionary indexer throws KeyNotFoundException for a name missing
                        // from the vocabulary, unlike ConvertNodeName.
                        writer.WriteStartElement(htmlEditorVocabulary[node.GetTagName()]);
                        WriteAttributesToXml(writer, node);
                        break;
                    }
                    case NodeKind.EndNode:
                    {
                        writer.WriteEndElement();
                        break;
                    }
                    case NodeKind.ClosedNode:
                    {
                        if (node.GetTagName() == "codeBlock")
                        {
                            writer.WriteStartElement(htmlEditorVocabulary[node.GetTagName()]);
                            WriteAttributesToXml(writer, node);
                            writer.WriteCData(node.GetTagValue());
                            writer.WriteEndElement();
                        }
                        else if (node.GetTagName() == "run")
                        {
                            // XmlWriter escapes this text itself, so no manual entity replacement
                            // is needed here.
                            writer.WriteValue(node.GetTagValue());
                        }
                        else
                        {
                            writer.WriteStartElement(htmlEditorVocabulary[node.GetTagName()]);
                            WriteAttributesToXml(writer, node);
                            writer.WriteEndElement();
                        }

                        break;
                    }
                }
            }
        }

        return new StringReader(builder.ToString());
    }

    private static void WriteAttributesToXml(XmlWriter writer, XmlTag node)
    {
        if (node.GetItemCount() > 0)
        {
            foreach (string attr in node.GetKeys())
            {
                MetadataItem metadata = node.FindItem(attr);
                // The attribute name comes from the found item's Name rather than from the key
                // used to find it.
                writer.WriteAttributeString(htmlEditorVocabulary[metadata.Name], metadata.Value);
            }
        }
    }

    /// <summary>
    /// Renders everything after a shape start node up to and including the next node named shape.
    /// Each inner node is rendered through ProcessCurrentNode with currentNode overwritten, so
    /// paragraphs inside the shape are expanded in full. If the stream ends first, nothing is added
    /// for the missing node.
    /// </summary>
    private string ParseShapeNode()
    {
        StringBuilder stringBuilder = new StringBuilder();
        XmlTag node = source.Read();

        while (node != null && node.GetTagName() != "shape")
        {
            currentNode = node;
            stringBuilder.Append(ProcessCurrentNode());
            node = source.Read();
        }

        stringBuilder.Append(PreprocessXmlNode(node));
        return stringBuilder.ToString();
    }

    private string ProcessCurrentNode()
    {
        StringBuilder result = new StringBuilder();
        result.Append(PreprocessXmlNode(currentNode));

        // Only opening nodes start a block; end and closed nodes are returned as their single tag.
        if (currentNode.GetKind() == NodeKind.BeginningNode)
        {
            // Paragraph-like blocks and headings pull in their contents here so the whole block
            // forms one line.
            if (IsMultilineParagraph(currentNode.GetTagName()) || IsTitleNode(currentNode.GetTagName()))
            {
                // Version 2 sessions use the stack-checked parser. Other versions use the parser
                // that also folds run styles into strong and em tags.
                result.Append(
                    source.Version() == 2
                        ? ParseUntilClosingTag()
                        : ParseMultilineParagraph(currentNode.GetTagName()));
            }
        }

        return result.ToString();
    }

    private bool IsMultilineParagraph(string nodeName)
    {
        switch (nodeName)
        {
            case "p":
            case "li":
            case "blockquote":
            case "code":
            case "td":
                return true;
            default:
                return false;
        }
    }

    private bool IsTitleNode(string nodeName)
    {
        return Regex.IsMatch(nodeName, "^h[0-9]$");
    }

    /// <summary>
    /// Parses XML data and generates the Simplified HTML string.
    /// </summary>
    /// <returns>The Simplified HTML data.</returns>
    private string ParseUntilClosingTag()
    {
        XmlTag node;
        StringBuilder stringBuilder = new StringBuilder();

        Stack<string> tagStack = new Stack<string>();
        // The starting tag is pushed so the loop ends when its matching end node pops the stack.
        tagStack.Push(currentNode.GetTagName());

        // Once the stack is empty the update step yields null instead of reading, so the node
        // after the block stays in the session.
        for (node = source.Read(); node != null && tagStack.Count > 0; node = tagStack.Count > 0 ? source.Read() : null)
        {
            switch (node.GetKind())
            {
                case NodeKind.BeginningNode:
                {
                    stringBuilder.Append("<" + htmlEditorVocabulary[node.GetTagName()]);
                    if (node.GetItemCount() > 0)
                    {
                        stringBuilder.Append(' ');
                        foreach (string attr in node.GetKeys())
                        {
                            MetadataItem metadata = node.FindItem(attr);
                            // Null attribute values are written as empty strings, and values are
                            // entity-escaped.
                            stringBuilder.Append(htmlEditorVocabulary[metadata.Name] + "=\"" + PreprocessXmlNodeText(metadata.Value ?? string.Empty) + "\"");
                        }
                    }

                    stringBuilder.Append('>');
                    tagStack.Push(node.GetTagName());

                    break;
                }
                case NodeKind.EndNode:
                {
                    string poppedTag = tagStack.Pop();

                    // A closing node that does not match the most recently opened tag throws
                    // InvalidOperationException.
                    if (node.GetTagName() != poppedTag)
                    {
                        throw new InvalidOperationException();
                    }

                    // The end tag of the starting node is also appended here, so the result
                    // includes the block's closing tag.
                    stringBuilder.Append("</" + htmlEditorVocabulary[node.GetTagName()] + ">");
                    break;
                }
                case NodeKind.ClosedNode:
                {
                    ClosedXmlNodeParser(stringBuilder, node);
                    break;
                }
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Run values become escaped text and br becomes "&lt;br/&gt;"; any other closed node adds
    /// nothing.
    /// </summary>
    private void ClosedXmlNodeParser(StringBuilder stringBuilder, XmlTag node)
    {
        if (node.GetTagName() == "run")
        {
            stringBuilder.Append(PreprocessXmlNodeText(node.GetTagValue() ?? string.Empty));
        }

        // Plain closed nodes -> br
        else if (node.GetTagName() == "br")
        {
            stringBuilder.Append("<" + htmlEditorVocabulary[node.GetTagName()] + "/>");
        }
    }

    /// <summary>
    /// Collects the contents of a block up to the next node named startingNodeName, of any kind,
    /// and includes that node's tag. Inline style tags opened for runs are kept on tagStack and
    /// closed before any non-run node and at the end, so strong and em never cross other tags.
    /// </summary>
    private string ParseMultilineParagraph(string startingNodeName)
    {
        StringBuilder stringBuilder = new StringBuilder();

        Stack<string> tagStack = new Stack<string>();

        XmlTag node = source.Read();
        while (node != null && (node.GetTagName() != startingNodeName))
        {
            if (node.GetTagName() != "run")
            {
                while (tagStack.Count > 0)
                    stringBuilder.Append(PreprocessXmlNodeNameTag(ConvertNodeName(tagStack.Pop()), false));
            }

            // A list inside the block ends this call without the block's closing tag. The list and
            // the nodes after it are then read by later TryAdvance calls.
            if (node.GetTagName() == "ol" ||
                node.GetTagName() == "ul")
            {
                stringBuilder.Append(PreprocessXmlNode(node));
                return stringBuilder.ToString();
            }

            // The shape start tag is written here, and ParseShapeNode adds its contents and
            // closing tag.
            if (node.GetTagName() == "shape")
            {
                stringBuilder.Append(PreprocessXmlNode(node));
                stringBuilder.Append(ParseShapeNode());
            }
            else if (node.GetTagName() == "run")
            {
                ParseInlineText(stringBuilder, tagStack, node);
            }
            else
            {
                stringBuilder.Append(PreprocessXmlNode(node));
            }

            node = source.Read();
        }

        // Style tags still open after the last run are closed before the block's end tag.
        while (tagStack.Count > 0)
            stringBuilder.Append(PreprocessXmlNodeNameTag(ConvertNodeName(tagStack.Pop()), false));

        // Null when the stream ended before the end node, in which case nothing is appended.
        stringBuilder.Append(PreprocessXmlNode(node));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Emits the style tags a run needs, then its escaped text. tagStack holds at most isItalic and
    /// isBold, and the checks below work out which of them are open from its size and top.
    /// </summary>
    private void ParseInlineText(StringBuilder stringBuilder, Stack<string> tagStack, XmlTag node)
    {
        // Example: with isBold below isItalic on the stack and a run that is italic only, bold is
        // incoherent and the top is isItalic. Both pops then write "</em></strong>", the stack
        // empties, and em is reopened before the text.
        bool italicCheck = tagStack.Count == 2 || (tagStack.Count == 1 && tagStack.Peek() == "isItalic");
        bool boldCheck = tagStack.Count == 2 || (tagStack.Count == 1 && tagStack.Peek() == "isBold");

        // Comparing with true turns a style on only for a value that is exactly true.
        bool isItalic = MetadataHelpers.GetBooleanMetadata(node, "isItalic") == true;
        bool isBold = MetadataHelpers.GetBooleanMetadata(node, "isBold") == true;

        bool isBoldIncoherent = boldCheck && !isBold;
        bool isItalicIncoherent = italicCheck && !isItalic;
        bool isIncoherent = isBoldIncoherent || isItalicIncoherent;

        // Tags are popped from the top. With both open and a run that is neither bold nor italic,
        // both close, as they do when the ended style lies below the still-active one, which then
        // reopens; otherwise only the top one closes.
        if (tagStack.Count > 0 && isIncoherent)
        {
            if (tagStack.Count == 2 && ((isBoldIncoherent && isItalicIncoherent)
                || tagStack.Peek() == (isBoldIncoherent ? "isItalic" : "isBold")))
            {
                stringBuilder.Append(PreprocessXmlNodeNameTag(ConvertNodeName(tagStack.Pop()), false));
            }

            stringBuilder.Append(PreprocessXmlNodeNameTag(ConvertNodeName(tagStack.Pop()), false));

            italicCheck = tagStack.Contains("isItalic");
            boldCheck = tagStack.Contains("isBold");
        }

        // Italic is opened before bold, so a run that starts both writes "<em><strong>" and leaves
        // isBold on top.
        PushInlineStyleIsItalicXmlNode(stringBuilder, tagStack, isItalic, italicCheck);

        PushInlineStyleIsBoldXmlNode(stringBuilder, tagStack, isBold, boldCheck);

        stringBuilder.Append(PreprocessXmlNodeText(node.GetTagValue() ?? string.Empty));
    }

    private string PreprocessXmlNodeText(string nodeValue)
    {
        // "&" is replaced first so the entities added by the later replacements are not escaped
        // twice. For example, "a<b" becomes "a&lt;b", not "a&amp;lt;b".
        return nodeValue
            .Replace("&", "&amp;")
            .Replace("<", "&lt;")
            .Replace(">", "&gt;")
            .Replace("\"", "&quot;")
            .Replace("'", "&apos;");
    }
}
