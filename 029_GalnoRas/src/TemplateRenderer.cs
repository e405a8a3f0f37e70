internal sealed partial class TemplateRenderer : ContentBuilderBase {
    private System.IO.TextWriter writer;
    public TemplateRenderer(MappingTable mappings = null, IEntryProcessor processor = null) : base(mappings, processor) {
    }
    private System.IO.TextWriter GetWriter() {
        return writer;
    }
    private void SetWriter(System.IO.TextWriter value) {
        writer = value;
    }
    public string Render(string text, IEntry entry) {
        // The buffer starts at twice the input length because the output adds markup and encoded
        // text to the input, and a null text throws here before any output is written.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length * 2);
        System.IO.TextWriter output = new System.IO.StringWriter(builder);
        try {
            // Every write helper reads the writer field, so it must point at this call's
            // StringWriter before the header, body and footer are written.
            SetWriter(output);
            WriteHeader(entry);
            // The body is written through the HandleItems callback, which passes each text and its
            // values to BuildItems.
            fallbackSource.ProcessEntry(text, entry, new System.Action<string, System.Collections.Generic.IList<EntryValue>>(HandleItems));
            WriteFooter(entry);
            output.Flush();
        } finally {
            // The writer is disposed even when a step throws, but the field still refers to it
            // until the next Render replaces it.
            output.Dispose();
        }
        return builder.ToString();
    }
    public string DescribeEntries() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The looked-up entry is optional: a null result simply skips the title part.
        ResourceEntry defaultEntry = options[StringTable.Lookup(678434680)];
        if (defaultEntry != null) {
            if (!ListUtilities.IsNullOrEmptyText(defaultEntry?.Title)) {
                builder.Append(StringTable.Lookup(678447971) + defaultEntry.Title + StringTable.Lookup(678447950));
            }
        }
        // For each entry, its alias comes first, then the description and title when they are
        // non-empty, then the hidden and locked flags, and a closing brace ends the block.
        foreach (ResourceEntry entry in options) {
            builder.Append(StringTable.Lookup(678447941) + entry.Alias + StringTable.Lookup(678447964));
            if (!ListUtilities.IsNullOrEmptyText(entry.Description)) {
                builder.Append(StringTable.Lookup(678447956) + ListUtilities.GetSuffixKey(entry.Description) + StringTable.Lookup(678447783));
            }
            if (!ListUtilities.IsNullOrEmptyText(entry.Title)) {
                builder.Append(StringTable.Lookup(678447956) + ListUtilities.GetSuffixKey(entry.Title) + StringTable.Lookup(678447783));
            }
            if (entry.IsHidden) {
                builder.Append(StringTable.Lookup(678447807));
            }
            if (entry.IsLocked) {
                builder.Append(StringTable.Lookup(678447749));
            }
            builder.Append('}');
        }
        return builder.ToString();
    }
    protected override void BuildItems(string text, System.Collections.Generic.IList<EntryValue> values) {
        int position;
        System.Collections.Generic.List<StyleSettings> tags = new System.Collections.Generic.List<StyleSettings>();
        // Tags from nested children are collected recursively, so one flat list covers the whole
        // value tree.
        foreach (EntryValue value in values) {
            CollectTags(value, tags);
        }
        // The comparison is built from the shared Instance on first use and cached in
        // SortComparison, so later calls reuse the same delegate.
        ListUtilities.InsertionSort<StyleSettings>(tags, TemplateRenderer.ComparerHolder.SortComparison ?? (TemplateRenderer.ComparerHolder.SortComparison = new System.Comparison<StyleSettings>(TemplateRenderer.ComparerHolder.Instance.Compare)));
        position = 0;
        foreach (StyleSettings tag in tags) {
            // The text between the previous tag and this one is encoded and written. Positions
            // must not decrease and must lie within the text, or Substring throws. For example,
            // with "abcdefg" and a value at offset 2 with length 3, this writes "ab", the start
            // tag, "cde", the closing label and then "fg".
            GetWriter().Write(HtmlTextEncoder2.EncodeHtmlText(text.Substring(position, tag.GetNumber() - position)));
            // Only closing tags get a label, so an empty label marks an opening tag that is
            // written from its source value.
            if (string.IsNullOrEmpty(tag.GetLabel())) {
                WriteValueStart(tag.GetSource());
            } else {
                GetWriter().Write(tag.GetLabel());
            }
            position = tag.GetNumber();
        }
        // Whatever text follows the last tag, or the whole text when there are no values, is
        // encoded and written here.
        GetWriter().Write(HtmlTextEncoder2.EncodeHtmlText(text.Substring(position)));
    }
    private void WriteFooter(IEntry entry) {
        Guard.ThrowIfNull(entry, StringTable.Lookup(678437092));
        GetWriter().WriteLine();
        // Elements are closed in the reverse order that WriteHeader opened them, so the inner
        // element is closed before the outer one and the nesting stays balanced.
        CloseInnerElement();
        CloseOuterElement();
    }
    private void WriteHeader(IEntry entry) {
        Guard.ThrowIfNull(entry, StringTable.Lookup(678437092));
        OpenOuterElement(entry);
        OpenInnerElement();
        GetWriter().WriteLine();
    }
    /// <summary>
    /// Each value adds an opening tag at its offset and a closing tag at its offset plus its
    /// length, and its children's tags come in between.
    /// </summary>
    private static void CollectTags(EntryValue value, System.Collections.Generic.ICollection<StyleSettings> tags) {
        StyleSettings opening = new StyleSettings();
        opening.SetNumber(value.GetOffset());
        opening.SetSource(value);
        tags.Add(opening);
        foreach (EntryValue child in value.GetChildren()) {
            CollectTags(child, tags);
        }
        StyleSettings closing = new StyleSettings();
        closing.SetNumber(value.GetOffset() + value.GetLength());
        closing.SetLabel(StringTable.Lookup(678447852));
        tags.Add(closing);
    }
    private void WriteValueStart(EntryValue value) {
        string className = string.Empty;
        // A key that is missing from options leaves the class name empty, so the start tag is
        // written without a class part.
        if (options.Contains(value.GetKey())) {
            className = options[value.GetKey()].Alias;
        }
        WriteStartTag(StringTable.Lookup(678447870), className);
    }
    private void CloseOuterElement() {
        WriteEndTag(StringTable.Lookup(678447819));
    }
    private void WriteEndTag(string name) {
        GetWriter().Write(StringTable.Lookup(678447809), name);
    }
    private void CloseInnerElement() {
        WriteEndTag(StringTable.Lookup(678447836));
    }
    private void OpenInnerElement() {
        WriteStartTag(StringTable.Lookup(678447836));
    }
    private void OpenOuterElement(IEntry entry) {
        WriteStartTag(StringTable.Lookup(678447819), entry.GetPath());
    }
    private void WriteStartTag(string name) {
        WriteStartTag(name, string.Empty);
    }
    private void WriteStartTag(string name, string className) {
        GetWriter().Write(StringTable.Lookup(678447658), name);
        // The class part is written only for a non-empty name, and the closing text is always
        // written after it.
        if (!string.IsNullOrEmpty(className)) {
            GetWriter().Write(StringTable.Lookup(678447655), className);
        }
        GetWriter().Write(StringTable.Lookup(678447668));
    }
    private void HandleItems(string text, System.Collections.Generic.IList<EntryValue> values) {
        BuildItems(text, values);
    }
    [System.Serializable]
    private sealed partial class ComparerHolder {
        /// <summary>
        /// This stays null until BuildItems first sorts tags, and then it holds the cached
        /// comparison.
        /// </summary>
        public static System.Comparison<StyleSettings> SortComparison;
        public static readonly TemplateRenderer.ComparerHolder Instance = new TemplateRenderer.ComparerHolder();
        public ComparerHolder() {
        }
    }
}
