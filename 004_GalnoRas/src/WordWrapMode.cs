/*
 * Models the word-wrap value as a small struct over a byte code, with five predefined values:
 * normal, break-word, and the global keywords inherit, initial and unset. Equality and hashing
 * compare only that byte, so copies of the same predefined value are equal and
 * default(WordWrapMode) equals Normal. Revision turns the code into its keyword. ToText and
 * WriteTo pass the keyword, along with the property name, to CssWriter. TryFromKeyword parses text
 * back, but only for the two property-specific keywords.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// https://developer.mozilla.org/en-US/docs/Web/CSS/word-wrap
/// </summary>
/// <remarks>
/// Standard: https://drafts.csswg.org/css-text-3/#word-wrap-property
/// </remarks>
internal struct WordWrapMode : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<WordWrapMode>
{
    public const string Name = "word-wrap";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _value;

    private WordWrapMode(byte value)
    {
        _value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WordWrapMode Normal = new WordWrapMode(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WordWrapMode BreakWord = new WordWrapMode(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WordWrapMode Inherit = new WordWrapMode(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WordWrapMode Initial = new WordWrapMode(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WordWrapMode Unset = new WordWrapMode(4);

    public string Version
    {
        get { return WordWrapMode.Name; }
    }

    public bool IsDeprecated
    {
        get { return true; }
    }

    public ValueKind Origin
    {
        get { return ValueKind.NotSet; }
    }

    public bool HashKey
    {
        // True only for Normal; BreakWord and the three global keywords give false.
        get { return _value == 0; }
    }

    public bool IsStable
    {
        // True for Inherit, Initial and Unset (codes 2 to 4); Normal and BreakWord give false.
        get { return _value >= 2 && _value <= 4; }
    }

    public string Revision
    {
        get
        {
            switch (_value)
            {
                case 0:
                    return "normal";
                case 1:
                    return "break-word";
                case 2:
                    return "inherit";
                case 3:
                    return "initial";
                case 4:
                    return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _value));
            }
        }
    }

    public string ToText(FormatOptions context)
    {
        return CssWriter.GetText(Name, Revision, context);
    }

    public void WriteTo(FormatOptions context, TextWriter writer)
    {
        CssWriter.GetText(Name, Revision, context, writer);
    }

    public bool Equals(WordWrapMode other)
    {
        return _value == other._value;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Going through Equals(object) means that null, or any IVersionedItem that is not a
        // WordWrapMode, compares unequal.
        return Equals((object)other);
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (obj is WordWrapMode)
            return Equals((WordWrapMode)obj);
        return false;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static bool operator ==(WordWrapMode left, WordWrapMode right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(WordWrapMode left, WordWrapMode right)
    {
        return !left.Equals(right);
    }

    public static WordWrapMode? TryFromKeyword(string value)
    {
        // Only the two word-wrap keywords are recognized, ignoring case: "BREAK-WORD" gives
        // BreakWord, while "inherit", other text or null give null.
        if ("normal".Equals(value, StringComparison.OrdinalIgnoreCase))
            return WordWrapMode.Normal;
        if ("break-word".Equals(value, StringComparison.OrdinalIgnoreCase))
            return WordWrapMode.BreakWord;
        return null;
    }
}
