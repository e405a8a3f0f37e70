/*
 * Immutable key made of a format kind plus width, delimiter, prefix and suffix, compared by value.
 * Equality, the operators and the hash all use the same five fields, so keys built from the same
 * arguments match as dictionary keys. Default has kind None and every other field at its default.
 */
using System;

internal sealed class FormatKey : IEquatable<FormatKey>
{
    private readonly FormatKind kind;
    private readonly char delimiter;
    private readonly int width;
    private readonly string prefix;
    private readonly string suffix;

    public FormatKey(FormatKind kind, int width = 0, char delimiter = '\0', string prefix = null, string suffix = null)
    {
        this.kind = kind;
        this.width = width;
        this.prefix = prefix;
        this.suffix = suffix;
        this.delimiter = delimiter;
    }

    public static readonly FormatKey Default = new FormatKey(FormatKind.None);

    public FormatKind Kind()
    {
        return kind;
    }

    public int Width()
    {
        return width;
    }

    public string Prefix()
    {
        return prefix;
    }

    public string Suffix()
    {
        return suffix;
    }

    public char Delimiter()
    {
        return delimiter;
    }

    public static bool operator ==(FormatKey left, FormatKey right)
    {
        // Same reference, including both null, is equal without calling Equals.
        if ((object)left == (object)right)
        {
            return true;
        }
        // A null left side against a non-null right side is unequal.
        if ((object)left == null)
        {
            return false;
        }
        return left.Equals(right);
    }

    public static bool operator !=(FormatKey left, FormatKey right)
    {
        return !(left == right);
    }

    public bool Equals(FormatKey other)
    {
        if ((object)other == null)
        {
            return false;
        }
        // String == compares contents, so a null prefix or suffix equals only another null.
        return Kind() == other.Kind() && Width() == other.Width() && Prefix() == other.Prefix() && Suffix() == other.Suffix() && Delimiter() == other.Delimiter();
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as FormatKey);
    }

    public override int GetHashCode()
    {
        // Field hashes are XORed, with null strings contributing 0, which keeps equal keys on
        // equal hashes.
        return Kind().GetHashCode() ^ Width().GetHashCode() ^ (Prefix() != null ? Prefix().GetHashCode() : 0) ^ (Suffix() != null ? Suffix().GetHashCode() : 0) ^ Delimiter().GetHashCode();
    }
}
