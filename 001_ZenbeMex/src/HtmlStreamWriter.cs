internal sealed partial class HtmlStreamWriter {
    private readonly ZenbeMex.Saving.HtmlSaveOptions options;
    private readonly ElementWriter3 htmlProducer;
    /// <summary>
    /// Holds one entry per open element, pushed by OpenElement and popped by CloseNamedElement,
    /// recording the kind and inline state needed at close time.
    /// </summary>
    private readonly System.Collections.Generic.Stack<HtmlStreamWriter.ElementState> elementStack;
    internal HtmlStreamWriter(System.IO.Stream stream, ZenbeMex.Saving.HtmlSaveOptions options) {
        this.options = options;
        htmlProducer = new ElementWriter3(stream, LimitedEncoderFallback.WithFallback(options.Encoding), options.PrettyFormat, true);
        elementStack = new System.Collections.Generic.Stack<HtmlStreamWriter.ElementState>();
    }
    public void BeginDocument(string rootName) {
        // Each export mode writes its own prologue before the root element; a mode not listed
        // writes nothing and leaves the stack empty.
        switch (options.GetExportMode()) {
            case ExportMode.Html:
                StartElement(rootName);
                if (options.ExportDocumentProperties) {
                    htmlProducer.WriteAttribute(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
                }
                break;
            case ExportMode.Xhtml:
            case ExportMode.XhtmlStrict:
                htmlProducer.WriteXmlDeclaration(false);
                // IsStrictDoctype chooses the strict or the transitional pair of doctype
                // identifiers, and both XHTML modes share this path.
                htmlProducer.WriteDocType(
                    rootName,
                    options.IsStrictDoctype() ? StringTable2.Lookup(-2076260288) : StringTable2.Lookup(-2076260299),
                    options.IsStrictDoctype() ? StringTable2.Lookup(-2076232289) : StringTable2.Lookup(-2076232425),
                    null);
                StartElement(rootName);
                htmlProducer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076189826));
                if (options.ExportDocumentProperties) {
                    htmlProducer.WriteAttribute(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
                }
                break;
            case ExportMode.Html5:
                htmlProducer.WriteDocType(rootName, null, null, null);
                StartElement(rootName);
                break;
        }
    }
    public void EndDocument() {
        // Every still-open element is closed innermost first, so callers may end the document
        // without closing the root themselves.
        while (elementStack.Count != 0) {
            CloseElement();
        }
        ExportMode mode = options.GetExportMode();
        if (mode == ExportMode.Xhtml || mode == ExportMode.XhtmlStrict) {
            htmlProducer.WriteEndDocument();
            return;
        }
        htmlProducer.Flush();
    }
    public void FlushWriter() {
        htmlProducer.Flush();
    }
    public void StartElement(string name) {
        OpenElement(name, NodeKind2.Default);
    }
    public void OpenElement(string name, NodeKind2 kind) {
        // With pretty formatting, indentation is switched on before either of the two names
        // IsInnerElement rejects.
        if (options.PrettyFormat && !IsInnerElement(name)) {
            htmlProducer.SetIndenting(true);
        }
        bool inline = false;
        // An inner element opened under an inline or preformatted parent is itself written inline,
        // so no indentation is added inside it. Its own inner children then inherit inline through
        // the same test.
        if (options.PrettyFormat && elementStack.Count > 0 && IsInnerElement(name)) {
            HtmlStreamWriter.ElementState parent = elementStack.Peek();
            if (parent.IsInline() || parent.GetKind() == NodeKind2.Preformatted) {
                inline = true;
            }
        }
        htmlProducer.WriteStartElement(name, inline);
        if (options.PrettyFormat) {
            // Indenting stays off after an inline start tag and on otherwise.
            htmlProducer.SetIndenting(!inline);
        }
        elementStack.Push(new HtmlStreamWriter.ElementState(kind, inline));
    }
    public void CloseElement() {
        CloseNamedElement(null);
    }
    public void CloseNamedElement(string name) {
        // Closing with nothing open makes Stack.Pop throw InvalidOperationException.
        HtmlStreamWriter.ElementState state = elementStack.Pop();
        // Indenting is restored from the closed element's own inline flag before its end tag is
        // written.
        if (options.PrettyFormat) {
            htmlProducer.SetIndenting(!state.IsInline());
        }
        // Container elements always get a full end tag, while other kinds use WriteEndElement.
        if (state.GetKind() == NodeKind2.Container) {
            htmlProducer.WriteFullEndElement(name);
            return;
        }
        htmlProducer.WriteEndElement(name);
    }
    /// <summary>
    /// Start, text and close run as one unit, leaving the stack as it was.
    /// </summary>
    public void WriteElement(string name, string text) {
        StartElement(name);
        WriteText(text);
        CloseElement();
    }
    public void WriteAttribute(string name, string value) {
        htmlProducer.WriteAttribute(name, value);
    }
    public void WriteText(string text) {
        htmlProducer.WriteString(text);
    }
    /// <summary>
    /// Goes through WriteRaw rather than the WriteString path that WriteText uses, passing the
    /// caller's newline flag.
    /// </summary>
    public void WriteBoolValue(string text, bool newLine) {
        htmlProducer.WriteRaw(text, newLine);
    }
    internal void WriteFormattedLine(string text) {
        // The text fills the first placeholder of a fixed format string, and the result is written
        // raw with the newline flag set.
        string line = string.Format(StringTable2.Lookup(-2076260256), text);
        htmlProducer.WriteRaw(line, true);
    }
    internal void WriteEmptyLine() {
        htmlProducer.WriteRaw(StringTable2.Lookup(-2076260204), true);
    }
    private static bool IsInnerElement(string name) {
        return name != StringTable2.Lookup(-2076441968) && name != StringTable2.Lookup(-2076441959);
    }
    private sealed partial class ElementState {
        private readonly NodeKind2 kind;
        private readonly bool inline;
        internal ElementState(NodeKind2 kind, bool inline) {
            this.kind = kind;
            this.inline = inline;
        }
    }
}
