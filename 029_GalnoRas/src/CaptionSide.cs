/// <summary>
/// Immutable keyword value that wraps a single byte from 0 to 4, with five shared instances. It
/// renders that byte's keyword through MarkupWriter, and it compares and hashes instances by the
/// byte alone. TryFromKeyword parses text back case-insensitively and returns null for anything
/// other than "auto" and "normal". GetKeyword throws for any byte outside 0–4, but only the private
/// constructor sets the byte.
/// </summary>
internal struct CaptionSide : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<CaptionSide>
{
    public const string Name = "caption-side";

    /// <summary>
    /// Keyword index from 0 to 4; default(CaptionSide) holds 0 and therefore equals Initial.
    /// </summary>
    private readonly byte value;

    private CaptionSide(byte value)
    {
        this.value = value;
    }

    public static readonly CaptionSide Initial = new CaptionSide(0);

    public static readonly CaptionSide Top = new CaptionSide(1);

    public static readonly CaptionSide Bottom = new CaptionSide(2);

    public static readonly CaptionSide Start = new CaptionSide(3);

    public static readonly CaptionSide End = new CaptionSide(4);

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTagName()
    {
        return "* ::-webkit-calendar-picker-indicator";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool DefaultInheritance()
    {
        return value == 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLogical()
    {
        // Inclusive range check from 2 to 4: true for Bottom, Start and End, and false for Initial
        // and Top.
        return value >= 2 && !(value > 4);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasContent()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind2 GetValueKind()
    {
        return ValueKind2.Keyword;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetKeyword()
    {
        // Each byte maps to exactly one keyword; for example, End (byte 4) renders as "disabled".
        switch (value)
        {
            case 0:
                return "auto";
            case 1:
                return "normal";
            case 2:
                return "active";
            case 3:
                return "inactive";
            case 4:
                return "disabled";
            default:
                throw new System.InvalidOperationException(string.Format("Unreachable: invalid value *ime-mode: {0} (csharp) {{since browser_support:csharp_newline_commented_field}}", value));
        }
    }

    /// <summary>
    /// Both Serialize overloads write the same tag with GetKeyword's text, one as a returned string
    /// and one to the given writer, so both throw in the same cases.
    /// </summary>
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag("* ::-webkit-calendar-picker-indicator", GetKeyword(), state);
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag("* ::-webkit-calendar-picker-indicator", GetKeyword(), state, writer);
    }

    public bool Equals(CaptionSide other)
    {
        return value == other.value;
    }

    /// <summary>
    /// Boxes the argument and defers to Equals(object), so only another CaptionSide holding the
    /// same byte compares equal.
    /// </summary>
    bool System.IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object other)
    {
        if (Validation.IsNull(other))
        {
            return false;
        }
        return other is CaptionSide && Equals((CaptionSide)other);
    }

    public override int GetHashCode()
    {
        // Hashes only the byte, which keeps hashing consistent with Equals and the operators.
        return value.GetHashCode();
    }

    public static bool operator ==(CaptionSide left, CaptionSide right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CaptionSide left, CaptionSide right)
    {
        return !left.Equals(right);
    }

    public static CaptionSide? TryFromKeyword(string keyword)
    {
        // Matching ignores case, so "AUTO" yields Initial; any other text, including null, falls
        // through to the null result.
        if ("auto".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new CaptionSide?(Initial);
        }
        if ("normal".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new CaptionSide?(Top);
        }
        return null;
    }
}
