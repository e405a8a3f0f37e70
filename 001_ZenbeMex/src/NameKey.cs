/*
 * Pairs two strings as a value key. Equality requires the exact NameKey type and compares both
 * strings ordinally, and the hash combines both parts so equal keys hash alike.
 */
using System.Drawing.Drawing2D;

internal sealed class NameKey
{
    private readonly string first;
    private readonly string second;
    internal NameKey(string first, string second)
    {
        this.first = first;
        this.second = second;
    }
    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if (other == (object)this)
        {
            return true;
        }
        if (other.GetType() != typeof(NameKey))
        {
            return false;
        }
        return EqualsKey((NameKey)other);
    }
    /// <summary>
    /// Both strings are dereferenced here, so a key with a null part can still be compared but
    /// cannot be hashed.
    /// </summary>
    public override int GetHashCode()
    {
        return first.GetHashCode() * 397 ^ second.GetHashCode();
    }
    internal bool EqualsKey(NameKey other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)other == (object)this)
        {
            return true;
        }
        return other.first == first && other.second == second;
    }
    internal string GetFirst()
    {
        return first;
    }
    internal string GetSecond()
    {
        return second;
    }
}
