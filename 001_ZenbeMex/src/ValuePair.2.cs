/*
 * Turns a "prefix:value" string into a trimmed, lower-cased prefix and a trimmed value, or gives
 * null when either part is missing.
 */
using System;
using System.Linq;

/// <summary>
/// A prefix and value pair parsed from a "prefix:value" string.
/// </summary>
internal sealed class ValuePair
{
    /// <summary>
    /// Private, so Parse is the only way to build an instance.
    /// </summary>
    private ValuePair(string prefix, string value)
    {
        this.mHead = prefix;
        this.mTail = value;
    }

    internal static ValuePair Parse(string p)
    {
        // Only the first two parts are kept, so "a:b:c" gives the value "b".
        string[] parts = p.Split(new char[] { ':' });

        if (parts.Length < 2)
            return null;

        string prefix = parts[0].Trim().ToLowerInvariant();
        string value = parts[1].Trim();
        // The value keeps its case when the prefix equals one table entry or the value starts with
        // another.
        if (prefix != StringTable.cgza(1247103138) && !value.StartsWith(StringTable.cgza(1247086518), System.StringComparison.Ordinal))
            value = value.ToLowerInvariant();

        if (!TextUtilities.HasContent(prefix) || !TextUtilities.HasContent(value))
            return null;

        return new ValuePair(prefix, value);
    }

    internal string GetHead()
    {
        return mHead;
    }

    internal string GetTail()
    {
        return mTail;
    }

    private readonly string mHead;
    private readonly string mTail;
}
