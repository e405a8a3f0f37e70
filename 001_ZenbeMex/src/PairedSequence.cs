/*
 * A node holding a first argument list and a second one that may be null. It can be built from
 * element arrays, enumerables or read-only collections, or from an existing ArgumentList of one or
 * two entries. FromObject, FromSource and FromSourceChecked route other inputs through the private
 * constructor. BuildSequence puts the two lists back into a two-slot ValueCollection2.
 */
using System;
using System.Collections.Generic;

internal sealed class PairedSequence : NodeBase2
{
    private readonly ArgumentList first;

    private readonly ArgumentList second;

    private PairedSequence(ArgumentList d)
    {
        int num = d.Count;
        // Only one or two entries are accepted; with one entry, second stays null. The exception
        // message ends with the actual count.
        if (num < 1 || num > 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + num, StringTable2.Lookup(-2077921831));
        }
        first = ArgumentList.amml((object)d[0]);
        if (num > 1)
        {
            second = ArgumentList.amml((object)d[1]);
        }
    }

    public PairedSequence(params OptionalPairValue[] d)
        : this(d, (PartSpec[])null)
    {
    }

    public PairedSequence(OptionalPairValue[] d, params PartSpec[] e)
    {
        // Array covariance lets the typed arrays be assigned to NodeBase2[] without copying.
        NodeBase2[] array = d;
        first = ValueCollection2.FromDescriptors(array);
        array = e;
        second = ValueCollection2.FromNullableDescriptors(array);
    }

    public PairedSequence(IEnumerable<OptionalPairValue> d)
        : this(d, (IEnumerable<PartSpec>)null)
    {
    }

    public PairedSequence(IEnumerable<OptionalPairValue> d, IEnumerable<PartSpec> e)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077921834));
        }
        first = ValueCollection2.FromSequence(ItemList5.eivr((IEnumerable<NodeBase2>)d));
        if (e != null)
        {
            second = ValueCollection2.FromSequence(ItemList5.eivr((IEnumerable<NodeBase2>)e));
        }
    }

    public PairedSequence(IReadOnlyCollection<OptionalPairValue> d, IReadOnlyCollection<PartSpec> e)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077921853));
        }
        first = ValueCollection2.FromCollection((IReadOnlyCollection<NodeBase2>)d);
        if (e != null)
        {
            second = ValueCollection2.FromCollection((IReadOnlyCollection<NodeBase2>)e);
        }
    }

    public static PairedSequence FromObject(object d)
    {
        if (d == null)
        {
            return null;
        }
        // An existing PairedSequence comes back as the same instance instead of being rebuilt, and
        // null gives null.
        if (d is PairedSequence result)
        {
            return result;
        }
        return new PairedSequence(ArgumentList.amml(d));
    }

    public static PairedSequence FromSource(SourceStream d, bool e)
    {
        return new PairedSequence(ArgumentList.amml(d, e));
    }

    public static PairedSequence FromSourceChecked(SourceStream d, bool e)
    {
        return new PairedSequence(ArgumentList.ammm(d, e));
    }

    public override AsnObject BuildSequence()
    {
        ItemList5 items = new ItemList5(2);
        items.eivr((NodeBase2)first);
        // second, which can be null, is added with eivt instead of the eivr used for first.
        items.eivt((NodeBase2)second);
        return new ValueCollection2(items);
    }
}
