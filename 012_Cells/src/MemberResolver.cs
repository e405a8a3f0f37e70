/*
 * Wraps an ordered element set and exposes it as BindingCandidate entries. It is built either from
 * a candidate array, which becomes a DerSequence, or through Create, FromObject and FromKey, which
 * go through ElementSet conversions. GetIdentity returns the set itself, and ToArray converts the
 * elements anew on every call.
 */
using System.Text;

internal sealed class MemberResolver : SerializableBase
{
    internal readonly ElementSet Items;

    private MemberResolver(ElementSet items)
    {
        Items = items;
    }

    public MemberResolver(BindingCandidate[] candidates)
    {
        // Array covariance lets the candidate array serve as the element array.
        SerializableBase[] elements = candidates;
        Items = new DerSequence(elements);
    }

    public static MemberResolver Create(Source source, bool explicitly)
    {
        return FromObject(ElementSet.FromAsn1Object(source, explicitly));
    }

    public static MemberResolver FromObject(object obj)
    {
        // An existing instance is returned as is, any other non-null object is converted by
        // ElementSet.FromObject, and null gives null.
        if (obj is MemberResolver)
        {
            return (MemberResolver)obj;
        }
        if (obj != null)
        {
            return new MemberResolver(ElementSet.FromObject(obj));
        }
        return null;
    }

    public static MemberResolver FromKey(AlertData data)
    {
        return FromObject(AlertData.bpae(data, AlertData.bozk));
    }

    public BindingCandidate[] ToArray()
    {
        // Each call builds a new array and converts each element with BindingCandidate.FromObject.
        BindingCandidate[] result = new BindingCandidate[Items.Count()];
        for (int i = 0; i != Items.Count(); i++)
        {
            result[i] = BindingCandidate.FromObject(Items[i]);
        }
        return result;
    }

    public override Asn1Object GetIdentity()
    {
        return Items;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        string newLine = StreamUtil.ayla;
        builder.Append(StringPool.Lookup(-188309110));
        builder.Append(newLine);
        // After a header line, each candidate is appended on its own line with a fixed prefix.
        BindingCandidate[] candidates = ToArray();
        for (int i = 0; i != candidates.Length; i++)
        {
            builder.Append(StringPool.Lookup(-187745175));
            builder.Append(candidates[i]);
            builder.Append(newLine);
        }
        return builder.ToString();
    }
}
