/*
 * Models a two-part structure: the first part is either a general name or a relative name, and the
 * second is an issuer record. Instances come from public constructors that require non-null parts,
 * or from GetInstance, GetTagged and GetExplicit, which parse an argument list. zip encodes the
 * same two parts back in order.
 */
using System;

internal sealed class LeftTerm : NodeBase2
{
    private readonly GeneralName fullName;
    private readonly TemplateOptions relativeName;
    /// <summary>
    /// Every constructor sets exactly one of fullName and relativeName, and all of them assign
    /// issuer.
    /// </summary>
    private readonly PairRecord issuer;

    private LeftTerm(ArgumentList sequence)
    {
        int count = sequence.Count;
        // Any element count other than 2 throws, with the count appended to the message.
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077928214));
        }
        NodeBase2 first = sequence[0];
        SourceStream tagged = first as SourceStream;
        // A tagged first element is read as a general name through awxc with tag 0; anything else
        // is taken as a relative name.
        if (tagged != null)
        {
            fullName = GeneralName.FromName(StructureFactory.awxc(tagged, 0));
        }
        else
        {
            relativeName = TemplateOptions.badz(first);
        }
        issuer = PairRecord.From(sequence[1]);
    }

    public LeftTerm(GeneralName name, PairRecord issuerRecord)
    {
        fullName = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077928217));
        issuer = issuerRecord ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077927652));
    }

    public LeftTerm(TemplateOptions name, PairRecord issuerRecord)
    {
        relativeName = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077927671));
        issuer = issuerRecord ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077927674));
    }

    public static LeftTerm GetInstance(object obj)
    {
        // Null gives null rather than throwing, and an existing LeftTerm is returned as is.
        if (obj == null)
        {
            return null;
        }
        LeftTerm term = obj as LeftTerm;
        if (term != null)
        {
            return term;
        }
        return new LeftTerm(ArgumentList.FromObject(obj));
    }

    public static LeftTerm GetTagged(SourceStream stream, bool isExplicit)
    {
        return new LeftTerm(ArgumentList.FromStream(stream, isExplicit));
    }

    public static LeftTerm GetExplicit(SourceStream stream, bool isExplicit)
    {
        return new LeftTerm(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public GeneralName GetFullName()
    {
        return fullName;
    }

    public TemplateOptions GetRelativeName()
    {
        return relativeName;
    }

    public PairRecord GetIssuer()
    {
        return issuer;
    }

    public override AsnObject zip()
    {
        ItemList5 items = new ItemList5(2);
        if (fullName != null)
        {
            // The general name is wrapped with flag true and number 0, matching the tag 0 that the
            // parsing constructor reads.
            items.eivr(new CurveFactory(true, 0, fullName));
        }
        else
        {
            items.eivr(relativeName);
        }
        items.eivr(issuer);
        return new ValueCollection2(items);
    }
}
