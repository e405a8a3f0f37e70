/*
 * Holds a key string, an access level, a timeout and 26 numbered on/off options packed as bits of
 * one int, fills them from one of two preset groups, and writes the non-default values through a
 * MarkupWriter. Each option N reads and writes bit 1 << N of Flags through the shared HasFlag and
 * SetFlag helpers, so Flags can also be tested or combined directly. SetKey keeps Level in step
 * with the key for three recognised keys, while the two Load methods assign key and Level to the
 * fields directly. SaveTo emits the key only when non-empty, the timeout only when nonzero, and
 * each set option in ascending option order.
 */
using System;

internal sealed class ItemSettings
{
    /// <summary>
    /// Bit set behind the option accessors; option N is bit 1 &lt;&lt; N, so options 4 and 5
    /// together give 16 | 32 = 48. Zero in a new instance, so every option starts cleared.
    /// </summary>
    internal int Flags;
    /// <summary>
    /// Set by SetKey or by the Load methods; null until then, which SaveTo treats like an empty key
    /// and skips.
    /// </summary>
    private string key;
    /// <summary>
    /// Derived from the key by SetKey for recognised keys, set to Extended by both Load methods,
    /// and left unchanged when SetKey gets any other key.
    /// </summary>
    internal AccessLevel2 Level;
    /// <summary>
    /// Zero means unset, because SaveTo writes the timeout only when it is nonzero.
    /// </summary>
    internal int Timeout;

    /// <summary>
    /// Only Level gets an explicit start value; Flags and Timeout start at zero and the key at
    /// null, so SaveTo on a fresh instance writes nothing.
    /// </summary>
    internal ItemSettings()
    {
        this.Level = AccessLevel2.Unspecified;
    }

    /// <summary>
    /// Only turns bits on and never clears Flags first, so options set earlier stay set. Key and
    /// Level are assigned straight to the fields, bypassing SetKey. Sets the same ten options as
    /// LoadLegacyDefaults plus option 30, with a different pooled key.
    /// </summary>
    internal void LoadDefaults()
    {
        this.key = StringPool.Lookup(-187942368);
        this.Level = AccessLevel2.Extended;
        this.Timeout = 120000;
        this.SetOption4(true);
        this.SetOption5(true);
        this.SetOption7(true);
        this.SetOption14(true);
        this.SetOption15(true);
        this.SetOption17(true);
        this.SetOption19(true);
        this.SetOption21(true);
        this.SetOption22(true);
        this.SetOption28(true);
        this.SetOption30(true);
    }

    /// <summary>
    /// Assigns Level Extended directly, whereas passing this same key through SetKey gives
    /// Standard, so a later SetKey(GetKey()) changes Level. Like LoadDefaults it adds bits without
    /// clearing Flags, but leaves option 30 as it was.
    /// </summary>
    internal void LoadLegacyDefaults()
    {
        this.key = StringPool.Lookup(-187942314);
        this.Level = AccessLevel2.Extended;
        this.Timeout = 120000;
        this.SetOption4(true);
        this.SetOption5(true);
        this.SetOption7(true);
        this.SetOption14(true);
        this.SetOption15(true);
        this.SetOption17(true);
        this.SetOption19(true);
        this.SetOption21(true);
        this.SetOption22(true);
        this.SetOption28(true);
    }

    /// <summary>
    /// Sets or clears every bit of flag at once and leaves the other bits alone; with Flags 48,
    /// SetFlag(16, false) gives 48 &amp; ~16 = 32 and SetFlag(64, true) gives 48 | 64 = 112.
    /// </summary>
    private void SetFlag(int flag, bool value)
    {
        if (value)
        {
            this.Flags |= flag;
            return;
        }
        this.Flags &= ~flag;
    }

    /// <summary>
    /// True when any bit of flag is set; each option passes a single bit, so this tests exactly
    /// that option.
    /// </summary>
    private bool HasFlag(int flag)
    {
        return (this.Flags & flag) != 0;
    }

    internal string GetKey()
    {
        return this.key;
    }

