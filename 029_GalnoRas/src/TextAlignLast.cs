using System;

/// @x Represents a distinct value of the \c text-align-last property.
/// @see [CSS Level 3 Text - text-align-last](http://www.w3.org/TR/2015/WD-css-text-3-20150903/#text-align-last-property)
internal struct TextAlignLast : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<TextAlignLast>
{
	/// @x The name of this property.
	public const string Name = "text-align-last";

	/// <summary>
	/// value 0 to 9 matches the static instances below, and default(TextAlignLast) has value 0, so
	/// it equals Auto.
	/// </summary>
	private readonly byte value;
	private TextAlignLast(byte value)
		=> this.value = value;

    public static readonly TextAlignLast Auto = new TextAlignLast(0);
    public static readonly TextAlignLast Start = new TextAlignLast(1);
    public static readonly TextAlignLast End = new TextAlignLast(2);
    public static readonly TextAlignLast Left = new TextAlignLast(3);
    public static readonly TextAlignLast Right = new TextAlignLast(4);
    public static readonly TextAlignLast Center = new TextAlignLast(5);
    public static readonly TextAlignLast Justify = new TextAlignLast(6);
    /// <summary>
    /// 7 to 9 are the keyword values. They share string-table entries with BorderColor's modes 1 to
    /// 3.
    /// </summary>
    public static readonly TextAlignLast Inherit = new TextAlignLast(7);
    public static readonly TextAlignLast Initial = new TextAlignLast(8);
    public static readonly TextAlignLast Unset = new TextAlignLast(9);

	public string PropertyName
        => StringTable.Lookup(678574364);

	public bool HasContent => true;

	public ValueKind2 ValueKind
		=> ValueKind2.Keyword;

    /// <summary>
    /// The cases must stay in step with the instance numbers and with TryFromKeyword.
    /// </summary>
    public string CssText
    {
        get
        {
            switch (value)
            {
                case 0: return StringTable.Lookup(678474246);
                case 1: return StringTable.Lookup(678560329);
                case 2: return StringTable.Lookup(678560325);
                case 3: return StringTable.Lookup(678464290);
                case 4: return StringTable.Lookup(678464462);
                case 5: return StringTable.Lookup(678487947);
                case 6: return StringTable.Lookup(678581028);
                case 7: return StringTable.Lookup(678468093);
                case 8: return StringTable.Lookup(678468047);
                case 9: return StringTable.Lookup(678467897);

                // This cannot be reached for the ten static instances.
                default: throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
            }
        }
    }

    public bool IsAuto => value == 0;
    /// <summary>
    /// IsKeyword covers exactly Inherit, Initial and Unset.
    /// </summary>
    public bool IsKeyword => value >= 7 && value <= 9;

    /// @x Serialises the value of this instance into a style sheet source string.
    /// @returns A string containing the serialised value of this instance.
    public string Serialize(LayoutState format)
        => MarkupWriter.RenderTag(StringTable.Lookup(678574364), CssText, format);
    /// @x Serialises the value of this instance into a style sheet source string.
    public void Serialize(LayoutState format, System.IO.TextWriter writer)
        => MarkupWriter.WriteTag(StringTable.Lookup(678574364), CssText, format, writer);

    /// @x Determines whether the specified \c TextAlignLast is equal to the current instance.
    /// @param other The other value.
    /// @returns \c true when both values are the same; otherwise \c false.
    public bool Equals(TextAlignLast other) => value == other.value;
    /// <summary>
    /// A node that is not a TextAlignLast compares false.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);
    /// @x Determines whether the specified System.Object is equal to the current instance.
    /// @param obj The other value.
    /// @returns \c true when both values are the same; otherwise \c false.
    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj)) return false;
        return (obj is TextAlignLast) && Equals((TextAlignLast)obj);
    }

    /// @x Returns the hash code for this instance.
    /// @returns A 32-bit signed integer that is the hash code for this instance.
    public override int GetHashCode() => value.GetHashCode();

    public static bool operator ==(TextAlignLast x, TextAlignLast y) => x.Equals(y);
    public static bool operator !=(TextAlignLast x, TextAlignLast y) => !x.Equals(y);

    /// <summary>Tries to convert the source keyword to a <see cref="TextAlignLast"/> value.</summary>
    /// <param name="source">A string containing the keyword.</param>
    /// <returns>Returns the value if parsing is successful; otherwise null.</returns>
    public static Nullable<TextAlignLast> TryFromKeyword(string source)
    {
        // Matching ignores case and covers only values 0 to 6. A keyword value, an unknown word or
        // null all give null.
        if (StringTable.Lookup(678474246).Equals(source, StringComparison.OrdinalIgnoreCase)) return Auto;
        if (StringTable.Lookup(678560329).Equals(source, StringComparison.OrdinalIgnoreCase)) return Start;
        if (StringTable.Lookup(678560325).Equals(source, StringComparison.OrdinalIgnoreCase)) return End;
        if (StringTable.Lookup(678464290).Equals(source, StringComparison.OrdinalIgnoreCase)) return Left;
        if (StringTable.Lookup(678464462).Equals(source, StringComparison.OrdinalIgnoreCase)) return Right;
        if (StringTable.Lookup(678487947).Equals(source, StringComparison.OrdinalIgnoreCase)) return Center;
        if (StringTable.Lookup(678581028).Equals(source, StringComparison.OrdinalIgnoreCase)) return Justify;
        return null;
    }
}
