/*
 * Holds three BigNumber values, each wrapped in a HeaderBlock, either given directly or parsed
 * from an ArgumentList of exactly three elements. ToCompound returns them in a ValueCollection2 in
 * the order first, second, third.
 */
using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;

internal sealed class TripleValueSet : NodeBase2
{
    private readonly HeaderBlock first;

    private readonly HeaderBlock second;

    private readonly HeaderBlock third;

    public TripleValueSet(BigNumber der1, BigNumber der2, BigNumber der3)
    {
        first = new HeaderBlock(der1);
        second = new HeaderBlock(der2);
        third = new HeaderBlock(der3);
    }

    /// <summary>
    /// Any element count other than three is an ArgumentException, with the count appended to the
    /// message.
    /// </summary>
    private TripleValueSet(ArgumentList seq)
    {
        int count = seq.Count;
        if (count != 3)
        {
            throw new ArgumentException(
                StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077950045));
        }

        first = HeaderBlock.GetInstance(seq[0]);
        second = HeaderBlock.GetInstance(seq[1]);
        third = HeaderBlock.GetInstance(seq[2]);
    }

    /// <summary>
    /// Null comes back as null and an existing instance comes back unchanged; anything else is
    /// converted to an ArgumentList first.
    /// </summary>
    public static TripleValueSet FromObject(object obj)
    {
        if (obj == null || obj is TripleValueSet)
        {
            return (TripleValueSet)obj;
        }

        return new TripleValueSet(ArgumentList.GetInstance(obj));
    }

    /// <summary>
    /// FromSourceFlag reads through ArgumentList.GetInstance, while FromSourceRaw uses
    /// GetTaggedInstance; both pass the explicit flag through.
    /// </summary>
    public static TripleValueSet FromSourceFlag(SourceStream obj, bool explicitly)
    {
        return new TripleValueSet(ArgumentList.GetInstance(obj, explicitly));
    }

    public static TripleValueSet FromSourceRaw(SourceStream obj, bool explicitly)
    {
        return new TripleValueSet(ArgumentList.GetTaggedInstance(obj, explicitly));
    }

    public BigNumber GetFirst()
    {
        return first.GetValue();
    }

    public BigNumber GetSecond()
    {
        return second.GetValue();
    }

    public BigNumber GetThird()
    {
        return third.GetValue();
    }

    public override AsnObject ToCompound()
    {
        return new ValueCollection2(new NodeBase2[] { first, second, third });
    }
}
