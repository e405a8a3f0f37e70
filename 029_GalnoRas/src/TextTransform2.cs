using System;
using System.Globalization;
using System.IO;

/// <summary>
/// The <code>text-transform</code> property.
/// </summary>
internal struct TextTransform2 : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TextTransform2>
{
    /// <summary>
    /// The name of the property.
    /// </summary>
    public const string Name = "text-transform";

    /// <summary>
    /// Holds 0 to 7: the private constructor is called only by the fields below, and
    /// default(TextTransform2) has index 0, so it equals None.
    /// </summary>
    private readonly byte index;

    private TextTransform2(byte newIndex)
    {
        index = newIndex;
    }

    public static readonly TextTransform2 None = new TextTransform2(0);

    public static readonly TextTransform2 Capitalize = new TextTransform2(1);

    public static readonly TextTransform2 Uppercase = new TextTransform2(2);

    public static readonly TextTransform2 Lowercase = new TextTransform2(3);

    public static readonly TextTransform2 FullWidth = new TextTransform2(4);

    public static readonly TextTransform2 FullSizeKana = new TextTransform2(5);

    public static readonly TextTransform2 MathAuto = new TextTransform2(6);

    public static readonly TextTransform2 Reserved = new TextTransform2(7);

    /// <summary>
    /// Gets the property's unprefixed name.
    /// </summary>
    public string ValueCategory()
    {
        return Name;
    }

    /// <summary>
    /// Gets a value indicating whether this instance has content.
    /// </summary>
    public bool HasContent()
    {
        // Always true; every value has a keyword to write.
        return true;
    }

    /// <summary>
    /// Gets the kind of the value.
    /// </summary>
    public ValueKind2 GetKind()
    {
        return ValueKind2.Discrete;
    }

    /// <summary>
    /// Determines whether this instance is the default value.
    /// </summary>
    public bool IsDefault()
    {
        return index == 0;
    }

    /// <summary>
    /// Determines whether this instance is one of the last three keywords.
    /// </summary>
    public bool HasKeyword()
    {
        // Indexes 5 to 7 are FullSizeKana, MathAuto and Reserved.
        return index >= 5 && index <= 7;
    }

    /// <summary>
    /// Returns the keyword as a string.
    /// </summary>
    public string GetKeyword()
    {
        // Indexes 5 to 7 use the same string keys that ComponentValueParser.ParseLineStyle maps to
        // Inherit, Initial and Unset, and index 0 the key it maps to None.
        switch (index)
        {
            case 0:
                return StringTable.Lookup(678501645);
            case 1:
                return StringTable.Lookup(678580645);
            case 2:
                return StringTable.Lookup(678580660);
            case 3:
                return StringTable.Lookup(678580612);
            case 4:
                return StringTable.Lookup(678580628);
            case 5:
                return StringTable.Lookup(678468093);
            case 6:
                return StringTable.Lookup(678468047);
            case 7:
                return StringTable.Lookup(678467897);
            default:
                // Not reached for values of this struct, since the index is always 0 to 7.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0}", index));
        }
    }

    /// <summary>
    /// Creates a string representation of this instance.
    /// </summary>
    /// <param name="state">The state to use for creation.</param>
    /// <returns>The string representation.</returns>
    public string Serialize(LayoutState state)
    {
        // Both Serialize overloads write the same keyword, so string and writer output match.
        return MarkupWriter.RenderTag(Name, GetKeyword(), state);
    }

    /// <summary>
    /// Writes a string representation of this instance.
    /// </summary>
    /// <param name="state">The state to use for creation.</param>
    /// <param name="writer">The writer to write to.</param>
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(Name, GetKeyword(), state, writer);
    }

    /// <summary>
    /// Determines whether this <see cref="TextTransform2" /> is equal to another.
    /// </summary>
    /// <param name="other">A <see cref="TextTransform2" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public bool Equals(TextTransform2 other)
    {
        return index == other.index;
    }

    /// <summary>
    /// Goes through Equals(object), so any ITextNode other than a boxed TextTransform2 compares as
    /// not equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return this.Equals((object)other);
    }

    /// <summary>
    /// Determines whether this <see cref="TextTransform2" /> is equal to another.
    /// </summary>
    /// <param name="obj">An <see cref="System.Object" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public override bool Equals(object obj)
    {
        // A non-null object of another type fails the type test below.
        if (Validation.IsNull(obj))
        {
            return false;
        }

        return obj is TextTransform2 && this.Equals((TextTransform2)obj);
    }

    /// <summary>
    /// Serves as a hash function for this object.
    /// </summary>
    /// <returns>A hash code for this object.</returns>
    public override int GetHashCode()
    {
        // Equal values share an index, so the index alone is a consistent hash.
        return index.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified instances are equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are equal, otherwise false.</returns>
    public static bool operator ==(TextTransform2 left, TextTransform2 right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether the specified instances are not equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are not equal, otherwise false.</returns>
    public static bool operator !=(TextTransform2 left, TextTransform2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Tries to convert the specified string to a value.
    /// </summary>
    /// <param name="keyword">The string to convert.</param>
    /// <returns>The resulting value or null.</returns>
    public static TextTransform2? TryFromKeyword(string keyword)
    {
        // Matching is ordinal and case-insensitive. Only indexes 0 to 4 can be produced; 5 to 7
        // are never returned, and unmatched text gives null.
        if (StringTable.Lookup(678501645).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }

        if (StringTable.Lookup(678580645).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Capitalize;
        }

        if (StringTable.Lookup(678580660).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Uppercase;
        }

        if (StringTable.Lookup(678580612).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Lowercase;
        }

        if (StringTable.Lookup(678580628).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return FullWidth;
        }

        return null;
    }
}
