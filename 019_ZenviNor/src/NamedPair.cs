/*
 * Holds two strings and compares pairs by value. The constructor stores the strings through the
 * setters, and GetDescriptor renders one line per string through a shared format resource. Equals
 * and GetHashCode both read both strings, so equal pairs hash alike.
 */
using System;
using System.Text;
using ZenviNor;

internal sealed class NamedPair : BooleanValueBase, IEquatable<NamedPair>
{
    public NamedPair(string oldValue, string newValue)
    {
        SetFirst(oldValue);
        SetSecond(newValue);
    }

    private string first;
    public string GetFirst()
    {
        return first;
    }
    public void SetFirst(string value)
    {
        first = value;
    }

    private string second;
    public string GetSecond()
    {
        return second;
    }
    public void SetSecond(string value)
    {
        second = value;
    }

    public override string GetDescriptor()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Each line passes a label, the value and a trailing newline character as format
        // arguments.
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923409712), GetFirst(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923409738), GetSecond(), '\n');
        return stringBuilder.ToString();
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a NamedPair becomes null here and so compares unequal.
        return Equals(obj as NamedPair);
    }

    public bool Equals(NamedPair other)
    {
        if (other == null)
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        // Ordinal comparison; two null values count as equal.
        return string.Equals(GetFirst(), other.GetFirst()) && string.Equals(GetSecond(), other.GetSecond());
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // A null string hashes as 0, and overflow wraps. Changing a value through a setter
            // changes the hash, so a pair used as a key must not be changed.
            return ((GetFirst() != null ? GetFirst().GetHashCode() : 0) * 397) ^ (GetSecond() != null ? GetSecond().GetHashCode() : 0);
        }
    }
}
