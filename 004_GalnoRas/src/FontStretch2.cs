/// <summary>
/// Wraps a single byte code, 0 to 11, as a small value type with one static instance per keyword.
/// Revision maps a code to its lowercase keyword, and TryFromKeyword maps a keyword back to the
/// matching instance. Both serialization overloads hand Name and that keyword to CssWriter.vqd.
/// Equality, the operators and hashing compare only the byte, so two instances holding the same
/// code are interchangeable.
/// </summary>
internal struct FontStretch2 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<FontStretch2>
{
    public const string Name = "font-stretch";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// The constructor is private, so the static fields below are the only way to get a non-default
    /// instance.
    /// </summary>
    private FontStretch2(byte value)
    {
        this.value = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Normal = new FontStretch2(0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 UltraCondensed = new FontStretch2(1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 ExtraCondensed = new FontStretch2(2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Condensed = new FontStretch2(3);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 SemiCondensed = new FontStretch2(4);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 SemiExpanded = new FontStretch2(5);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Expanded = new FontStretch2(6);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 ExtraExpanded = new FontStretch2(7);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 UltraExpanded = new FontStretch2(8);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Inherit = new FontStretch2(9);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Initial = new FontStretch2(10);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStretch2 Unset = new FontStretch2(11);

    /// <summary>
    /// Returns the constant Name whatever the code, so every instance gives the same result.
    /// </summary>
    public string Version()
    {
        return Name;
    }

    /// <summary>
    /// Returns true unconditionally; the code is not consulted.
    /// </summary>
    public bool IsDeprecated()
    {
        return true;
    }

    public ValueKind Origin()
    {
        return ValueKind.Keyword;
    }

    /// <summary>
    /// True only for code 0, which covers both Normal and a default-initialized struct.
    /// </summary>
    public bool HashKey()
    {
        return value == 0;
    }

    /// <summary>
    /// True only for codes 9 to 11 (Inherit, Initial, Unset). For example, 8 fails the first check
    /// and gives false, while 10 passes it and then satisfies 10 &lt;= 11.
    /// </summary>
    public bool IsStable()
    {
        if (value < 9)
        {
            return false;
        }
        return value <= 11;
    }

    /// <summary>
    /// Keywords here must stay in step with the strings matched in TryFromKeyword, so that a value
    /// survives a round trip through text.
    /// </summary>
    public string Revision()
    {
        switch (value)
        {
            case 0:
                return "normal";
            case 1:
                return "ultra-condensed";
            case 2:
                return "extra-condensed";
            case 3:
                return "condensed";
            case 4:
                return "semi-condensed";
            case 5:
                return "semi-expanded";
            case 6:
                return "expanded";
            case 7:
                return "extra-expanded";
            case 8:
                return "ultra-expanded";
            case 9:
                return "inherit";
            case 10:
                return "initial";
            case 11:
                return "unset";
        }
        // Reached only by a code outside 0 to 11.
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }

    public string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        return CssWriter.vqd(Name, Revision(), options);
    }

    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.vqd(Name, Revision(), options, writer);
    }

    public bool Equals(FontStretch2 other)
    {
        return value == other.value;
    }

    /// <summary>
    /// Goes through the object overload, so only another FontStretch2 with the same code matches.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }
        if (obj is FontStretch2)
        {
            return Equals((FontStretch2)obj);
        }
        return false;
    }

    /// <summary>
    /// Hashes the same byte that Equals compares, which keeps equal instances in the same hash
    /// bucket.
    /// </summary>
    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(FontStretch2 left, FontStretch2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FontStretch2 left, FontStretch2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns null for whitespace-only input and for any unrecognized word. Matching ignores case
    /// and surrounding whitespace, so "  Semi-Condensed " yields SemiCondensed.
    /// </summary>
    public static System.Nullable<FontStretch2> TryFromKeyword(string keyword)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(keyword))
        {
            return null;
        }
        // Trimming happens after the whitespace-only check, so by this point the text has at least
        // one non-space character.
        string text = keyword.ToLowerInvariant().Trim();
        switch (text)
        {
            case "normal":
                return Normal;
            case "ultra-condensed":
                return UltraCondensed;
            case "extra-condensed":
                return ExtraCondensed;
            case "condensed":
                return Condensed;
            case "semi-condensed":
                return SemiCondensed;
            case "semi-expanded":
                return SemiExpanded;
            case "expanded":
                return Expanded;
            case "extra-expanded":
                return ExtraExpanded;
            case "ultra-expanded":
                return UltraExpanded;
            case "inherit":
                return Inherit;
            case "initial":
                return Initial;
            case "unset":
                return Unset;
        }
        return null;
    }
}
