/// <summary>
/// Represents a CSS z-index value as a kind byte plus an integer: 0 is auto, 1 a number, 2 inherit,
/// 3 initial and 4 unset. Keyword values come from the static fields and numbers from FromNumber.
/// default(ZIndexValue) has both fields zero and therefore equals Auto. Revision renders the value
/// as CSS text, and both Serialize overloads hand it with the property name to CssWriter. Equality
/// compares both fields.
/// </summary>
internal struct ZIndexValue : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<ZIndexValue>
{
    public const string Name = "z-index";

    private readonly byte kind;
    private readonly int value;

    private ZIndexValue(byte kind, int value)
    {
        this.kind = kind;
        this.value = value;
    }

    public static readonly ZIndexValue Auto = new ZIndexValue(0, 0);
    public static readonly ZIndexValue Inherit = new ZIndexValue(2, 0);
    public static readonly ZIndexValue Initial = new ZIndexValue(3, 0);
    public static readonly ZIndexValue Unset = new ZIndexValue(4, 0);

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.Keyword;
    }

    /// <summary>
    /// True only for auto, which is kind 0.
    /// </summary>
    public bool HashKey()
    {
        return kind == 0;
    }

    /// <summary>
    /// True for the three CSS-wide keywords, kinds 2 to 4. It is false for auto and for numbers.
    /// </summary>
    public bool IsStable()
    {
        return kind >= 2 && kind <= 4;
    }

    /// <summary>
    /// Only numeric values carry a number. For example, Auto.GetNumber() throws.
    /// </summary>
    public int GetNumber()
    {
        if (kind != 1)
            throw new System.InvalidOperationException("Current value is not numeric-defined");

        return value;
    }

    public string Revision()
    {
        switch (kind)
        {
            case 0: return "auto";
            case 1: return value.ToString();
            case 2: return "inherit";
            case 3: return "initial";
            case 4: return "unset";
            // Only a kind outside 0 to 4 reaches this branch, and none of the shown creators make
            // one.
            default: throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
        }
    }

    public string Serialize(FormatOptions sourceCode)
    {
        var currentName = Name;
        var currentSerializedValue = Revision();
        var currentSourceCode = sourceCode;
        return CssWriter.FormatDeclaration(currentName, currentSerializedValue, currentSourceCode);
    }

    public void Serialize(FormatOptions sourceCode, System.IO.TextWriter textWriter)
    {
        var currentName = Name;
        var currentSerializedValue = Revision();
        var currentSourceCode = sourceCode;
        var currentTextWriter = textWriter;
        CssWriter.FormatDeclaration(currentName, currentSerializedValue, currentSourceCode, currentTextWriter);
    }

    public bool Equals(ZIndexValue other)
    {
        return kind == other.kind && value == other.value;
    }

    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes other and defers to Equals(object), so this is true only when other is a
        // ZIndexValue with the same kind and value.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (obj is ZIndexValue)
            return Equals((ZIndexValue)obj);

        return false;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // For example, FromNumber(7) hashes to 1*397 ^ 7 = 394. Keywords have value 0, so
            // Inherit hashes to 2*397 = 794.
            return (kind.GetHashCode() * 397) ^ value;
        }
    }

    public static bool operator ==(ZIndexValue left, ZIndexValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ZIndexValue left, ZIndexValue right)
    {
        return !left.Equals(right);
    }

    public static ZIndexValue FromNumber(int value)
    {
        return new ZIndexValue(1, value);
    }
}
