/*
 * Turns a text and its tree of EntryValue spans into tagged output. RenderToString points the
 * writer field at a StringWriter, writes the outer and inner start tags, and lets
 * fallbackSource.ProcessEntry call back into BuildItems. It then writes the closing tags.
 * BuildItems flattens the spans into start and end markers, sorts them by position and writes the
 * encoded text between them. Every Write helper reads the shared writer field, so they work only
 * while RenderToString has set it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class SegmentRenderer : ContentBuilderBase
{
    private TextWriter writer;

    public SegmentRenderer(MappingTable a = null, IEntryProcessor x = null)
        : base(a, x)
    {
    }

    private TextWriter GetWriter() => this.writer;

    private void SetWriter(TextWriter a) => this.writer = a;

    public string RenderToString(string a, IEntry x)
    {
        // The builder is given twice the input length up front, since tags and escapes make the
        // output longer than the text.
        var y = new StringBuilder(a.Length * 2);
        TextWriter s = new StringWriter(y);
        try
        {
            // The writer must be set before WriteHeader, because every helper writes through
            // GetWriter.
            this.SetWriter(s);
            this.WriteHeader();
            this.fallbackSource.ProcessEntry(a, x, new Action<string, IList<EntryValue>>(this.ProcessSegments));
            this.WriteFooter();
            s.Flush();
        }
        finally
        {
            // The writer is disposed in finally, so it is released even when processing throws.
            s.Dispose();
        }

        return y.ToString();
    }

    protected override void BuildItems(string a, IList<EntryValue> x)
    {
        var y = new List<StyleSettings>();
        foreach (var s in x)
        {
            this.CollectSettings(s, y);
        }

        // The comparison delegate is created on first use and cached in a static field, so later
        // calls reuse it.
        ListUtilities.InsertionSort(y, SegmentComparer.cachedComparison ?? (SegmentComparer.cachedComparison = SegmentComparer.Instance.Compare));

        var by = 0;
        foreach (var m in y)
        {
            // Each marker writes the text between the previous marker and itself. For "abcdefghij"
            // with markers at 3 and 7, this gives "abc" and "defg", and the tail after the loop
            // writes "hij". Positions must be non-decreasing and within the text, or Substring
            // throws.
            var @do = a.Substring(by, m.GetNumber() - by);
            this.GetWriter().Write(HtmlTextEncoder2.EncodeHtmlText(@do));
            // Start markers carry no label, so they write a start tag for their source entry; end
            // markers write their label text.
            if (string.IsNullOrEmpty(m.GetLabel()))
            {
                this.WriteEntryStart(m.GetSource());
            }
            else
            {
                this.GetWriter().Write(m.GetLabel());
            }

            by = m.GetNumber();
        }

        this.GetWriter().Write(HtmlTextEncoder2.EncodeHtmlText(a.Substring(by)));
    }

    private void WriteFooter()
    {
        this.GetWriter().WriteLine();
        this.WriteInnerEnd();
        this.WriteOuterEnd();
    }

    private void WriteHeader()
    {
        this.WriteOuterStart();
        this.WriteInnerStart();
        this.GetWriter().WriteLine();
    }

    /// <summary>
    /// Entries are added in pre-order: start, then children, then end. A parent at 0 with length 10
    /// and a child at 2 with length 3 give positions 0, 2, 5 and 10.
    /// </summary>
    private void CollectSettings(EntryValue a, ICollection<StyleSettings> x)
    {
        var start = new StyleSettings();
        start.SetNumber(a.GetStart());
        start.SetSource(a);
        x.Add(start);

        foreach (var @as in a.GetChildren())
        {
            this.CollectSettings(@as, x);
        }

        var end = new StyleSettings();
        end.SetNumber(a.GetStart() + a.GetLength());
        end.SetLabel(StringTable.Lookup(678447852));
        x.Add(end);
    }

    private void WriteEntryStart(EntryValue a)
    {
        var x = string.Empty;
        var y = string.Empty;
        var @as = false;
        var by = false;
        // When the entry's style key is missing from options, the tag gets empty description and
        // title and both flags false.
        if (this.options.Contains(a.GetStyleKey()))
        {
            ResourceEntry @do = this.options[a.GetStyleKey()];

            x = @do.Description();
            y = @do.Title();
            @as = @do.IsHidden();
            by = @do.IsLocked();
        }

        this.WriteStartTag(StringTable.Lookup(678447870), x, y, @as, by);
    }

    private void WriteOuterEnd() => this.WriteEndTag(StringTable.Lookup(678447819));

    private void WriteEndTag(string a) => this.GetWriter().Write(StringTable.Lookup(678447809), a);

    private void WriteInnerEnd() => this.WriteEndTag(StringTable.Lookup(678447836));

    private void WriteInnerStart() => this.WriteStartTag(StringTable.Lookup(678447836), null, null, false, false);

    private void WriteOuterStart()
    {
        var a = string.Empty;
        var x = string.Empty;
        if (this.options.Contains(StringTable.Lookup(678434680)))
        {
            ResourceEntry y = this.options[StringTable.Lookup(678434680)];

            a = y.Description();
            x = y.Title();
        }

        this.WriteStartTag(StringTable.Lookup(678447819), a, x, false, false);
    }

    /// <summary>
    /// The attribute block is written only when the description or title is non-empty or a flag is
    /// set. Description and title are written through ListUtilities.GetSuffixKey.
    /// </summary>
    private void WriteStartTag(string a, string x, string y, bool @as, bool by)
    {
        this.GetWriter().Write(StringTable.Lookup(678447658), a);
        if ((!ListUtilities.IsNullOrEmptyText(x) || !ListUtilities.IsNullOrEmptyText(y)) | @as | by)
        {
            this.GetWriter().Write(StringTable.Lookup(678447628));
            if (!ListUtilities.IsNullOrEmptyText(x))
            {
                this.GetWriter().Write(StringTable.Lookup(678447645), ListUtilities.GetSuffixKey(x));
            }

            if (!ListUtilities.IsNullOrEmptyText(y))
            {
                this.GetWriter().Write(StringTable.Lookup(678447724), ListUtilities.GetSuffixKey(y));
            }

            if (@as)
            {
                this.GetWriter().Write(StringTable.Lookup(678447807));
            }

            if (by)
            {
                this.GetWriter().Write(StringTable.Lookup(678447749));
            }

            this.GetWriter().Write(StringTable.Lookup(678447688));
        }

        this.GetWriter().Write(StringTable.Lookup(678447668));
    }

    /// <summary>
    /// This adapter has the Action&lt;string, IList&lt;EntryValue&gt;&gt; shape that ProcessEntry
    /// expects and forwards to BuildItems.
    /// </summary>
    private void ProcessSegments(string a, IList<EntryValue> x) => this.BuildItems(a, x);

    [Serializable]
    private sealed partial class SegmentComparer
    {
        /// <summary>
        /// Starts null and is filled on the first BuildItems call.
        /// </summary>
        public static Comparison<StyleSettings> cachedComparison;
        public static readonly SegmentComparer Instance = new SegmentComparer();

        public SegmentComparer()
        {
        }
    }
}