    /// <summary>
    /// Stores the key first, then compares it by string value against three pooled keys; a match
    /// sets Level to Basic, Standard or Extended in that order of checks, and any other value keeps
    /// the previous Level.
    /// </summary>
    internal void SetKey(string value)
    {
        this.key = value;
        if (value == StringPool.Lookup(-187941991))
        {
            this.Level = AccessLevel2.Basic;
            return;
        }
        if (value == StringPool.Lookup(-187942314))
        {
            this.Level = AccessLevel2.Standard;
            return;
        }
        if (!(value == StringPool.Lookup(-187942368)))
        {
            return;
        }
        this.Level = AccessLevel2.Extended;
    }

    /// <summary>
    /// Each HasOptionN and SetOptionN pair below maps option N to the single bit 1 &lt;&lt; N;
    /// option 0 is bit 1.
    /// </summary>
    internal bool HasOption0()
    {
        return this.HasFlag(1);
    }

    internal void SetOption0(bool value)
    {
        this.SetFlag(1, value);
    }

    internal bool HasOption1()
    {
        return this.HasFlag(2);
    }

    internal void SetOption1(bool value)
    {
        this.SetFlag(2, value);
    }

    internal bool HasOption2()
    {
        return this.HasFlag(4);
    }

    internal void SetOption2(bool value)
    {
        this.SetFlag(4, value);
    }

    internal bool HasOption3()
    {
        return this.HasFlag(8);
    }

    internal void SetOption3(bool value)
    {
        this.SetFlag(8, value);
    }

    internal bool HasOption4()
    {
        return this.HasFlag(16);
    }

    internal void SetOption4(bool value)
    {
        this.SetFlag(16, value);
    }

    internal bool HasOption5()
    {
        return this.HasFlag(32);
    }

    internal void SetOption5(bool value)
    {
        this.SetFlag(32, value);
    }

    internal bool HasOption6()
    {
        return this.HasFlag(64);
    }

    internal void SetOption6(bool value)
    {
        this.SetFlag(64, value);
    }

    internal bool HasOption7()
    {
        return this.HasFlag(128);
    }

    internal void SetOption7(bool value)
    {
        this.SetFlag(128, value);
    }

    internal bool HasOption8()
    {
        return this.HasFlag(256);
    }

    internal void SetOption8(bool value)
    {
        this.SetFlag(256, value);
    }

    internal bool HasOption9()
    {
        return this.HasFlag(512);
    }

    internal void SetOption9(bool value)
    {
        this.SetFlag(512, value);
    }

    internal bool HasOption10()
    {
        return this.HasFlag(1024);
    }

    internal void SetOption10(bool value)
    {
        this.SetFlag(1024, value);
    }

    internal bool HasOption11()
    {
        return this.HasFlag(2048);
    }

    internal void SetOption11(bool value)
    {
        this.SetFlag(2048, value);
    }

    internal bool HasOption12()
    {
        return this.HasFlag(4096);
    }

    internal void SetOption12(bool value)
    {
        this.SetFlag(4096, value);
    }

    internal bool HasOption13()
    {
        return this.HasFlag(8192);
    }

    internal void SetOption13(bool value)
    {
        this.SetFlag(8192, value);
    }

    internal bool HasOption14()
    {
        return this.HasFlag(16384);
    }

    internal void SetOption14(bool value)
    {
        this.SetFlag(16384, value);
    }

    internal bool HasOption15()
    {
        return this.HasFlag(32768);
    }

    internal void SetOption15(bool value)
    {
        this.SetFlag(32768, value);
    }

    internal bool HasOption16()
    {
        return this.HasFlag(65536);
    }

    internal void SetOption16(bool value)
    {
        this.SetFlag(65536, value);
    }

    internal bool HasOption17()
    {
        return this.HasFlag(131072);
    }

    internal void SetOption17(bool value)
    {
        this.SetFlag(131072, value);
    }

    internal bool HasOption18()
    {
        return this.HasFlag(262144);
    }

    internal void SetOption18(bool value)
    {
        this.SetFlag(262144, value);
    }

    internal bool HasOption19()
    {
        return this.HasFlag(524288);
    }

    internal void SetOption19(bool value)
    {
        this.SetFlag(524288, value);
    }

