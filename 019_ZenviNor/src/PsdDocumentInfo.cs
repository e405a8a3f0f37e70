using System;

/// <summary>
/// Resource block holding document description fields.
/// </summary>
[StringValue]
internal sealed class PsdDocumentInfo : ResourceBlock2
{
    /// <summary>
    /// Held in this object rather than in the keyed records; readable and writable only in
    /// SecondMode with version 3 or later.
    /// </summary>
    private DateTime timestamp;
    /// <summary>
    /// Available only in SecondMode, with no version requirement.
    /// </summary>
    private long offset;

    public DateTime GetTimestamp()
    {
        // The same check guards reading and writing, so a block of another kind or an earlier
        // version never reaches the field.
        if (this.GetKind() != OutputMode.SecondMode || this.GetVersion() < 3)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794890));
        }
        return this.timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        if (this.GetKind() != OutputMode.SecondMode || this.GetVersion() < 3)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794890));
        }
        this.timestamp = value;
    }

    public long GetOffset()
    {
        if (this.GetKind() != OutputMode.SecondMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794469));
        return this.offset;
    }

    public void SetOffset(long value)
    {
        if (this.GetKind() != OutputMode.SecondMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794469));
        this.offset = value;
    }

    public string GetTitle5()
    {
        if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794570));
        // The key depends on IsLocked, so the title lives in a different entry in each state, and
        // getter and setter must agree on it.
        string key = this.IsLocked() ? ResourceStrings2.GetString(-923794679) : ResourceStrings2.GetString(-923670799);
        // new Char[1] holds one '\0', so TrimEnd removes only trailing null characters; the cast
        // fails if the entry under the key is some other type.
        return ((NamedRecord)this[key]).GetLabel().TrimEnd(new Char[1]);
    }

    public void SetTitle5(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794570));
        string key = this.IsLocked() ? ResourceStrings2.GetString(-923794679) : ResourceStrings2.GetString(-923670799);
        ((NamedRecord)this[key]).SetLabel(value + ResourceStrings2.GetString(-923292694));
    }

    public string GetAuthor()
    {
        // Author, unlike title, requires SecondMode and ignores the locked state.
        if (this.GetKind() != OutputMode.SecondMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794201));
        return ((NamedRecord)this[ResourceStrings2.GetString(-923794254)]).GetLabel().TrimEnd(new Char[1]);
    }

    public void SetAuthor(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794201));
        ((NamedRecord)this[ResourceStrings2.GetString(-923794254)]).SetLabel(value + ResourceStrings2.GetString(-923292694));
    }

    public string GetCopyright()
    {
        if (this.GetKind() != OutputMode.SecondMode || this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794301));
        return ((NamedRecord)this[ResourceStrings2.GetString(-923794370)]).GetLabel().TrimEnd(new Char[1]);
    }

    public void SetCopyright(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode || this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794301));
        ((NamedRecord)this[ResourceStrings2.GetString(-923794370)]).SetLabel(value + ResourceStrings2.GetString(-923292694));
    }

    public string GetComment2()
    {
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794432));
        // Unlike the other labels, the comment is returned untrimmed and SetComment2 stores the
        // value without an appended suffix.
        return ((NamedRecord)this[ResourceStrings2.GetString(-923793986)]).GetLabel();
    }

    public void SetComment2(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794432));
        ((NamedRecord)this[ResourceStrings2.GetString(-923793986)]).SetLabel(value);
    }

    public string GetKeywords()
    {
        // Keywords share the comment's SecondMode and locked requirement but keep the trim and
        // suffix like title and author.
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794035));
        return ((NamedRecord)this[ResourceStrings2.GetString(-923794118)]).GetLabel().TrimEnd(new Char[1]);
    }

    public void SetKeywords(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794035));
        ((NamedRecord)this[ResourceStrings2.GetString(-923794118)]).SetLabel(value + ResourceStrings2.GetString(-923292694));
    }

    public string GetSubject()
    {
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794168));
        return ((NamedRecord)this[ResourceStrings2.GetString(-923793788)]).GetLabel().TrimEnd(new Char[1]);
    }

    public void SetSubject(string value)
    {
        if (this.GetKind() != OutputMode.SecondMode || !this.IsLocked())
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923794168));
        ((NamedRecord)this[ResourceStrings2.GetString(-923793788)]).SetLabel(value + ResourceStrings2.GetString(-923292694));
    }

    public string GetDescription()
    {
        // The only accessor with no kind check; a missing key gives an empty string instead of an
        // exception.
        if (!this.items.ContainsKey(ResourceStrings2.GetString(-923793775)))
        {
            return string.Empty;
        }
        return ((DualStringLayer)this.items[ResourceStrings2.GetString(-923793775)]).get_Caption().augg();
    }
}
