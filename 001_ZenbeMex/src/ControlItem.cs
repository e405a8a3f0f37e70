/// <summary>
/// Holds a source string with formatting settings: a delimiter character, prefix, suffix and
/// line-end strings, and two switches for trimming and skipping empty entries. Each field has a
/// plain getter and setter with no checks, so null strings are stored as given. The two switches
/// can also be read or written together as TabKind bit flags through GetFlags and SetFlags.
/// </summary>
internal sealed class ControlItem
{
    private string source;
    private char delimiter;
    /// <summary>
    /// Both switches start true, so a new instance reports TrimEntries | SkipEmpty from GetFlags;
    /// the delimiter starts as the null character.
    /// </summary>
    private bool trimEntries = true;
    private bool skipEmpty = true;
    private string prefix = string.Empty;
    private string suffix = string.Empty;
    private string lineEnd = string.Empty;

    internal ControlItem(string source)
    {
        this.source = source;
    }

    internal string GetSource()
    {
        return this.source;
    }

    internal void SetSource(string value)
    {
        this.source = value;
    }

    internal string GetPrefix()
    {
        return this.prefix;
    }

    internal void SetPrefix(string value)
    {
        this.prefix = value;
    }

    internal string GetSuffix()
    {
        return this.suffix;
    }

    internal void SetSuffix(string value)
    {
        this.suffix = value;
    }

    internal string GetLineEnd()
    {
        return this.lineEnd;
    }

    internal void SetLineEnd(string value)
    {
        this.lineEnd = value;
    }

    internal char GetDelimiter()
    {
        return this.delimiter;
    }

    internal void SetDelimiter(char value)
    {
        this.delimiter = value;
    }

    internal bool GetTrimEntries()
    {
        return this.trimEntries;
    }

    internal void SetTrimEntries(bool value)
    {
        this.trimEntries = value;
    }

    internal bool GetSkipEmpty()
    {
        return this.skipEmpty;
    }

    internal void SetSkipEmpty(bool value)
    {
        this.skipEmpty = value;
    }

    internal TabKind GetFlags()
    {
        TabKind flags = default(TabKind);
        if (this.GetTrimEntries())
            flags |= TabKind.TrimEntries;
        if (this.GetSkipEmpty())
            flags |= TabKind.SkipEmpty;
        return flags;
    }

    internal void SetFlags(TabKind flags)
    {
        // TabKind bits other than these two are ignored, and both switches are overwritten, so a
        // missing bit clears its switch.
        this.SetTrimEntries((flags & TabKind.TrimEntries) != 0);
        this.SetSkipEmpty((flags & TabKind.SkipEmpty) != 0);
    }
}
