/*
 * Keeps a workbook's ContentRun groups, each with a depth, a unique key, a display name, an
 * argument name and an optional linked definition. AddFromFile reads a file twice: once to check
 * whether its root element is scaleLinear, and again to build the matching INameLookup source.
 * AddFromSource then adds a run and stores the source's report text in definitions.
 * ParseSourceRanges feeds formula ranges from sourceText into non-linear sources, and
 * FindDefinition looks reports up again by key. maxDepth rises with every run added, so AddNew
 * hands out new depths. ClearAll removes the runs and resets table cells in every sheet but keeps
 * definitions, sourceText and maxDepth.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

internal sealed class SeriesCollection4 : CollectionBase
{
    /// <summary>
    /// Used to construct each ContentRun, to look up external links and to reach every sheet in
    /// ClearAll.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never), Tracked()]
    private Workbook3 workbook;

    /// <summary>
    /// Report texts added by AddFromSource. FindDefinition casts each entry to string before
    /// parsing it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ArrayList definitions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string sourceText;
    /// <summary>
    /// Defaults to the same format string as Constants2.GetTemplate.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string template;
    /// <summary>
    /// The highest depth given out by AddNew or seen by Add. It is never lowered, even by ClearAll.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int maxDepth;

    /// <summary>
    /// The pattern is anchored at the start of the text without multiline mode, so it yields at
    /// most one match. For =SparklineLine(Range("B1:B9")), group 1 is "Line" and group 3 is
    /// "B1:B9".
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Regex SourcePattern = new Regex(@"^[\s=]*Sparkline(Columns|Line|Stacked|Radar|WinLoss)\(Range\((""|')(.*)(""|')\)");

    internal SeriesCollection4(Workbook3 workbook)
    {
        template = "SparklineColumns(Range(\"{0}\"), LocationRange(\"{1}\"))";
        sourceText = string.Empty;
        definitions = new ArrayList();
        this.workbook = workbook;
    }

    internal ArrayList GetDefinitions()
    {
        return definitions;
    }

    internal void SetDefinitions(ArrayList value)
    {
        definitions = value;
    }

    internal string GetSourceText()
    {
        return sourceText;
    }

    internal void SetSourceText(string value)
    {
        sourceText = value;
    }

    /// <summary>
    /// Maps range text to the sparkline kind word. A null or empty sourceText yields an empty
    /// table, and a repeated range keeps the last kind.
    /// </summary>
    internal Hashtable ParseSourceRanges()
    {
        Hashtable ranges = new Hashtable();
        if (!string.IsNullOrEmpty(sourceText))
        {
            foreach (Match match in SourcePattern.Matches(sourceText))
            {
                ranges[match.Groups[3].Value] = match.Groups[1].Value;
            }
        }

        return ranges;
    }

    internal string GetTemplate()
    {
        return template;
    }

    internal void SetTemplate(string value)
    {
        template = value;
    }

    internal int GetMaxDepth()
    {
        return maxDepth;
    }

    internal void SetMaxDepth(int value)
    {
        maxDepth = value;
    }

    /// <summary>
    /// Adds a new empty sparkline group to this collection.
    /// </summary>
    internal int AddNew()
    {
        ContentRun run = new ContentRun(workbook);
        // The new run gets a depth one above any recorded so far. With maxDepth at 3 it receives
        // 4.
        maxDepth = maxDepth + 1;
        run.SetDepth(maxDepth);
        InnerList.Add(run);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Adds the given sparkline group to this collection.
    /// </summary>
    /// <returns>The index of the added group.</returns>
    internal int Add(ContentRun run)
    {
        // A run is accepted even if its depth repeats an existing one. Only maxDepth is raised, so
        // FindByDepth then returns the earlier run.
        if (maxDepth < run.GetDepth())
        {
            maxDepth = run.GetDepth();
        }

        InnerList.Add(run);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Gets an element at a specific index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.IndexerName("Run")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ContentRun this[int index]
    {
        get
        {
            return (ContentRun)InnerList[index];
        }
    }

    internal ContentRun FindByArgumentName(string name)
    {
        foreach (ContentRun run in this)
        {
            // Comparison is exact and case-sensitive, and runs without an argument name are
            // skipped.
            if (run.GetArgumentName() != null && run.GetArgumentName().Equals(name))
            {
                return run;
            }
        }

        return null;
    }

    internal ContentRun FindByDepth(int depth)
    {
        foreach (ContentRun run in this)
        {
            if (run.GetDepth() == depth)
            {
                return run;
            }
        }

        return null;
    }

    public int AddFromFile(string path)
    {
        bool isLinear = false;
        // The first pass only reads the header, and the stream is reopened for the second pass
        // because the first one was consumed while parsing.
        using (System.IO.Stream stream = StreamHelper.OpenStream(path))
        {
            ElementNode5 header = NodeLookup.ParseStreamDefault(stream).GetHeader();
            if (header != null && header.LocalName == "scaleLinear")
            {
                isLinear = true;
            }
        }

        using (System.IO.Stream stream = StreamHelper.OpenStream(path))
        {
            INameLookup source;
            if (isLinear)
            {
                source = new StreamDocument(stream);
            }
            else
            {
                source = new AssemblyTreeReport(stream, ParseSourceRanges());
            }

            return AddFromSource(path, source);
        }
    }

    /// <summary>
    /// The run is added first because CreateUniqueKey starts counting from its depth. The return
    /// value is the new run's index, since exactly one run is appended.
    /// </summary>
    internal int AddFromSource(string path, INameLookup source)
    {
        string rootName = source.GetRootName();
        int index = AddNew();
        ContentRun run = this[index];
        run.SetKey(CreateUniqueKey(run.GetDepth()));
        run.SetDisplayName(rootName);
        run.SetArgumentName(CreateUniqueArgumentName(rootName));
        // An unsupported source gets a nested definition linked to the document's external link
        // for this path. The link's Index is stored, not its position in the list.
        if (!source.IsSupported())
        {
            run.SetDefinition(new NestedContent(workbook, run));
            int linkIndex = workbook.GetDocument().GetExternalLinks().IndexOf(path);
            int linkId = workbook.GetDocument().GetExternalLinks()[linkIndex].Index;
            run.GetDefinition().SetLinkIndex(linkId);
            run.GetDefinition().SetIsLinked(true);
        }

        GetDefinitions().Add(source.BuildReport(run.GetKey()));
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Generates a group name that is not used yet.
    /// </summary>
    private string CreateUniqueArgumentName(string baseName)
    {
        bool found;
        string name;
        string prefix = baseName + " Sparkline";
        name = prefix;
        int counter = 0;
        found = true;

        while (found)
        {
            found = false;
            foreach (ContentRun run in this)
            {
                if (run.GetArgumentName() != null && run.GetArgumentName().Equals(name))
                {
                    found = true;
                    counter++;
                    break;
                }
            }

            if (found)
            {
                name = prefix + counter.ToString();
            }
        }

        return name;
    }

    /// <summary>
    /// Generates a key that is not used yet.
    /// </summary>
    private string CreateUniqueKey(int start)
    {
        bool found;
        string key;
        string prefix = "xla_sparkline";
        int counter = start;

        key = prefix + counter.ToString();
        found = true;

        while (found)
        {
            found = false;
            foreach (ContentRun run in this)
            {
                if (run.GetKey() != null && run.GetKey().Equals(key))
                {
                    found = true;
                    counter++;
                    break;
                }
            }

            if (found)
            {
                key = prefix + counter.ToString();
            }
        }

        return key;
    }

    /// <summary>
    /// Every stored text is parsed again on each call. The first document whose root is
    /// xla_sparkline and whose "s" attribute equals the key is returned, or null when none matches.
    /// </summary>
    internal ArchiveBuilder FindDefinition(string key)
    {
        foreach (object item in definitions)
        {
            ArchiveBuilder document = NodeLookup.ParseText((string)item);
            ElementNode5 root = document.GetSource();
            string name = root.LocalName;
            if (name == null || !(name == "xla_sparkline"))
            {
                continue;
            }

            string value = root.GetAttribute("s");
            if (value == null || !(value == key))
            {
                continue;
            }

            return document;
        }

        return null;
    }

    public void ClearAll()
    {
        foreach (Worksheet3 sheet in workbook)
        {
            sheet.connections = null;
            foreach (Table table in sheet.GetTables())
            {
                bool changed = false;
                // Only cells that carry a comment are cleared, and a table is reset to CellKind
                // None with binding -1 only if at least one such cell was found.
                foreach (Cell cell in table.GetColumns())
                {
                    if (cell.GetComment() != null)
                    {
                        changed = true;
                        cell.SetComment(null);
                        cell.SetGroupName(null);
                    }
                }

                if (changed)
                {
                    table.CellKind = CellKind5.None;
                    table.SetBindingId(-1);
                }
            }
        }

        // Removes the runs only. Definitions, sourceText, template and maxDepth keep their values.
        InnerList.Clear();
    }
}
