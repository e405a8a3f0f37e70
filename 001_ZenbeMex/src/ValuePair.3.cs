/*
 * Pairs a PairRecord with a NameHandle and serializes both as a ValueCollection2. It is built
 * either from two non-null values or from a two-element ArgumentList. FromObject returns null for
 * null, returns an existing ValuePair as is, and converts anything else through ArgumentList.amml.
 */
using System;

internal sealed class ValuePair : NodeBase2
{
    private readonly PairRecord first;
    private readonly NameHandle second;

    public ValuePair(PairRecord first, NameHandle second)
    {
        this.first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077942698));
        this.second = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077942717));
    }

    [Obsolete("Use 'GetInstance' instead")]
    public ValuePair(ArgumentList sequence)
    {
        if (sequence == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077942671));
        // Exactly two elements are required, and the actual count goes into the exception message.
        if (sequence.Count != 2)
            throw new ArgumentException(string.Format(StringTable2.Lookup(-2077942674), (object) sequence.Count), StringTable2.Lookup(-2077942651));
        this.first = PairRecord.From((object) sequence[0]);
        this.second = NameHandle.cnhu((object) sequence[1]);
    }

    public static ValuePair FromObject(object value)
    {
        if (value == null)
            return null;
        return value is ValuePair pair ? pair : new ValuePair(ArgumentList.amml(value));
    }

    public static ValuePair FromStream(SourceStream source, bool isExplicit) => new ValuePair(ArgumentList.amml(source, isExplicit));

    /// <summary>
    /// Differs from FromStream only by building the list with ammm instead of amml.
    /// </summary>
    public static ValuePair FromStreamLax(SourceStream source, bool isExplicit) => new ValuePair(ArgumentList.ammm(source, isExplicit));

    public NameHandle GetSecond() => this.second;

    public PairRecord GetFirst() => this.first;

    /// <summary>
    /// Returns the same field reference as GetFirst.
    /// </summary>
    public PairRecord GetFirstCopy() => this.first;

    public override AsnObject Zip() => new ValueCollection2((NodeBase2) this.first, (NodeBase2) this.second);
}
