/*
 * Immutable key that holds three name strings, an LCID, a short id and a resource kind. Equality
 * covers all of them plus the base key. The explicit conversion builds a one-element CultureChain
 * from the first non-empty name: culture name, then English name, then fallback name.
 * CultureFromLcid reads the LCID as four ASCII bytes and builds a culture only when they form two
 * lowercase and two uppercase letters.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal sealed class LanguageId2 : KeyBase, IEquatable<LanguageId2>
{
    public LanguageId2(string d, string d0, string d1, uint d2, ushort d3)
        : this(d, d0, d1, d2, d3, default(ResourceKind))
    {
    }

    /// <summary>
    /// d is returned by GetEnglishName, d0 by GetCultureName and d1 by GetFallbackName. d2 is the
    /// LCID and d3 the short id.
    /// </summary>
    public LanguageId2(string d, string d0, string d1, uint d2, ushort d3, ResourceKind d4)
        : base(KeyKind.Description, d4)
    {
        this.m_ocidLanguage = d;
        this.m_localeCode = d0;
        this.m_cultureId = d1;
        this.m_lcid = d2;
        this.m_sortId = d3;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string m_ocidLanguage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string m_localeCode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string m_cultureId;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint m_lcid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort m_sortId;

    public string GetEnglishName()
    {
        return m_ocidLanguage;
    }

    public string GetCultureName()
    {
        return m_localeCode;
    }

    public string GetFallbackName()
    {
        return m_cultureId;
    }

    public uint GetLcid()
    {
        return m_lcid;
    }

    public ushort GetShortId()
    {
        return m_sortId;
    }

    /// <summary>
    /// The culture name is checked first even though the English name is stored first. Only the
    /// culture name path tries an LCID-based CultureInfo. When every name is null or empty, the
    /// spec uses an empty string.
    /// </summary>
    public static explicit operator CultureChain(LanguageId2 d2)
    {
        if (d2 == null)
        {
            return null;
        }

        CultureSpec spec;
        if (!string.IsNullOrEmpty(d2.GetCultureName()))
        {
            CultureInfo culture = CultureFromLcid(d2.GetLcid());
            spec = culture != null
                ? new CultureSpec(culture, d2.GetCultureName())
                : new CultureSpec(d2.GetCultureName());
        }
        else if (!string.IsNullOrEmpty(d2.GetEnglishName()))
        {
            spec = new CultureSpec(d2.GetEnglishName());
        }
        else if (!string.IsNullOrEmpty(d2.GetFallbackName()))
        {
            spec = new CultureSpec(d2.GetFallbackName());
        }
        else
        {
            spec = new CultureSpec(string.Empty);
        }

        return new CultureChain(new CultureSpec[] { spec }, d2.GetResourceKind());
    }

    /// <summary>
    /// Any KeyBase that is not a LanguageId2 compares unequal.
    /// </summary>
    public override bool Equals(KeyBase ob)
    {
        LanguageId2 obj = ob as LanguageId2;

        return obj != null && Equals(obj);
    }

    public bool Equals(LanguageId2 obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Name comparisons use ordinal string equality, and null equals only null.
        return base.Equals(obj)
               && string.Equals(GetCultureName(), obj.GetCultureName())
               && string.Equals(GetEnglishName(), obj.GetEnglishName())
               && string.Equals(GetFallbackName(), obj.GetFallbackName())
               && GetLcid() == obj.GetLcid()
               && GetShortId() == obj.GetShortId();
    }

    public override bool Equals(object obj)
    {
        var other = obj as LanguageId2;
        return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
        return HashHelper2.Combine(this.GetKind(), GetEnglishName(), GetCultureName(), GetFallbackName(), GetLcid(), GetShortId());
    }

    static internal CultureInfo CultureFromLcid(uint lcid)
    {
        // An LCID of 0 never yields a culture.
        if (lcid == 0)
            return null;

        // The bytes are split from most to least significant. For example, 0x656E5553 gives 'e',
        // 'n', 'U', 'S', which pass the letter checks and produce "en-US".
        byte d3 = (byte)(lcid >> 24);
        byte d2 = (byte)(lcid >> 16);
        byte d1 = (byte)(lcid >> 8);
        byte d0 = (byte) lcid;

        if (d3 >= 'a' &&
            d3 <= 'z' &&
            d2 >= 'a' &&
            d2 <= 'z' &&
            d1 >= 'A' &&
            d1 <= 'Z' &&
            d0 >= 'A' &&
            d0 <= 'Z')
        {
            return new CultureInfo(new string(new []{(char)d3, (char)d2, '-' , (char)d1, (char)d0}));
        }
        return null;
    }
}
