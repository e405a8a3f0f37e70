/*
 * Turns an XML stream into a sequence of lines for the LineTextReader base, in one of two modes
 * chosen at construction. In plain-text mode the whole document is read at once into a formatted
 * string, and LoadNext hands out its lines. Otherwise LoadNext reads lazily and returns each text
 * or CDATA node value as one line. XML errors in either mode surface as
 * CorruptedDocumentException.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using GalnoRas.Parser.Exceptions;

/// <summary>
/// Encapsulates XML string.
/// </summary>
internal sealed class XmlTextContentReader : LineTextReader
{
    private XmlReader reader;
    private TextReader plainTextReader;

    /// <summary>
    /// Specifies whether HTML should be converted to plain text.
    /// </summary>
    public XmlTextContentReader(Stream stream, bool convertToPlainText)
    {
        // The stream is rewound before reading, so it must support seeking. DTDs are ignored
        // rather than processed or rejected.
        stream.Position = 0;
        XmlReaderSettings settings = new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Ignore
        };
        reader = XmlReader.Create(stream, settings);
        if (convertToPlainText)
        {
            try
            {
                // Conversion consumes the whole reader here, so in this mode ReadNextText is never
                // called afterwards.
                plainTextReader = BuildPlainText();
            }
            catch (XmlException)
            {
                throw new CorruptedDocumentException();
            }
        }
        else
        {
            plainTextReader = null;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Closing an XmlReader created with default settings leaves the caller's stream open. The
        // null check makes repeated Dispose calls harmless.
        if (disposing && reader != null)
        {
            reader.Close();
            reader = null;
        }
        base.Dispose(disposing);
    }

    protected override bool LoadNext()
    {
        // An empty line from the converted text still counts as a line; only the end of the
        // StringReader stops iteration.
        if (plainTextReader != null)
        {
            string line = plainTextReader.ReadLine();
            if (line != null)
            {
                Initialize(line);
            }
            return line != null;
        }
        string text = ReadNextText();
        if (text != null)
        {
            Initialize(text);
            return true;
        }
        return false;
    }

    private string ReadNextText()
    {
        try
        {
            while (reader.Read())
            {
                // Element, comment and whitespace nodes are skipped. A text node's value may
                // itself contain line breaks and is still returned as a single line.
                if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
                {
                    return reader.Value;
                }
            }
        }
        catch (XmlException)
        {
            throw new CorruptedDocumentException();
        }
        return null;
    }

    private TextReader BuildPlainText()
    {
        StringBuilder builder = new StringBuilder();
        // captureDepth counts the open capture elements, so nested ones keep capture on. listTypes
        // and listCounters move in step, with one entry per open list, and linkTargets holds the
        // first attribute of each open link.
        int captureDepth = 0;
        Stack<string> listTypes = new Stack<string>();
        Stack<int> listCounters = new Stack<int>();
        Stack<string> linkTargets = new Stack<string>();
        while (reader.Read())
        {
            string name = reader.Name.ToLowerInvariant();
            if (name == ResourceStrings.azv(844075222)
                || name == ResourceStrings.azv(844075259)
                || name == ResourceStrings.azv(844077453)
                || name == ResourceStrings.azv(844077186)
                || name == ResourceStrings.azv(844077237)
                || name == ResourceStrings.azv(844077244)
                || name == ResourceStrings.azv(844077223)
                || name == ResourceStrings.azv(844077230)
                || name == ResourceStrings.azv(844078929)
                || name == ResourceStrings.azv(844078936)
                || name == ResourceStrings.azv(844077476))
            {
                // Only text inside one of these elements is captured; capture stays on until the
                // outermost of them is closed.
                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    // Self-closing elements are not counted because no EndElement follows them,
                    // which keeps the depth balanced.
                    captureDepth++;
                }
                else if (reader.NodeType == XmlNodeType.EndElement && captureDepth > 0)
                {
                    captureDepth--;
                }
            }
            name = reader.Name.ToLowerInvariant();
            if (name == ResourceStrings.azv(844075248))
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    builder.AppendLine();
                }
            }
            else if (name == ResourceStrings.azv(844077453))
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    builder.AppendLine();
                }
                else
                {
                    // Indents two spaces per nesting level beyond the first; an item outside any
                    // list gets no indent and no number or bullet.
                    builder.Append(new string(' ', Math.Max(listTypes.Count - 1, 0) * 2));
                    if (listTypes.Count > 0 && listTypes.Peek() == ResourceStrings.azv(844077459))
                    {
                        // A numbered item takes the counter of the innermost list and advances it.
                        // The first item writes 1 followed by the resource suffix, leaving 2 for
                        // the next item.
                        int number = listCounters.Pop();
                        builder.Append(number + ResourceStrings.azv(844078920));
                        listCounters.Push(number + 1);
                    }
                    else if (listTypes.Count > 0 && listTypes.Peek() == ResourceStrings.azv(844077466))
                    {
                        builder.Append(ResourceStrings.azv(844078963));
                    }
                }
            }
            else if (name == ResourceStrings.azv(844077186)
                || name == ResourceStrings.azv(844077237)
                || name == ResourceStrings.azv(844077244)
                || name == ResourceStrings.azv(844077223)
                || name == ResourceStrings.azv(844077230)
                || name == ResourceStrings.azv(844078929)
                || name == ResourceStrings.azv(844078936)
                || name == ResourceStrings.azv(844077476)
                || name == ResourceStrings.azv(844076943)
                || name == ResourceStrings.azv(844075222)
                || name == ResourceStrings.azv(844077459)
                || name == ResourceStrings.azv(844077466))
            {
                // Starting a block element adds a blank line unless nothing has been written yet.
                // End tags add no line breaks in this branch.
                if (builder.Length > 0 && reader.NodeType == XmlNodeType.Element)
                {
                    builder.AppendLine();
                    builder.AppendLine();
                }
                string listName = reader.Name.ToLowerInvariant();
                if (listName == ResourceStrings.azv(844077459) || listName == ResourceStrings.azv(844077466))
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // A list's end tag pops the entries its start tag pushed. Self-closing
                        // lists push nothing and have no end tag to pop.
                        listTypes.Pop();
                        listCounters.Pop();
                    }

                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                    {
                        listTypes.Push(listName);
                        listCounters.Push(1);
                    }
                }
            }
            else if (name == ResourceStrings.azv(844077124))
            {
                // A link opened while the output is still empty gets neither the bracket nor a
                // stored target. The Count check below then stops its end tag from popping an
                // empty stack.
                if (builder.Length > 0 && reader.NodeType == XmlNodeType.Element)
                {
                    builder.Append('[');
                    // GetAttribute(0) takes the first attribute by position, whatever its name,
                    // and an empty target is used when there are no attributes.
                    linkTargets.Push(reader.AttributeCount > 0 ? reader.GetAttribute(0) : string.Empty);
                }

                if (builder.Length > 0 && reader.NodeType == XmlNodeType.EndElement && linkTargets.Count > 0)
                {
                    builder.Append(ResourceStrings.azv(844078970) + linkTargets.Pop() + ResourceStrings.azv(844091915));
                }
            }
            else if (captureDepth > 0)
            {
                // Text and CDATA values are appended as they are, with no added spacing, and only
                // while inside a capture element.
                if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
                {
                    builder.Append(reader.Value);
                }
            }
        }
        return new StringReader(builder.ToString());
    }
}
