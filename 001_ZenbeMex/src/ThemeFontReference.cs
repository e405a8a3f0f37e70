/// <summary>
/// Holds a font reference that is either an explicit font name or a set of theme flags, and turns
/// it into a concrete font name. FromName fills only the name, while FromFlags and FromThemeFont
/// fill only the flags. IsThemeReference decides the mode from both fields, and GetName and
/// GetFlags throw in the wrong mode. Equality and hashing compare the name case-insensitively
/// together with the flags.
/// </summary>
internal sealed class ThemeFontReference : ZenbeMex.InternableComplexAttr, INode
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string name;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PropertyId flags;

    private ThemeFontReference(string name)
    {
        // A name-based instance is built only when StringHelper.dwlf accepts the name; otherwise
        // the constructor throws.
        if (!StringHelper.dwlf(name))
        {
            throw new System.InvalidOperationException(StringTable.cgza(1247274447));
        }

        this.name = name;
    }

    private ThemeFontReference(PropertyId flags)
    {
        this.flags = flags;
    }

    internal static ThemeFontReference FromName(string name)
    {
        // Names longer than 31 characters are cut to their first 31 before validation.
        return new ThemeFontReference(name.Length > 31 ? name.Substring(0, 31) : name);
    }

    internal static ThemeFontReference FromFlags(PropertyId flags)
    {
        return new ThemeFontReference(flags);
    }

    internal static ThemeFontReference FromThemeFont(ZenbeMex.Themes.ThemeFont themeFont, PropertyId flags)
    {
        // The theme font's bit (65536 for Major, 131072 for Minor) is OR-ed with the caller's
        // flags. For example, Minor with flags 2 gives 131074.
        return new ThemeFontReference(ToFlags(themeFont) | flags);
    }

    internal string Resolve(ZenbeMex.Themes.Theme theme)
    {
        return Resolve(this, theme);
    }

    internal static string Resolve(object reference, ZenbeMex.Themes.Theme theme)
    {
        return Resolve(reference, theme, PropertyBag4.DefaultFontName());
    }

    internal static string Resolve(object reference, ZenbeMex.Themes.Theme theme, string fallbackName)
    {
        return Resolve(reference, theme, fallbackName, PropertyBag4.DefaultFontName());
    }

    internal static string Resolve(object reference, ZenbeMex.Themes.Theme theme, string fallbackName, string noThemeName)
    {
        // The checks run in this order. Null gives null, and an explicit name is returned as it
        // is. A theme reference without a theme gives noThemeName, and a theme result rejected by
        // StringHelper.dwlf gives fallbackName.
        if (reference == null)
        {
            return null;
        }

        ThemeFontReference fontReference = (ThemeFontReference)reference;
        if (!fontReference.IsThemeReference())
        {
            return fontReference.GetName();
        }

        if (theme == null)
        {
            return noThemeName;
        }

        string text = ((ColorContext)theme).ciaw(fontReference.GetFlags());
        if (!StringHelper.dwlf(text))
        {
            return fallbackName;
        }

        return text;
    }

    public override bool Equals(object obj)
    {
        return obj is ThemeFontReference && AreEqual(this, (ThemeFontReference)obj);
    }

    public static bool AreEqual(ThemeFontReference left, ThemeFontReference right)
    {
        if (left == (object)right)
        {
            return true;
        }

        if (left == null)
        {
            return false;
        }

        if (right == null)
        {
            return false;
        }

        // Names match ignoring case and flags must match exactly. GetHashCode lowercases the name,
        // so equal instances hash alike.
        if (string.Equals(left.name, right.name, System.StringComparison.OrdinalIgnoreCase))
        {
            return left.flags == right.flags;
        }

        return false;
    }

    public override int GetHashCode()
    {
        string text = name?.ToLowerInvariant();
        return string.Format(StringTable.cgza(1247028110), text, (int)flags).GetHashCode();
    }

    public override string ToString()
    {
        if (!IsThemeReference())
        {
            return name;
        }

        // Theme references print the text that rko.dsrl builds from the flags.
        return rko.dsrl(flags);
    }

    public INode Parent()
    {
        // Returns a shallow copy; both fields are readonly, so the copy cannot diverge from the
        // original.
        return (ThemeFontReference)MemberwiseClone();
    }

    private static PropertyId ToFlags(ZenbeMex.Themes.ThemeFont themeFont)
    {
        switch (themeFont)
        {
            case ZenbeMex.Themes.ThemeFont.Major:
                return (PropertyId)65536;
            case ZenbeMex.Themes.ThemeFont.Minor:
                return (PropertyId)131072;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247274429));
        }
    }

    private static ZenbeMex.Themes.ThemeFont ToThemeFont(PropertyId flags)
    {
        // Only a theme-font bit combined with a low value from 1 to 4, or plain 0, is accepted. A
        // bare 65536 or any other value throws.
        switch (flags)
        {
            case (PropertyId)65537:
            case (PropertyId)65538:
            case (PropertyId)65539:
            case (PropertyId)65540:
                return ZenbeMex.Themes.ThemeFont.Major;
            case (PropertyId)131073:
            case (PropertyId)131074:
            case (PropertyId)131075:
            case (PropertyId)131076:
                return ZenbeMex.Themes.ThemeFont.Minor;
            case (PropertyId)0:
                return ZenbeMex.Themes.ThemeFont.None;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247274410));
        }
    }

    internal string GetName()
    {
        if (IsThemeReference())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1247274407));
        }

        return name;
    }

    internal PropertyId GetFlags()
    {
        if (!IsThemeReference())
        {
            throw new System.InvalidOperationException(StringTable.cgza(1247274349));
        }

        return flags;
    }

    internal ZenbeMex.Themes.ThemeFont GetThemeFont()
    {
        if (IsThemeReference())
        {
            return ToThemeFont(GetFlags());
        }

        return ZenbeMex.Themes.ThemeFont.None;
    }

    [ZenbeMex.XAttr.xyy]
    internal bool IsThemeReference()
    {
        // Theme mode needs nonzero flags and a name that StringHelper.dwlf rejects.
        if (flags != 0 && !StringHelper.dwlf(name))
        {
            return true;
        }

        return false;
    }

    internal static bool MatchesFont(IFontResolver resolver, ThemeFontReference reference)
    {
        bool result = false;
        if (reference != null)
        {
            // For theme references only the low 16 bits of the flags count, and they match when
            // they equal 3; for example, 131075 matches. Named references are checked through
            // CharEscaper.eqtx with the resolver.
            result = (reference.IsThemeReference() ? ((reference.GetFlags() & (PropertyId)65535) == (PropertyId)3) : CharEscaper.eqtx(resolver, reference.GetName()));
        }

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLeaf()
    {
        return false;
    }
}
