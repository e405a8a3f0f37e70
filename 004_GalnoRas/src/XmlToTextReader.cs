/*
 * Supplies text lines from an XML stream to the LineTextReader base through TryAdvance, in one of
 * two modes chosen at construction. With asText, ReadAsText consumes the whole document up front
 * and renders plain text with blank lines between blocks, numbered or starred list items and
 * bracketed links; TryAdvance then returns that text line by line. Otherwise, TryAdvance pulls the
 * XmlReader lazily and returns each text or CDATA node as one line.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using GalnoRas.Parser.Exceptions;

internal sealed class XmlToTextReader : LineTextReader
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private XmlReader xmlReader;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TextReader textReader;

    public XmlToTextReader(Stream stream, bool asText)
    {
        // Setting Position requires a seekable stream, and reading starts at the beginning
        // whatever the caller's position was.
        stream.Position = 0;
        this.xmlReader = System.Xml.XmlReader.Create(stream);

        if (asText)
            this.textReader = this.ReadAsText();
        else
            this.textReader = null;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.xmlReader != null)
        {
            // XmlReader.Create with default settings does not close its input, so the stream stays
            // open and remains with the caller.
            this.xmlReader.Close();
            this.xmlReader = null;
        }
        base.Dispose(disposing);
    }

    /// <exception cref="T:GalnoRas.Parser.Exceptions.CorruptedDocumentException">Document is corrupted or invalid and cannot be read.</exception>
    protected override bool TryAdvance()
    {
        if (this.textReader != null)
        {
            var line = this.textReader.ReadLine();
            if (line != null)
            {
                this.SetText(line);
            }
            // Null from ReadLine means the rendered text is exhausted; SetText is called only for
            // a real line.
            return line != null;
        }

        var text = this.ReadNextText();
        if (text != null)
        {
            this.SetText(text);
            return true;
        }

        return false;
    }

    private string ReadNextText()
    {
        try
        {
            while (this.xmlReader.Read())
            {
                // Whitespace, comment and element nodes are skipped, and a multi-line text node
                // still comes back as a single value.
                if (this.xmlReader.NodeType == XmlNodeType.Text ||
                    this.xmlReader.NodeType == XmlNodeType.CDATA)
                {
                    return this.xmlReader.Value;
                }
            }
        }
        catch (XmlException)
        {
            throw new CorruptedDocumentException();
        }
        return null;
    }

    private TextReader ReadAsText()
    {
        var stringBuilder = new StringBuilder();

        var element = new Stack<string>(); //stack of the elements
        var numOfElements = new Stack<int>();  //stack of the number of the elements that are the same
        // Holds the first attribute of each open hyperlink until its end tag writes the target.
        var links = new Stack<string>();

        // When true, text nodes are collected. It turns on at the start of a block element and off
        // at its end, so text between blocks is dropped; for example, in <li><p>a</p>b</li> the b
        // is lost.
        var newLine = false;

        while (this.xmlReader.Read())
        {
            // Text and CDATA nodes have an empty Name, so they always reach the default branch
            // below.
            var nameOfXmlNode = this.xmlReader.Name.ToLowerInvariant();

            switch (nameOfXmlNode)
            {
                case "p":
                case "h1":
                case "h2":
                case "h3":
                case "h4":
                case "h5":
                case "h6":
                case "td":
                case "li":
                case "blockquote":
                case "codeblock":
                    newLine = this.xmlReader.NodeType == XmlNodeType.Element;
                    break;
            }

            nameOfXmlNode = this.xmlReader.Name.ToLowerInvariant();

            switch (nameOfXmlNode)
            {
                // Rows end with a line break, but cells get no separator, so
                // <tr><td>a</td><td>b</td></tr> gives ab on one line.
                case "tr":
                    if (this.xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        stringBuilder.AppendLine();
                    }
                    break;

                case "li":
                    if (this.xmlReader.NodeType != XmlNodeType.EndElement)
                    {
                        // The indent is two spaces per list level beyond the first, and Math.Max
                        // keeps an li outside any list at zero indent with no marker. For example,
                        // the second item of an ol nested in a ul gets two spaces and "2. ".
                        stringBuilder.Append(new string(' ', Math.Max(element.Count - 1, 0) * 2));
                        if (element.Count > 0 && element.Peek() == "ol")
                        {
                            // The counter is popped, printed and pushed back incremented, so the
                            // top of numOfElements stays the next number for this list.
                            int i = numOfElements.Pop();
                            stringBuilder.Append(i.ToString() + ". ");
                            numOfElements.Push(i + 1);
                        }
                        else if (element.Count > 0 && element.Peek() == "ul")
                        {
                            stringBuilder.Append("* ");
                        }
                    }
                    else
                    {
                        stringBuilder.AppendLine();
                    }
                    break;

                case "p":
                case "h1":
                case "h2":
                case "h3":
                case "h4":
                case "h5":
                case "h6":
                case "codeblock":
                case "blockquote":
                case "table":
                case "ol":
                case "ul":
                    // A blank line separates blocks only once some text exists, so the output
                    // never starts with empty lines.
                    if (stringBuilder.Length > 0 && this.xmlReader.NodeType == XmlNodeType.Element)
                    {
                        stringBuilder.AppendLine();
                        stringBuilder.AppendLine();
                    }

                    var nextNode = this.xmlReader.Name.ToLowerInvariant();
                    if (nextNode == "ol" || nextNode == "ul")
                    {
                        if (this.xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            element.Pop();
                            numOfElements.Pop();
                        }
                        // An empty <ul/> or <ol/> has no end tag, so it is not pushed, which keeps
                        // every push paired with a pop.
                        if (this.xmlReader.NodeType == XmlNodeType.Element && !this.xmlReader.IsEmptyElement)
                        {
                            element.Push(nextNode);
                            numOfElements.Push(1);
                        }
                    }
                    break;

                case "hyperlink":
                    // Brackets are written only once text exists. A link that opens at the very
                    // start pushes no target, and the links.Count check then stops its end tag
                    // from writing a closing part.
                    if (stringBuilder.Length > 0 && this.xmlReader.NodeType == XmlNodeType.Element)
                    {
                        stringBuilder.Append('[');
                        // GetAttribute(0) takes the first attribute whatever its name; for
                        // example, href="u" around x yields [x](u), and with no attributes the
                        // target is empty.
                        links.Push(this.xmlReader.AttributeCount > 0 ? this.xmlReader.GetAttribute(0) : string.Empty);
                    }
                    if (stringBuilder.Length > 0 && this.xmlReader.NodeType == XmlNodeType.EndElement && links.Count > 0)
                    {
                        stringBuilder.Append("](" + links.Pop() + ")");
                    }
                    break;

                default:
                    if (newLine)
                    {
                        if (this.xmlReader.NodeType == XmlNodeType.Text ||
                            this.xmlReader.NodeType == XmlNodeType.CDATA)
                        {
                            stringBuilder.Append(this.xmlReader.Value);
                        }
                    }
                    break;
            }
        }

        return new StringReader(stringBuilder.ToString());
    }
}
