/// <summary>
/// Binary-serialized record of three strings, two ints and five flags. Every setter assigns only
/// when the new value differs. ApplyFlags decodes an sbyte into the two flags and one of three mode
/// flags.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class FormatAttributes
{
    [Serialized]
    private string title;
    [Serialized]
    private string subtitle;
    [Serialized]
    private string description;
    [Serialized]
    private int priority;
    [Serialized]
    private int index;
    [Serialized]
    private bool flagHigh;
    [Serialized]
    private bool flagSecond;
    [Serialized]
    private bool modeDefault;
    [Serialized]
    private bool modeFirst;
    [Serialized]
    private bool modeSecond;

    /// <summary>
    /// The parameterless constructor exists for the serializer and leaves every field at its
    /// default.
    /// </summary>
    [DefaultConstructor]
    private protected FormatAttributes()
    {
    }

    public FormatAttributes(int priority)
    {
        SetPriority(priority);
    }

    public string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        // For strings, != compares by value, so assigning an equal string keeps the existing
        // instance.
        if (GetTitle() != value)
        {
            title = value;
        }
    }

    public string GetSubtitle()
    {
        return subtitle;
    }

    internal void SetSubtitle(string value)
    {
        if (GetSubtitle() != value)
        {
            subtitle = value;
        }
    }

    public string GetDescription()
    {
        return description;
    }

    internal void SetDescription(string value)
    {
        if (GetDescription() != value)
        {
            description = value;
        }
    }

    public int GetPriority()
    {
        return priority;
    }

    private void SetPriority(int value)
    {
        if (GetPriority() != value)
        {
            priority = value;
        }
    }

    public int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        if (GetIndex() != value)
        {
            index = value;
        }
    }

    public bool GetFlagHigh()
    {
        return flagHigh;
    }

    private void SetFlagHigh(bool value)
    {
        if (GetFlagHigh() != value)
        {
            flagHigh = value;
        }
    }

    public bool GetFlagSecond()
    {
        return flagSecond;
    }

    private void SetFlagSecond(bool value)
    {
        if (GetFlagSecond() != value)
        {
            flagSecond = value;
        }
    }

    internal bool GetModeDefault()
    {
        return modeDefault;
    }

    private void SetModeDefault(bool value)
    {
        if (GetModeDefault() != value)
        {
            modeDefault = value;
        }
    }

    internal bool GetModeFirst()
    {
        return modeFirst;
    }

    private void SetModeFirst(bool value)
    {
        if (GetModeFirst() != value)
        {
            modeFirst = value;
        }
    }

    internal bool GetModeSecond()
    {
        return modeSecond;
    }

    private void SetModeSecond(bool value)
    {
        if (GetModeSecond() != value)
        {
            modeSecond = value;
        }
    }

    /// <summary>
    /// Bit 7 is the sbyte sign bit. After promotion to int, -128 &amp; 128 is 128, so any negative
    /// value sets flagHigh.
    /// </summary>
    internal void ApplyFlags(sbyte flags)
    {
        SetFlagHigh((flags & 128) > 0);
        SetFlagSecond((flags & 64) > 0);
        int mode = flags & 3;
        // The low two bits choose the mode, and both 0 and 3 select the default mode.
        if (mode == 0 || mode == 3)
        {
            // Only one mode flag is set to true per call. Mode flags set by an earlier call stay
            // set.
            SetModeDefault(true);
            return;
        }

        if (mode == 1)
        {
            SetModeFirst(true);
            return;
        }

        if (mode == 2)
        {
            SetModeSecond(true);
        }
    }
}
