using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;

/// <summary>
/// Pull reader over an FB2 stream. The XML reader is opened on the first Read, skips ahead to the
/// first "body" start element, and then fills a queue with paragraph, section, table and text
/// tokens. Dispose drops the reference to the stream but never closes it.
/// </summary>
internal sealed class Fb2DocumentReader : IChangeSession, System.IDisposable
{
    /// <summary>
    /// Done queue that stores tokens that are ready to return
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Queue<XmlTag> tokens;

    /// <summary>
    /// FB2 document stream
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.Stream document;

    /// <summary>
    /// XML reader for FB2 document
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Xml.XmlReader reader;

    /// <summary>
    /// Current table row index
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int rowIndex;

    /// <summary>
    /// Current table column index
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int columnIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="Fb2DocumentReader"/> class.
    /// </summary>
    /// <param name="document">FB2 document stream.</param>
    /// <exception cref="System.ArgumentNullException">
    /// document</exception>
    public Fb2DocumentReader(System.IO.Stream document)
    {
        if (document == null)
        {
            throw new System.ArgumentNullException("document");
        }

        this.document = document;
        this.tokens = new System.Collections.Generic.Queue<XmlTag>();
    }

    public int Version
    {
        get { return 1; }
    }

    /// <summary>
    /// Dispose the input source
    /// </summary>
    public void Dispose()
    {
        this.Close(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reads the next token.
    /// </summary>
    /// <returns>Next semantic token or null if reader is depleted.</returns>
    public XmlTag Read()
    {
        // Queued tokens are handed out before more XML is read, because one ReadElements pass can
        // queue several tokens.
        if (this.tokens.Count > 0)
        {
            return this.tokens.Dequeue();
        }

        // A null reader means this is the first call or the first call after Reset. The "document"
        // start token is queued before any body token.
        if (this.reader == null)
        {
            this.MoveToBody();
            this.tokens.Enqueue(new XmlTag(NodeKind.Start, "document"));
        }

        if (this.reader.EOF)
        {
            return null;
        }

        this.ReadElements();

        // Each pass either queues tokens or leaves the reader at EOF, so this recursion ends.
        return this.Read();
    }

    /// <summary>
    /// Reset the reader
    /// </summary>
    public void Reset()
    {
        // The next Read rewinds the stream and tokenizes again from the start.
        if (this.reader != null)
        {
            this.reader.Close();
            this.reader = null;
        }

        this.tokens.Clear();
    }

    /// <summary>
    /// Close the reader
    /// </summary>
    /// <param name="disposing">Specifies whether need to dispose reader.</param>
    private void Close(bool disposing)
    {
        if (disposing)
        {
            if (this.reader != null)
            {
                this.reader.Close();
                this.reader = null;
            }

            this.document = null;
        }
    }

    /// <summary>
    /// Move the reader to body content
    /// </summary>
    private void MoveToBody()
    {
        // Setting Position requires a seekable stream; a non-seekable one throws here.
        this.document.Position = 0;
        this.reader = System.Xml.XmlReader.Create(new NonClosingStream(this.document, true));
        // If no "body" start element exists, this loop leaves the reader at EOF.
        while (this.reader.Read())
        {
            if (this.reader.IsStartElement() && this.reader.Name == "body")
            {
                return;
            }
        }
    }

    /// <summary>
    /// Reads the FB2 element
    /// </summary>
    private void ReadElements()
    {
        // The current node is handled before the reader advances. MoveToBody and ReadPart both
        // leave the reader on a node that has not been handled yet.
        do
        {
            bool isStartElement = this.reader.IsStartElement();
            if (!isStartElement)
            {
                if (this.reader.Name == "FictionBook")
                {
                    this.tokens.Enqueue(new XmlTag(NodeKind.End, "document"));
                    // Moving past the closing FictionBook tag puts the reader at EOF, so a later
                    // Read returns null.
                    this.reader.Read();
                    return;
                }
            }

            if (CaptureRegistry.IsStandardBlockElement(this.reader.Name))
            {
                this.AddSection(isStartElement);
            } 
            else if (CaptureRegistry.IsPartBlockElement(this.reader.Name))
            {
                // ReadPart has already stepped past the element's end tag. Reading again here
                // would skip a node.
                this.ReadPart(this.reader.Name);
                return;
            } 
            else if (!this.TokenizeElement())
            {
                return;
            }
        }
        while (this.reader.Read());
    }

    /// <summary>
    /// Stylize regular Fiction Book XML nodes
    /// </summary>
    /// <param name="isStartElement">
    /// If set to <c>true</c> the current element is start element; otherwise, <c>if set ot <c>false</c> then the current element is end element</c>.
    /// </param>
    /// <remarks>This methods add 'style' metadata only non-standard elements</remarks>
    private void AddSection(bool isStartElement)
    {
        if (isStartElement)
        {
            // A plain "section" gets no style; any other block element gets its upper-cased name,
            // e.g. "cite" becomes "CITE". Without a style the array holds one null entry rather
            // than being empty.
            string style = this.reader.Name == "section" ? null : this.reader.Name.ToUpperInvariant();
            this.tokens.Enqueue(new XmlTag(NodeKind.Start, "section", new MetadataItem[] { string.IsNullOrEmpty(style) ? null : new MetadataItem("style", style) }));
        }
        else
        {
            this.tokens.Enqueue(new XmlTag(NodeKind.End, "section"));
        }
    }

    /// <summary>
    /// Tokenize FB2 element.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if the next element should be processed within this block;
    /// otherwise, <c>false</c> if the next element is already will be handled in this block. 
    /// </returns>
    private bool TokenizeElement()
    {
        bool isStartElement = this.reader.IsStartElement();
        switch (this.reader.Name)
        {
            case "empty-line":
                this.tokens.Enqueue(new XmlTag(NodeKind.Element, "br"));
                break;
            case "table":
                // Both the start and end tag reset this to -1, so the first row gets index 0.
                this.rowIndex = -1;
                this.tokens.Enqueue(new XmlTag(isStartElement ? NodeKind.Start : NodeKind.End, "table"));
                break;
            case "tr":
                if (isStartElement)
                {
                    this.rowIndex++;
                    // This starts at -1, so the first cell of each row gets column 0.
                    this.columnIndex = -1;
                }
                
                this.tokens.Enqueue(new XmlTag(isStartElement ? NodeKind.Start : NodeKind.End, "tr"));
                break;
            case "th":
            case "td":
                if (isStartElement)
                {
                    // "th" and "td" share one counter and are both emitted as "td".
                    this.columnIndex++;
                }

                System.Collections.Generic.IList<MetadataItem> metadata = null;
                metadata = MetadataHelpers.AddMetadataItem(metadata, "rowIndex", this.rowIndex);
                metadata = MetadataHelpers.AddMetadataItem(metadata, "columnIndex", this.columnIndex);
                this.tokens.Enqueue(new XmlTag(NodeKind.Start, "td", null, metadata));
                // The cell content becomes one paragraph. ReadPart consumes the cell up to and
                // past its end tag, and returning false stops ReadElements from reading past the
                // node ReadPart left.
                this.ReadPart(this.reader.Name);
                this.tokens.Enqueue(new XmlTag(NodeKind.End, "td"));

                return false;
        }

        return true;
    }

    /// <summary>
    /// Manage the parts of the document with this method
    /// </summary>
    /// <param name="elementName">Name of the XML element containing the text.</param>
    private void ReadPart(string elementName)
    {
        // Only an end tag with this name at this depth closes the part, so a deeper element with
        // the same name does not.
        int depth = this.reader.Depth;
        // Queue length before the "p" start token. If it is 3, the "p" start makes it 4; 4 - 3 = 1
        // is below 2, so nothing has been written into the paragraph yet.
        int structuredDocumentTagQueueLen = this.tokens.Count;

        if (elementName == "p" || CaptureRegistry.IsUnstyledElement(elementName))
        {
            this.tokens.Enqueue(new XmlTag(NodeKind.Start, "p"));
        }
        else
        {
            this.tokens.Enqueue(new XmlTag(NodeKind.Start, "p", new MetadataItem[] { new MetadataItem("style", elementName.ToUpperInvariant()) }));
        }

        if (this.reader.IsEmptyElement)
        {
            // A self-closing element has no end tag, so it closes here as an empty part.
            this.tokens.Enqueue(new XmlTag(NodeKind.Element, "run", string.Empty));
            this.tokens.Enqueue(new XmlTag(NodeKind.End, "p"));
            this.reader.Read();
            return;
        }

        bool isItalic = false;
        bool isBold = false;

        while (this.reader.Read())
        {
            bool isStartElement = this.reader.IsStartElement();
            bool isFirstTag = this.tokens.Count - structuredDocumentTagQueueLen < 2;

            if (this.reader.Name == "emphasis")
            {
                // These are on/off flags set by the latest start or end tag, not nesting counts.
                isItalic = isStartElement;
            }

            if (this.reader.Name == "strong")
            {
                isBold = isStartElement;
            }

            if (!isStartElement && this.reader.Name == elementName && depth == this.reader.Depth)
            {
                // A part with no text still yields one empty run.
                if (isFirstTag)
                {
                    this.tokens.Enqueue(new XmlTag(NodeKind.Element, "run", string.Empty));
                }

                this.tokens.Enqueue(new XmlTag(NodeKind.End, "p"));

                // Steps past the end tag so the caller resumes on the next node.
                this.reader.Read();

                return;
            }

            this.HandleInlineElement(elementName, isStartElement, isFirstTag);
            this.AddTextRun(isItalic, isBold);
        }
    }

    /// <summary>
    /// Handle inline element
    /// </summary>
    /// <param name="isStartElement"><c>If set to <c>true</c> the current element is start element; otherwise, <c>if set ot <c>false</c> then the current element is end element</c>.</c>.</param>
    /// <param name="isFirstTag"><c>if set to <c>true</c> means that the tag is first on the block; otherwise, <c>false</c></c>.</param>
    private void HandleInlineElement(string elementName, bool isStartElement, bool isFirstTag)
    {
        // Inside a stanza, every "v" start except the first one puts a line break between verses.
        bool isLineTagForStanza = elementName == "stanza" &&
                this.reader.Name == "v";

        if (isStartElement && !isFirstTag && isLineTagForStanza)
        {
            this.tokens.Enqueue(new XmlTag(NodeKind.Element, "br"));
        }
    }

    /// <summary>
    /// Handle text contents
    /// </summary>
    /// <param name="isItalic"><c>if set to <c>true</c> [of the text is italic].</c></param>
    /// <param name="isBold"><c>if set to <c>true</c> [of the text is bold].</c>.</param>
    private void AddTextRun(bool isItalic, bool isBold)
    {
        // Text nodes have an empty Name. The default reader settings keep whitespace nodes, so
        // they also match and produce runs.
        if (string.IsNullOrEmpty(this.reader.Name) && !string.IsNullOrEmpty(this.reader.Value))
        {
            System.Collections.Generic.IList<MetadataItem> metadata = null;
            metadata = MetadataHelpers.AddMetadataItem(metadata, "isItalic", isItalic);
            metadata = MetadataHelpers.AddMetadataItem(metadata, "isBold", isBold);
            this.tokens.Enqueue(new XmlTag(NodeKind.Element, "run", this.reader.Value, metadata));
        }
    }
}
