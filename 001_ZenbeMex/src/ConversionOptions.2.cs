/*
 * Holds the settings for one conversion. Each value is a field that is read and written through a
 * pair of same-named methods: the one with no argument gets it, the one with an argument sets it.
 * Setters store values exactly as given, with no checks, so a null sink, culture or name is kept.
 * Defaults are mode NeverUse, format Standard, the invariant culture, auto-detect on and count 0.
 * The output name is read from StringTable2, and the sink starts null.
 */
using System.Globalization;

internal class ConversionOptions
{
    private IDocumentSink settings;

    internal ModeKind modeOption = ModeKind.NeverUse;

    internal FormatKind4 formatKind = FormatKind4.Standard;

    internal CultureInfo culture = Cultures.InvariantCulture;

    internal bool autoDetectEnabled = true;

    internal string outputFileName = StringTable2.Lookup(-2076733821);

    internal int count = 0;

    public IDocumentSink Settings()
    {
        return this.settings;
    }

    public void Settings(IDocumentSink value)
    {
        this.settings = value;
    }

    public string OutputName()
    {
        return this.outputFileName;
    }

    public void OutputName(string value)
    {
        this.outputFileName = value;
    }

    public int Count()
    {
        return this.count;
    }

    public void Count(int value)
    {
        this.count = value;
    }

    public ModeKind Mode()
    {
        return this.modeOption;
    }

    public void Mode(ModeKind value)
    {
        this.modeOption = value;
    }

    public FormatKind4 Format()
    {
        return this.formatKind;
    }

    public void Format(FormatKind4 value)
    {
        this.formatKind = value;
    }

    public CultureInfo Culture()
    {
        return this.culture;
    }

    public void Culture(CultureInfo value)
    {
        this.culture = value;
    }

    public bool AutoDetect()
    {
        return this.autoDetectEnabled;
    }

    public void AutoDetect(bool value)
    {
        this.autoDetectEnabled = value;
    }
}
