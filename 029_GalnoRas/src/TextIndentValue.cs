using System;
using System.IO;

/// <summary>
/// Represents the "text-indent" style value.
/// </summary>
internal struct TextIndentValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TextIndentValue>
{
    /// <summary>
    /// Zero marks a value holding a length. The keyword types use 1 to 3 in an unbroken range,
    /// which IsAbsolute relies on.
    /// </summary>
    private const byte ReferenceType = 0;

    private const byte AutoType = 1;

    private const byte InheritType = 2;

    private const byte InitialType = 3;

    /// <summary>
    /// Represents the name of the 'text-indent' style element.
    /// </summary>
    public const string Name = "text-indent";

    private readonly byte _type;

    private readonly CssLength2 _Size;

    /// <summary>
    /// Initializes a new instance holding one of the keyword types.
    /// </summary>
    /// <param name="type">the type</param>
    private TextIndentValue(byte type)
    {
        _type = type;
        // Keyword instances carry a zero length, so Equals and GetHashCode, which include _Size,
        // treat two instances of the same keyword as equal.
        _Size = CssLength2.Zero;
    }

    /// <summary>
    /// Initializes a new instance holding a length.
    /// </summary>
    /// <param name="size">the size</param>
    private TextIndentValue(CssLength2 size)
    {
        _type = ReferenceType;
        _Size = size;
    }

    /// <summary>
    /// Built through the keyword constructor, so this holds the length type with a zero length.
    /// </summary>
    public static readonly TextIndentValue SourceValue = new TextIndentValue(ReferenceType);

    public static readonly TextIndentValue AutoValue = new TextIndentValue(AutoType);

    public static readonly TextIndentValue InheritValue = new TextIndentValue(InheritType);

    public static readonly TextIndentValue InitialValue = new TextIndentValue(InitialType);

    public string GetPropertyName()
    {
        return StringTable.Lookup(678575452);
    }

    public bool HasContent()
    {
        return true;
    }

    public ValueKind2 GetKind()
    {
        return ValueKind2.TextIndent;
    }

    public bool IsComputed()
    {
        // Only a held length can be computed; keyword values always report false.
        if (_type == ReferenceType)
            return _Size.IsComputed();
        return false;
    }

    public bool IsAbsolute()
    {
        // True for exactly the three keyword types. Adding a type outside 1..3 must update this
        // range.
        return _type >= AutoType && _type <= InitialType;
    }

    /// <summary>
    /// Determines whether this instance holds a length.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance holds a length; otherwise, <c>false</c>.
    /// </returns>
    public bool HasReference()
    {
        return _type == ReferenceType;
    }

    /// <summary>
    /// Gets the length of this instance.
    /// </summary>
    /// <exception cref="InvalidOperationException">This instance does not contain a length</exception>
    public CssLength2 GetReference()
    {
        if (HasReference())
            return _Size;
        throw new System.InvalidOperationException(StringTable.Lookup(678578207));
    }

    /// <summary>
    /// Returns the text of this value.
    /// </summary>
    public string GetText()
    {
        switch (_type)
        {
            case ReferenceType:
                return _Size.ToString();
            case AutoType:
                return StringTable.Lookup(678468093);
            case InheritType:
                return StringTable.Lookup(678468047);
            case InitialType:
                return StringTable.Lookup(678467897);
            default:
                // Reached only for a type outside the four constants.
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), _type));
        }
    }

    /// <summary>
    /// Writes the declaration of this value.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <returns></returns>
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575452), GetText(), state);
    }

    /// <summary>
    /// Writes the declaration of this value to the given <see cref="TextWriter"/>.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <param name="output">The <see cref="TextWriter"/> to write to.</param>
    public void Serialize(LayoutState state, TextWriter output)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575452), GetText(), state, output);
    }

    #region Operators

    public bool Equals(TextIndentValue other)
    {
        // Both fields are compared, so a length value never equals a keyword value, even with a
        // zero length.
        return _type == other._type && _Size == other._Size;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // The argument is an ITextNode, so this resolves to Equals(object): any node that is not a
        // TextIndentValue gives false.
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        
        return (obj is TextIndentValue && Equals((TextIndentValue) obj));
    }

    public override int GetHashCode()
    {
        // The type is multiplied by 397 to spread its bits before mixing in the length hash.
        return _type.GetHashCode()*397 ^ _Size.GetHashCode();
    }

    public static bool operator ==(TextIndentValue left, TextIndentValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(TextIndentValue left, TextIndentValue right)
    {
        return !left.Equals(right);
    }

    #endregion

    /// <summary>
    /// Creates a value holding the given length, which must not be an auto length without a value.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <returns></returns>
    public static TextIndentValue FromReference(CssLength2 size)
    {
        // Only an auto length without a value is rejected; an auto length that has a value is
        // accepted.
        if (size.GetUnit() == CssLengthUnit.Auto && !size.HasValue())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678580759), size, StringTable.Lookup(678580844));
        return new TextIndentValue(size);
    }
}
