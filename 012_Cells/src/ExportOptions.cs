/// <summary>
/// Carries settings for a SQL script export as plain fields, exposed through paired getter and
/// setter methods that share a name. The constructor sets the inherited barr to
/// DocumentFormat.SqlScript and gives level 1, isEnabled true, timeout 0 and a space as separator.
/// Apart from Separator and Enabled, each setter stores its argument unchecked.
/// </summary>
internal sealed class ExportOptions : SaveOptions
{
    internal bool Quoted;
    internal int[] sheetIndexes;
    internal bool isEnabled;
    internal string Title;
    internal string Prefix;
    internal int level;
    internal string Header;
    internal string Footer;
    internal ExportFormat Mode;
    internal int timeout;
    internal char separator;
    internal bool Trace;
    internal bool Verbose;
    internal LocaleLabels Options;
    internal bool AutoCommit;
    internal bool recursive;
    internal bool enabledChanged;
    /// <summary>
    /// Starts as CellRange6.bhlv; no constructor step changes it.
    /// </summary>
    private CellRange6 encoding = CellRange6.bhlv;

    public ExportOptions()
    {
        barr = DocumentFormat.SqlScript;
        Mode = default(ExportFormat);
        level = 1;
        isEnabled = true;
        timeout = 0;
        separator = ' ';
        // Options gets its own LocaleLabels, so it is not null right after construction.
        Options = new LocaleLabels();
    }

    internal override SaveOptions SqlScriptOptions()
    {
        // Returns a new instance with constructor defaults, not a copy of this one's settings.
        return new ExportOptions();
    }

    public bool AutoCommit2()
    {
        return AutoCommit;
    }

    public void AutoCommit2(bool borderManager)
    {
        AutoCommit = borderManager;
    }

    public LocaleLabels Options2()
    {
        return Options;
    }

    public void Options2(LocaleLabels value)
    {
        Options = value;
    }

    public bool Verbose2()
    {
        return Verbose;
    }

    public void Verbose2(bool isTiled)
    {
        Verbose = isTiled;
    }

    public bool Trace2()
    {
        return Trace;
    }

    public void Trace2(bool scriptingEnabled)
    {
        Trace = scriptingEnabled;
    }

    public char Separator()
    {
        return separator;
    }

    public void Separator(char eol)
    {
        // Only a space or a newline is accepted; any other character is ignored and the old
        // separator kept, e.g. Separator(',') leaves it as ' '.
        if (eol != ' ' && eol != '\n')
            return;
        separator = eol;
    }

    public ExportFormat Mode2()
    {
        return Mode;
    }

    public void Mode2(ExportFormat exportMode)
    {
        Mode = exportMode;
    }

    public int Timeout()
    {
        return timeout;
    }

    public void Timeout(int firstEmptyRowsCount)
    {
        // Stored as given; zero or negative values are not rejected here.
        timeout = firstEmptyRowsCount;
    }

    public bool Quoted2()
    {
        return Quoted;
    }

    public void Quoted2(bool stream)
    {
        Quoted = stream;
    }

    public string Prefix2()
    {
        return Prefix;
    }

    public void Prefix2(string footer)
    {
        Prefix = footer;
    }

    public int Level()
    {
        return level;
    }

    public void Level(int index)
    {
        level = index;
    }

    public string Title2()
    {
        return Title;
    }

    public void Title2(string header)
    {
        Title = header;
    }

    public bool Recursive()
    {
        return recursive;
    }

    public void Recursive(bool enableMergeCell)
    {
        recursive = enableMergeCell;
    }

    public int[] Indexes()
    {
        return sheetIndexes;
    }

    public void Indexes(int[] sheetIndices)
    {
        sheetIndexes = sheetIndices;
    }

    public CellRange6 Encoding2()
    {
        return encoding;
    }

    public void Encoding2(CellRange6 exportFormulaResult)
    {
        encoding = exportFormulaResult;
    }

    public bool Enabled()
    {
        return isEnabled;
    }

    public void Enabled(bool isGridLineVisible)
    {
        isEnabled = isGridLineVisible;
        // Records that Enabled was set explicitly, even when the new value equals the old one.
        enabledChanged = true;
    }
}
