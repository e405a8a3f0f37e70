/*
 * Key made of a prefix character, a suffix character and a text. Ordering compares only the
 * prefixes and equality compares only the texts, so two keys can be equal yet sort differently.
 */
using System;

internal struct TagKey : IComparable<TagKey>, IEquatable<TagKey>
{
    private string text;
    private int textHash;
    private readonly char prefix;
    private readonly char suffix;

    public TagKey(char prefix, char suffix, string text)
    {
        // A struct constructor must assign every field before it can call an instance method such
        // as SetText.
        this = default(TagKey);
        this.prefix = prefix;
        this.suffix = suffix;
        this.SetText(text);
    }

    /// <summary>
    /// The char cast truncates integer arguments to their low 16 bits.
    /// </summary>
    public TagKey(int prefix, int suffix, string text)
        : this((char)prefix, (char)suffix, text)
    {
    }

    public char GetPrefix()
    {
        return this.prefix;
    }

    public char GetSuffix()
    {
        return this.suffix;
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
        // A null value throws NullReferenceException here.
        this.textHash = value.GetHashCode();
    }

    public int CompareTo(TagKey other)
    {
        return this.GetPrefix().CompareTo(other.GetPrefix());
    }

    public bool Equals(TagKey other)
    {
        return this.GetText() == other.GetText();
    }

    public int HashOf(TagKey key)
    {
        return key.GetHashCode();
    }

    public override string ToString()
    {
        return StringTable.GetString(1522679922) + CharToString(this.GetPrefix())
            + StringTable.GetString(1522679911) + this.GetText()
            + StringTable.GetString(1522679892) + CharToString(this.GetSuffix());
    }

    /// <summary>
    /// A '\0' character prints as nothing, so ToString leaves out an absent prefix or suffix.
    /// </summary>
    private static string CharToString(char value)
    {
        if (value != '\0')
        {
            return value.ToString();
        }

        return string.Empty;
    }
}
