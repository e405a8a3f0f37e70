/*
 * Represents the writing-mode keyword as a byte from 0 to 7, with one shared instance per value.
 * Keyword maps the byte to its text, and Serialize writes that text through MarkupWriter under a
 * fixed property name. TryFromKeyword parses text back, but only for Mode0 to Mode4. Equality and
 * hashing use the byte alone.
 */
#nullable disable
using System;
using System.IO;

internal struct WritingMode : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<WritingMode>
{
    public const string Name = "writing-mode";
    private readonly byte mode;

    private WritingMode(byte mode)
    {
        this.mode = mode;
    }

    public static readonly WritingMode Mode0 = new WritingMode(0);
    public static readonly WritingMode Mode1 = new WritingMode(1);
    public static readonly WritingMode Mode2 = new WritingMode(2);
    public static readonly WritingMode Mode3 = new WritingMode(3);
    public static readonly WritingMode Mode4 = new WritingMode(4);
    public static readonly WritingMode Mode5 = new WritingMode(5);
    public static readonly WritingMode Mode6 = new WritingMode(6);
    public static readonly WritingMode Mode7 = new WritingMode(7);

    public string PropertyName
    {
        get { return StringTable.Lookup(678575948); }
    }

    public bool HasContent
    {
        get { return true; }
    }

    public ValueKind2 Kind
    {
        get { return ValueKind2.Keyword; }
    }

    /// <summary>
    /// True for Mode0, which is also what default(WritingMode) holds.
    /// </summary>
    public bool DefaultValue
    {
        get { return mode == 0; }
    }

    public bool IsExtended
    {
        // True only for modes 5, 6 and 7.
        get { return mode >= 5 && !(mode > 7); }
    }

    public string Keyword
    {
        get
        {
            // Each of the eight modes has its own string. A byte outside 0 to 7 throws
            // InvalidOperationException with the byte in the message.
            switch (mode)
            {
                case 0:
                    return StringTable.Lookup(678580456);
                case 1:
                    return StringTable.Lookup(678580476);
                case 2:
                    return StringTable.Lookup(678580418);
                case 3:
                    return StringTable.Lookup(678580432);
                case 4:
                    return StringTable.Lookup(678580262);
                case 5:
                    return StringTable.Lookup(678468093);
                case 6:
                    return StringTable.Lookup(678468047);
                case 7:
                    return StringTable.Lookup(678467897);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), mode));
            }
        }
    }

    public string Serialize(LayoutState state)
    {
        // Uses the same lookup as PropertyName for the tag name. This overload returns the text,
        // and the next one writes it to the given writer.
        return MarkupWriter.RenderTag(StringTable.Lookup(678575948), Keyword, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575948), Keyword, state, writer);
    }

    public bool Equals(WritingMode other)
    {
        return mode == other.mode;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Casting to object boxes the argument and reuses the object overload, so only a
        // WritingMode with the same byte matches.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }
        return obj is WritingMode && Equals((WritingMode)obj);
    }

    public override int GetHashCode()
    {
        return mode.GetHashCode();
    }

    public static bool operator ==(WritingMode left, WritingMode right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(WritingMode left, WritingMode right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matching is ordinal and case-insensitive. The keywords returned for Mode5 to Mode7 are not
    /// compared, so those modes never come back from here. Unmatched or null input gives null.
    /// </summary>
    public static WritingMode? TryFromKeyword(string keyword)
    {
        if (StringTable.Lookup(678580456).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Mode0;
        }
        if (StringTable.Lookup(678580476).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Mode1;
        }
        if (StringTable.Lookup(678580418).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Mode2;
        }
        if (StringTable.Lookup(678580432).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Mode3;
        }
        if (StringTable.Lookup(678580262).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Mode4;
        }
        return null;
    }
}
