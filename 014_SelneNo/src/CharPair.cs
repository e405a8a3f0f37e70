/*
 * A value type holding two characters and a text, ordered by its first character alone. Two pairs
 * are equal when the first and second characters match and, if this instance's text is not null,
 * the texts match as well.
 */
using System;

internal struct CharPair : IComparable<CharPair>, IEquatable<CharPair>
{
    string text;
    int textHash;
    readonly char first;
    readonly char second;
    public CharPair(char first, char second, string text)
    {
        this.first = first;
        this.second = second;
        SetText(text);
    }

    public readonly char GetFirst()
    {
        return first;
    }

    public readonly char GetSecond()
    {
        return second;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string text)
    {
        this.text = text;
        // The hash is taken whenever the text is set, so a null text throws here, and the
        // constructor throws too because it calls this method.
        textHash = text.GetHashCode();
    }

    public int CompareTo(CharPair other)
    {
        return GetFirst().CompareTo(other.GetFirst());
    }

    public bool Equals(CharPair other)
    {

        if (this.GetFirst() != other.GetFirst() || (this.GetText() != null && this.GetText() != other.GetText()))
            return false;

        return this.GetSecond() == other.GetSecond();
    }

    public int HashOf(CharPair other)
    {
        return other.GetHashCode();
    }

    public override string ToString()
    {
        return $"{StringDecoder.DecodeString(312941504)}{CharToString(GetFirst())}{StringDecoder.DecodeString(312941527)}{GetText()}{StringDecoder.DecodeString(312941542)}{CharToString(GetSecond())}";
    }

    /// <summary>
    /// A '\0' character renders as an empty string, so ToString leaves out an unset character.
    /// </summary>
    private static string CharToString(char value)
    {
        return value == '\0' ? string.Empty : value.ToString();
    }
}
