using System;

/// <summary>
/// A sequence of runs. 
/// </summary>
internal class RunSequence : ShapeGroup2
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public RunSequence()
    {
        Initialize();
    }

    /// <params name="arr">A range of nodes.</params>
    public RunSequence(params RunFormatting[] arr)
    {
        AddRuns(arr);
    }

    /// <summary>
    /// Gets the runs of the sequence. 
    /// </summary>
    public ItemList<RunFormatting> GetRuns()
    {
        // The cached run list is rebuilt lazily after Initialize clears it.
        if (!_runs.HasValue)
            _runs = GetWrappedTextNodeArray();

        return _runs.Value.AsList();
    }

    /// <summary>Gets the first run in the sequence.</summary>
    public RunFormatting GetFirstRun()
    {
        return GetRuns()[0];
    }

    /// <summary>Gets the last run in the sequence.</summary>
    public RunFormatting GetLastRun()
    {
        // Throws when the sequence has no runs.
        var n = GetRuns();
        return n[GetRuns().GetCount() - 1];
    }

    /// <summary>
    /// Allocated on first use; reset when the content changes.
    /// </summary>
    private Filter<RunFormatting>? _runs;

    private string _text;

    public bool AllRunsValid()
    {
        return EnumerableExtensions2.HasElementOfType<RunFormatting, LayoutElement2>(GetChildren());
    }

    /// <summary>
    /// True if there are no runs or if all runs are whitespace.
    /// </summary>
    public override bool HasContent
    {
        get { return GetRuns().IsEmpty() || IsWhitespaceOnly(); }
    }

    /// <summary>
    /// True if there are runs and all of them are whitespace (includes CR/LF/FF).
    /// </summary>
    public bool IsWhitespaceOnly()
    {
        var n = GetRuns();
        if (n.GetCount() == 0)
            return false;

        n = GetRuns();
        for (int i = 0; i < n.GetCount(); i++)
        {
            if (!string.IsNullOrWhiteSpace(n[i].GetFontName()))
                return false;
        }

        return true;
    }

    /// <summary>
    /// True if all runs in the sequence are digits.
    /// </summary>
    public bool IsAllDigits()
    {
        var c = GetRuns();

        for (int i = 0; i < c.GetCount(); i++)
        {
            string s = c[i].GetFontName();

            for (int j = 0; j < s.Length; j++)
            {
                if (!char.IsDigit(s[j]))
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Accepts a visitor object.
    /// </summary>
    public override void Accept(NodeVisitor visitor)
    {
        // The visitor's start and end callbacks wrap the visit to the children.
        visitor.VisitCell(this);

        base.Accept(visitor);

        visitor.EndParagraph(this);
    }

    /// <summary>
    /// Adds a run to the sequence.
    /// </summary>
    public void AddRun(RunFormatting arr)
    {
        // The cached runs and text are cleared so the next read reflects the new child.
        AddChild(arr);

        Initialize();
    }

    /// <params name="arr">An array of runs. There can be any number of runs.</params>
    public void AddRuns(RunFormatting[] arr)
    {
        foreach (RunFormatting run in arr)
            AddChild(run);

        Initialize();
    }

    /// <summary>
    /// Adds an anchor without layout.
    /// </summary>
    public void AddCollection(TextAnchor anchor)
    {
        // Does not clear the caches, because an anchor is not a run.
        AddChildWithoutLayout(anchor);
    }

    public override string ToString()
    {
        return _text ?? (_text = GetRangeText());
    }

    static private int CountTextLength(ItemList<RunFormatting> arr)
    {
        int len = 0;
        ItemList<RunFormatting> t = arr;

        for (int i = 0; i < t.GetCount(); i++)
        {
            RunFormatting tn = t[i];
            len += tn.GetFontName().Length;
        }

        return len;
    }

    private void Initialize()
    {
        _runs = null;
        _text = null;
    }

    private string GetRangeText()
    {
        var length = CountTextLength(GetRuns());

        // An empty sequence returns early, so no buffer is rented for zero length.
        if (length == 0)
            return string.Empty;

        // The rented buffer may be longer than needed, so only the first length characters are
        // written and read back.
        using (IDisposableStore<char> output = BufferPool4<char>.GetShared().Rent(length))
        {
            SpanView<char> writer = output.Open().GetSpan().Slice(0, length);

            var nodeText = GetRuns();
            for (int i = 0; i < nodeText.GetCount(); i++)
            {
                ItemList<char> text = FontResolver.ToCharList(nodeText[i].GetFontName());
                text.CopyTo(writer);
                writer = writer.Slice(text.GetCount());
            }

            SpanView<char> read = output.Open().GetSpan();
            return read.Slice(0, length).ToString();
        }
    }

    /// <summary>
    /// Children that are not runs are skipped; the segment covers only the runs found.
    /// </summary>
    private Filter<RunFormatting> GetWrappedTextNodeArray()
    {
        if (GetChildren().Count == 0)
            return Filter<RunFormatting>.Empty();

        var nodeArr = new RunFormatting[GetChildren().Count];

        int count = 0;

        for (int i = 0; i < GetChildren().Count; i++)
        {
            RunFormatting tn = GetChildren()[i] as RunFormatting;

            if (tn != null)
                nodeArr[count++] = tn;
        }

        if (count == 0)
            return Filter<RunFormatting>.Empty();

        return (Filter<RunFormatting>)new ArraySegment<RunFormatting>(nodeArr, 0, count);
    }
}
