using System;
using System.Linq;

internal sealed class OperandPair : NodeBase2
{
    private readonly ResourceKey2 first;

    private readonly GeneralName second;

    /// <summary>
    /// The sequence must hold exactly two elements, a key and a general name; any other count
    /// throws with that count in the message.
    /// </summary>
    private OperandPair(ArgumentList sequence)
    {
        int count = sequence.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077951849));
        }
        this.first = ResourceKey2.eocj(sequence[0]);
        this.second = GeneralName.eids(sequence[1]);
    }

    /// <summary>
    /// Both parts are required; null throws ArgumentNullException.
    /// </summary>
    public OperandPair(ResourceKey2 first, GeneralName second)
    {
        this.first = (first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951860)));
        this.second = (second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951815)));
    }

    public static readonly ResourceKey2 PrimaryKey = DateTypes.aibw;

    public static readonly ResourceKey2 SecondaryKey = DateTypes.aibv;

    /// <summary>
    /// Null gives null, an existing OperandPair is returned as-is, and anything else is parsed as a
    /// two-element list.
    /// </summary>
    public static OperandPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        OperandPair pair = value as OperandPair;
        if (pair != null)
        {
            return pair;
        }
        return new OperandPair(ArgumentList.amml(value));
    }

    public static OperandPair FromSource(SourceStream source, bool explicitTag)
    {
        return new OperandPair(ArgumentList.amml(source, explicitTag));
    }

    public static OperandPair FromRaw(SourceStream source, bool explicitTag)
    {
        return new OperandPair(ArgumentList.ammm(source, explicitTag));
    }

    public ResourceKey2 GetFirst()
    {
        return first;
    }

    public GeneralName GetSecond()
    {
        return second;
    }

    /// <summary>
    /// Encodes both parts in order, key first.
    /// </summary>
    public override AsnObject ToNode()
    {
        return new ValueCollection2(first, second);
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2077951818) + first.eock() + StringTable2.Lookup(-2076844136);
    }
}
