/*
 * Represents the CSS box-sizing property as an immutable value that holds one of five keyword
 * codes. It compares and hashes by that code, writes itself as a property/keyword tag through
 * MarkupWriter, and parses two of the keywords back from text. The constructor is private, so the
 * shared ContentBox through Inherit instances are the only values built. Keyword maps each code to
 * its text, and both Serialize overloads depend on it, so any code outside 0 to 4 throws when
 * serialized.
 */
using System;
using System.IO;

/// <summary>
/// http://www.w3.org/TR/css3-ui/#box-sizing
/// </summary>
internal readonly struct BoxSizing : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BoxSizing>
{
    public const string Name = "box-sizing";

    private readonly byte value;

    private BoxSizing(byte value) => this.value = value;

    public static readonly BoxSizing ContentBox = new(0);
    public static readonly BoxSizing BorderBox = new(1);
    public static readonly BoxSizing PaddingBox = new(2);
    public static readonly BoxSizing Initial = new(3);
    public static readonly BoxSizing Inherit = new(4);

    public string PropertyName => StringTable.Lookup(678575869);

    public bool HasContent => false;

    public ValueKind2 Kind => ValueKind2.Normal;

    public bool IsContentBox => value == 0;

    /// <summary>
    /// True for the codes of PaddingBox, Initial and Inherit (2 to 4), and false for ContentBox and
    /// BorderBox.
    /// </summary>
    public bool IsExtended => value >= 2 && value <= 4;

    public string Keyword => value switch
    {
        0 => StringTable.Lookup(678526698),
        1 => StringTable.Lookup(678526645),
        2 => StringTable.Lookup(678468093),
        3 => StringTable.Lookup(678468047),
        4 => StringTable.Lookup(678467897),
        _ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value))
    };

    public string Serialize(LayoutState context)
    {
        // The tag name comes from the same lookup as PropertyName, and the tag value is the
        // current keyword.
        return MarkupWriter.RenderTag(StringTable.Lookup(678575869), Keyword, context);
    }

    public void Serialize(LayoutState context, TextWriter builder)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575869), Keyword, context, builder);
    }

    public bool Equals(BoxSizing other) => value == other.value;

    /// <summary>
    /// Boxes the argument and defers to the object overload, so only a BoxSizing with the same code
    /// compares equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);

    public override bool Equals(object other) => other != null && other is BoxSizing boxSizing && Equals(boxSizing);

    public override int GetHashCode() => value.GetHashCode();

    public static bool operator ==(BoxSizing obj1, BoxSizing obj2) => obj1.Equals(obj2);

    public static bool operator !=(BoxSizing obj1, BoxSizing obj2) => !(obj1 == obj2);

    /// <summary>
    /// Matches with case-insensitive ordinal comparison and recognises only the ContentBox and
    /// BorderBox keywords. Any other text, including the three extended keywords and null, yields
    /// null.
    /// </summary>
    public static BoxSizing? TryFromKeyword(string keyword)
    {
        if (string.Equals(StringTable.Lookup(678526698), keyword, StringComparison.OrdinalIgnoreCase))
            return ContentBox;

        if (string.Equals(StringTable.Lookup(678526645), keyword, StringComparison.OrdinalIgnoreCase))
            return BorderBox;

        return null;
    }
}
