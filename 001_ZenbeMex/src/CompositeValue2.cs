/*
 * Holds an optional primary CertificateChain, a required secondary CertificateChain and a
 * ByteSource2 under a fixed HeaderBlock kind, and combines them into a ValueCollection2 node list.
 * Instances come from the constructors or from the static factories, which pass their input
 * through ArgumentList.amml or ammm. ToCompositeNode is the only place the fields are combined,
 * and the shape of its output depends on whether primary is set.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed partial class CompositeValue2 : NodeBase2
{
    /// <summary>
    /// Set by the constructor to HeaderBlock.ewhb; both branches of ToCompositeNode put it first.
    /// </summary>
    private readonly HeaderBlock kind;

    private readonly CertificateChain primary;

    private readonly CertificateChain secondary;

    private readonly ByteSource2 options;

    public CompositeValue2(CertificateChain second, ByteSource2 source)
        : this(null, second, source)
    {
    }

    public CompositeValue2(CertificateChain first, CertificateChain second, ByteSource2 source)
    {
        kind = HeaderBlock.ewhb;
        primary = first;
        // Only primary may be null. A null secondary or source throws here, so ToCompositeNode
        // puts them into the array without checking them.
        secondary = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077929352));
        options = source ?? throw new ArgumentNullException(StringTable2.Lookup(-2077929355));
    }

    public static CompositeValue2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        // An existing instance is returned as it is rather than wrapped again; any other non-null
        // value goes through ArgumentList.amml.
        CompositeValue2 composite = value as CompositeValue2;
        if (composite != null)
        {
            return composite;
        }

        return new CompositeValue2(ArgumentList.amml(value));
    }

    public static CompositeValue2 FromSource(SourceStream stream, bool flag)
    {
        return new CompositeValue2(ArgumentList.amml(stream, flag));
    }

    public static CompositeValue2 FromSourceFlag(SourceStream stream, bool flag)
    {
        return new CompositeValue2(ArgumentList.ammm(stream, flag));
    }

    public HeaderBlock GetKind()
    {
        return kind;
    }

    public CertificateChain GetPrimary()
    {
        return primary;
    }

    public CertificateChain GetSecondary()
    {
        return secondary;
    }

    public ByteSource2 GetOptions()
    {
        return options;
    }

    public override AsnObject ToCompositeNode()
    {
        if (primary == null)
        {
            // Without a primary chain the list has three entries: kind, secondary, options.
            return new ValueCollection2(new NodeBase2[] { kind, secondary, options });
        }

        // With a primary chain, that chain is wrapped in CurveFactory(false, 0, primary) and
        // inserted second, giving four entries.
        return new ValueCollection2(new NodeBase2[] { kind, new CurveFactory(false, 0, primary), secondary, options });
    }
}
