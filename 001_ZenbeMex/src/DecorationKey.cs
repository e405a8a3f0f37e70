/*
 * Abstract value key made of a source tag and two levels, each range-checked against 1 and 15
 * before any field is set. Equals compares all three parts, with the source compared by ==, which
 * is reference equality unless SignatureTag overloads the operator.
 */
using System;
using System.Diagnostics;

internal abstract class DecorationKey : IEquatable<DecorationKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly SignatureTag source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly int levelFrom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly int levelTo;

    protected DecorationKey(SignatureTag message, int senderSegment, int recipientSegment)
    {
        ArgumentChecks2.CheckRange(senderSegment, 1, 15, StringTable2.Lookup(-2077860928));
        ArgumentChecks2.CheckRange(recipientSegment, 1, 15, StringTable2.Lookup(-2077860885));

        source = message;
        levelFrom = senderSegment;
        levelTo = recipientSegment;
    }

    public SignatureTag GetSource()
    {
        return source;
    }

    public int GetLevelFrom()
    {
        return levelFrom;
    }

    public int GetLevelTo()
    {
        return levelTo;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    public virtual bool Equals(DecorationKey other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Virtual so derived keys can compare further fields; a null argument gives false.
        return GetSource() == other.GetSource() &&
               GetLevelFrom() == other.GetLevelFrom() &&
               GetLevelTo() == other.GetLevelTo();
    }
}
