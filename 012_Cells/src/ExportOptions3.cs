/*
 * Holds a group of export settings bound to a HeaderOptions object. Most yes/no settings are
 * single bits of the flags integer: each Is method tests its bit, and each Set method ORs the bit
 * in or masks it out. Public setters call options.EnsureEditable(2) before changing anything,
 * while internal setters change bits directly. Turning compression off also resets the charset and
 * seeds the keyword list. Switching streaming either resets the sheets or clears their cell data
 * through the same options object.
 */
using System;
using System.Collections.Generic;

internal sealed class ExportOptions3
{
    [Exclude]
    private readonly HeaderOptions options;

    private EncryptionInfo encryption;

    /// <summary>
    /// Stays null until a keyword is added, compression is turned off, or CopyFrom copies a
    /// non-empty list; HasKeywords treats null and empty the same.
    /// </summary>
    internal List<string> keywords;

    internal bool modified;

    /// <summary>
    /// 258 is 256 + 2, so a new instance starts with the locked and compressed bits set and every
    /// other bit clear.
    /// </summary>
    private int flags = 258;

    private string charsetName = StringTable.GetString(-1669482472);

    private int maxRows = 100;

    private double tolerance = 0.001;

    internal ExportOptions3(HeaderOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// Copies every setting, and the encryption object is shared by reference. Keywords go into a
    /// new list, in the same order, only when the source has any; otherwise this instance keeps its
    /// current list.
    /// </summary>
    internal void CopyFrom(ExportOptions3 source)
    {
        flags = source.flags;
        charsetName = source.charsetName;
        maxRows = source.maxRows;
        tolerance = source.tolerance;
        encryption = source.encryption;
        if (source.keywords != null && source.keywords.Count > 0)
        {
            // A fresh list means later AddKeyword calls on either object do not change the other.
            keywords = new List<string>(source.keywords.Count);
            for (int i = 0; i < source.keywords.Count; i++)
            {
                keywords.Add(source.keywords[i]);
            }
        }
        modified = source.modified;
    }

    internal byte GetFlagsByte()
    {
        // Keeps only the low eight bits. Of the bits used here only 2 (compression) fits, so the
        // default 258 yields 2 and the locked bit 256 is dropped.
        return (byte)flags;
    }

    internal bool HasKeywords()
    {
        return keywords != null && keywords.Count > 0;
    }

    internal void AddKeyword(string keyword)
    {
        // The first keyword creates the list. Later ones are appended only if the list's default
        // string equality finds no match, so first-insertion order is kept.
        if (keywords == null)
        {
            keywords = new List<string>();
            keywords.Add(keyword);
            return;
        }
        if (!keywords.Contains(keyword))
        {
            keywords.Add(keyword);
        }
    }

    internal void AddDefaultKeywords()
    {
        // Goes through AddKeyword, so repeating this call, or overlapping existing entries, adds
        // no duplicates.
        AddKeyword(StringTable.GetString(-1669542625));
        AddKeyword(StringTable.GetString(-1669542604));
        AddKeyword(StringTable.GetString(-1669542579));
        AddKeyword(StringTable.GetString(-1669542554));
        AddKeyword(StringTable.GetString(-1669545344));
        AddKeyword(StringTable.GetString(-1669545315));
        AddKeyword(StringTable.GetString(-1669545285));
    }

    public bool IsCompressed()
    {
        return IsCompressedFlag();
    }

    public void SetCompressed(bool value)
    {
        options.EnsureEditable(2);
        SetCompressionFlag(value);
        // Turning compression on only sets the bit; charset and keywords are left untouched.
        if (value)
        {
            return;
        }
        charsetName = StringTable.GetString(-1669545254);
        // An existing list, even an empty one, is kept as it is and no defaults are added.
        if (keywords != null)
        {
            return;
        }
        keywords = new List<string>();
        // The charset just assigned decides how many defaults are seeded. If it passes both
        // checks, all seven come from AddDefaultKeywords; otherwise only the first two of those
        // are added, with no duplicate check.
        if (NameValidator.IsValid(charsetName) && ColorFormatter.ToNumber(charsetName) >= 191029)
        {
            AddDefaultKeywords();
            return;
        }
        keywords.Add(StringTable.GetString(-1669542625));
        keywords.Add(StringTable.GetString(-1669542604));
    }

    internal bool IsCompressedFlag()
    {
        return (flags & 2) != 0;
    }

    internal void SetCompressionFlag(bool value)
    {
        if (value)
        {
            flags |= 2;
        }
        else
        {
            flags &= ~2;
        }
    }

    /// <summary>
    /// Bits 256, 512, 1024, 2048, 4096 and 8192 are 1 &lt;&lt; 8 through 1 &lt;&lt; 13, one per
    /// setting.
    /// </summary>
    public bool IsLocked()
    {
        return (flags & 256) != 0;
    }

    public void SetLocked(bool value)
    {
        options.EnsureEditable(2);
        if (value)
        {
            flags |= 256;
        }
        else
        {
            flags &= ~256;
        }
    }

    public bool IsReadOnly()
    {
        return (flags & 512) != 0;
    }

    public void SetReadOnly(bool value)
    {
        options.EnsureEditable(2);
        if (value)
        {
            flags |= 512;
        }
        else
        {
            flags &= ~512;
        }
    }

    internal bool IsAutoFit()
    {
        return (flags & 1024) != 0;
    }

    internal void SetAutoFit(bool value)
    {
        if (value)
        {
            flags |= 1024;
        }
        else
        {
            flags &= ~1024;
        }
    }

    public EncryptionInfo GetEncryption()
    {
        return encryption;
    }

    public void SetEncryption(EncryptionInfo value)
    {
        options.EnsureEditable(2);
        encryption = value;
    }

    public string GetCharsetName()
    {
        return charsetName;
    }

    public void SetCharsetName(string value)
    {
        options.EnsureEditable(2);
        charsetName = value;
    }

    public bool IsEmbedded()
    {
        return (flags & 2048) != 0;
    }

    public void SetEmbedded(bool value)
    {
        options.EnsureEditable(2);
        if (value)
        {
            flags |= 2048;
        }
        else
        {
            flags &= ~2048;
        }
    }

    public int GetMaxRows()
    {
        return maxRows;
    }

    public void SetMaxRows(int value)
    {
        options.EnsureEditable(2);
        maxRows = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double value)
    {
        options.EnsureEditable(2);
        tolerance = value;
    }

    public bool IsProtected()
    {
        return (flags & 4096) != 0;
    }

    public void SetProtected(bool value)
    {
        options.EnsureEditable(2);
        if (value)
        {
            flags |= 4096;
        }
        else
        {
            flags &= ~4096;
        }
    }

    internal bool IsVerified()
    {
        return (flags & 8192) != 0;
    }

    internal void SetVerified(bool value)
    {
        if (value)
        {
            flags |= 8192;
        }
        else
        {
            flags &= ~8192;
        }
    }

    public bool IsStreaming()
    {
        return IsStreamingFlag();
    }

    public void SetStreaming(bool value)
    {
        // Returns before EnsureEditable when the value is unchanged, so repeating the current
        // setting never triggers the check or touches the sheets.
        if (IsStreamingFlag() == value)
        {
            return;
        }
        options.EnsureEditable(2);
        if (value)
        {
            // The flag is set before the sheets are reset, so Reset runs with streaming already
            // on.
            SetStreamingFlag(true);
            options.GetSheets().Reset((byte)0);
            return;
        }
        SetStreamingFlag(false);
        foreach (ISheetData sheet in options.GetSheets())
        {
            // Turning streaming off drops the cached data of every sheet's cells.
            sheet.GetCells().Cache.Data = null;
        }
    }

    public bool IsPreserved()
    {
        return (flags & 8388608) != 0;
    }

    public void SetPreserved(bool value)
    {
        options.EnsureEditable(2);
        if (value)
        {
            flags |= 8388608;
        }
        else
        {
            flags &= ~8388608;
        }
    }

    internal bool IsStreamingFlag()
    {
        // Bit 1048576 is 1 << 20; the extended, legacy and preserved settings use 1 << 21 to 1 <<
        // 23.
        return (flags & 1048576) != 0;
    }

    internal void SetStreamingFlag(bool value)
    {
        if (value)
        {
            flags |= 1048576;
        }
        else
        {
            flags &= ~1048576;
        }
    }

    internal bool IsExtended()
    {
        return (flags & 2097152) != 0;
    }

    internal void SetExtended(bool value)
    {
        if (value)
        {
            flags |= 2097152;
        }
        else
        {
            flags &= ~2097152;
        }
    }

    internal bool IsLegacy()
    {
        return (flags & 4194304) != 0;
    }

    internal void SetLegacy(bool value)
    {
        if (value)
        {
            flags |= 4194304;
        }
        else
        {
            flags &= ~4194304;
        }
    }
}
