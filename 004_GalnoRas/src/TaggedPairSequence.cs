/*
 * Holds up to two generalized times. They are parsed from a tagged sequence and written back with
 * tags 0 and 1 for whichever are present.
 */
using System;

internal sealed class TaggedPairSequence : AsnEncodable
{
    private Asn1GeneralizedTime first;
    private Asn1GeneralizedTime second;

    private TaggedPairSequence(EncodableSequence sequence)
    {
		foreach (Asn1TaggedObject tagged in sequence)
		{
			// The tagged object's Size() picks the slot: 0 sets first and 1 sets second. Other
			// values are ignored, and a later duplicate overwrites an earlier one.
			switch (tagged.Size())
			{
				case 0: first = Asn1GeneralizedTime.GetInstance(tagged, false); continue;
				case 1: second = Asn1GeneralizedTime.GetInstance(tagged, false); continue;
			}
		}
	}

    public static TaggedPairSequence GetInstance(object obj)
    {
        if (obj is TaggedPairSequence) return (TaggedPairSequence)obj;
        if (obj is EncodableSequence) return new TaggedPairSequence((EncodableSequence)obj);
        // A ScopeKey is parsed into its extension value and passed through GetInstance again.
        if (obj is ScopeKey) return GetInstance(ScopeKey.ParseExtension((ScopeKey)obj));
        throw new ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }

    public Asn1GeneralizedTime GetFirst()
    {
        return first;
    }

    public Asn1GeneralizedTime GetSecond()
    {
        return second;
    }

	public override PdfObject GetContent()
	{
		var items = new ItemList(new AsnEncodable[0]);
		// Absent times are left out of the encoded sequence.
		if (first != null) items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, first) });
		if (second != null) items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, second) });
		return new DerSequence(items);
	}
}
