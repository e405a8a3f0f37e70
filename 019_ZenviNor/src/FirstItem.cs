/*
 * Identifier compared by the value of its string key. The constructor is private, so instances
 * come only from the ten static factories, and each factory builds its key from a resource string
 * lookup. Equality and hashing both depend only on the key. Two instances with equal keys
 * therefore compare equal and hash alike, so they act as one entry in a dictionary or set.
 */
using System;

/// <summary>
/// Identifier compared by its string key
/// </summary>
internal sealed class FirstItem : IEquatable<FirstItem>
{
    private readonly string key;

    private FirstItem(string key)
    {
        // An empty key is rejected along with null, so every instance holds a non-empty key.
        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923408506));
        }
        this.key = key;
    }

    public bool Equals(FirstItem other)
    {
        // Casting to object makes this a plain reference null check.
        if ((object)other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // string.Equals compares ordinally and is case-sensitive.
        return string.Equals(this.key, other.key);
    }

    public override int GetHashCode()
    {
        if (this.key == null)
        {
            return 0;
        }
        return this.key.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // A non-FirstItem argument becomes null through 'as', which yields false.
        return Equals(obj as FirstItem);
    }

    public static FirstItem CreateKey01()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408501));
    }

    public static FirstItem CreateKey02()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408486));
    }

    public static FirstItem CreateKey03()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408535));
    }

    public static FirstItem CreateKey04()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408574));
    }

    public static FirstItem CreateKey05()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408552));
    }

    public static FirstItem CreateKey06()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408585));
    }

    public static FirstItem CreateKey07()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408634));
    }

    public static FirstItem CreateKey08()
    {
        return new FirstItem(ResourceStrings2.GetString(-923408609));
    }

    public static FirstItem CreateKey09()
    {
        return new FirstItem(ResourceStrings2.GetString(-923404043));
    }

    public static FirstItem CreateKey10()
    {
        return new FirstItem(ResourceStrings2.GetString(-923404092));
    }
}
