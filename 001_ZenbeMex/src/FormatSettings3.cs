/// <summary>
/// Paragraph settings packed into one int. Bit 1 is keep-together, bit 2 is widow control, bit 4 is
/// the alternate line ending, bit 8 is the tab trailing char, and bits 4-10 (0x7F0) hold the
/// alignment.
/// </summary>
internal struct FormatSettings3
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int indent;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int flags;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string alternateLineEnding = ((global::System.Environment.NewLine.Length == 2) ? StringTable2.Lookup(-2076895631) : StringTable2.Lookup(-2076937034));

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private wov format;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public wov Format
    {
        readonly get
        {
            return format;
        }
        set
        {
            format = value;
        }
    }

    public bool GetKeepTogether()
    {
        return (flags & 1) != 0;
    }

    public void SetKeepTogether(bool value)
    {
        if (value)
        {
            flags |= 1;
        }
        else
        {
            flags &= -2;
        }
    }

    public readonly char GetTrailingChar()
    {
        if ((flags & 8) == 0)
        {
            return ' ';
        }
        return '\t';
    }

    public void SetTrailingChar(char value)
    {
        hfd.boqy(value);
        // Any character other than a space is stored as the tab flag, so reading it back always
        // gives '\t'.
        if (value != ' ')
        {
            flags |= 8;
        }
        else
        {
            flags &= -9;
        }
    }

    public readonly int GetAlignment()
    {
        return MapAlignment((flags & 0x7F0) >> 4);
    }

    public void SetAlignment(int value)
    {
        hfd.boqy(value);
        // The mask -2033 clears bits 4-10 (0x7F0). An alignment above 127 would be truncated on
        // read.
        flags = (flags & -2033) | (MapAlignment(value) << 4);
    }

    /// <summary>
    /// Swaps 0 and 2 and leaves all other values alone. The mapping is its own inverse, so the same
    /// function serves for both storing and reading.
    /// </summary>
    private static int MapAlignment(int value)
    {
        return value switch
        {
            0 => 2,
            2 => 0,
            _ => value,
        };
    }

    public readonly int GetIndent()
    {
        return indent;
    }

    public void SetIndent(int value)
    {
        if (value < 0)
        {
            Diagnostics2.awnt(StringTable2.Lookup(-2076847359));
        }
        indent = value;
    }

    public bool GetWidowControl()
    {
        return (flags & 2) != 0;
    }

    public void SetWidowControl(bool value)
    {
        if (value)
        {
            flags |= 2;
        }
        else
        {
            flags &= -3;
        }
    }

    public string GetLineEnding()
    {
        if ((flags & 4) == 0)
        {
            return global::System.Environment.NewLine;
        }
        return alternateLineEnding;
    }

    public void SetLineEnding(string value)
    {
        hfd.boqy(value);
        // Any string other than Environment.NewLine is stored only as the flag, and it reads back
        // as alternateLineEnding.
        if (value != global::System.Environment.NewLine)
        {
            flags |= 4;
        }
        else
        {
            flags &= -5;
        }
    }

    internal bool IsStrictMode()
    {
        // False only when widow control is set and keep-together is clear (flags & 3 == 2).
        return (flags & 3) != 2;
    }
}