    internal bool HasOption20()
    {
        return this.HasFlag(1048576);
    }

    internal void SetOption20(bool value)
    {
        this.SetFlag(1048576, value);
    }

    internal bool HasOption21()
    {
        return this.HasFlag(2097152);
    }

    internal void SetOption21(bool value)
    {
        this.SetFlag(2097152, value);
    }

    internal bool HasOption22()
    {
        return this.HasFlag(4194304);
    }

    internal void SetOption22(bool value)
    {
        this.SetFlag(4194304, value);
    }

    /// <summary>
    /// Options 28 to 30 use bits 1 &lt;&lt; 28 to 1 &lt;&lt; 30; the largest, 1073741824, still
    /// fits a positive int.
    /// </summary>
    internal bool HasOption28()
    {
        return this.HasFlag(268435456);
    }

    internal void SetOption28(bool value)
    {
        this.SetFlag(268435456, value);
    }

    internal bool HasOption29()
    {
        return this.HasFlag(536870912);
    }

    internal void SetOption29(bool value)
    {
        this.SetFlag(536870912, value);
    }

    internal bool HasOption30()
    {
        return this.HasFlag(1073741824);
    }

    internal void SetOption30(bool value)
    {
        this.SetFlag(1073741824, value);
    }

    /// <summary>
    /// Reads every value from the settings argument, not from the instance the method is called on,
    /// so the two may differ. Strings go through writer.thh and the integer timeout through
    /// writer.thg; names come from StringPool, and every set option is written with the same pooled
    /// value.
    /// </summary>
    internal void SaveTo(MarkupWriter writer, ItemSettings settings)
    {
        if (!string.IsNullOrEmpty(settings.key))
        {
            writer.thh(StringPool.Lookup(-187747854), settings.key);
        }
        if (settings.Timeout != 0)
        {
            writer.thg(StringPool.Lookup(-187942345), settings.Timeout);
        }
        // Options are tested and written in ascending number order; a cleared option writes
        // nothing rather than a false value.
        if (settings.HasOption0())
        {
            writer.thh(StringPool.Lookup(-187942391), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption1())
        {
            writer.thh(StringPool.Lookup(-187942370), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption2())
        {
            writer.thh(StringPool.Lookup(-187706941), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption3())
        {
            writer.thh(StringPool.Lookup(-187942161), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption4())
        {
            writer.thh(StringPool.Lookup(-187942158), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption5())
        {
            writer.thh(StringPool.Lookup(-187942201), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption6())
        {
            writer.thh(StringPool.Lookup(-187942188), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption7())
        {
            writer.thh(StringPool.Lookup(-187942240), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption8())
        {
            writer.thh(StringPool.Lookup(-187942222), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption9())
        {
            writer.thh(StringPool.Lookup(-187942257), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption10())
        {
            writer.thh(StringPool.Lookup(-187942245), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption11())
        {
            writer.thh(StringPool.Lookup(-187941507), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption12())
        {
            writer.thh(StringPool.Lookup(-187941554), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption13())
        {
            writer.thh(StringPool.Lookup(-187941595), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption14())
        {
            writer.thh(StringPool.Lookup(-187941572), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption15())
        {
            writer.thh(StringPool.Lookup(-187941632), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption16())
        {
            writer.thh(StringPool.Lookup(-187941613), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption17())
        {
            writer.thh(StringPool.Lookup(-187941408), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption18())
        {
            writer.thh(StringPool.Lookup(-187941390), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption19())
        {
            writer.thh(StringPool.Lookup(-187941437), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption20())
        {
            writer.thh(StringPool.Lookup(-187941412), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption21())
        {
            writer.thh(StringPool.Lookup(-187941464), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption22())
        {
            writer.thh(StringPool.Lookup(-187941500), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption28())
        {
            writer.thh(StringPool.Lookup(-187941493), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption29())
        {
            writer.thh(StringPool.Lookup(-187941474), StringPool.Lookup(-187720485));
        }
        if (settings.HasOption30())
        {
            writer.thh(StringPool.Lookup(-187941779), StringPool.Lookup(-187720485));
        }
    }
}
