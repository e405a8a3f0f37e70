/*
 * Holds a required main chain plus exactly one further chain, stored in the first or second slot
 * according to a kind of 1 or 2; these match KindFirst and KindSecond. The constructor rejects
 * null inputs and any other kind, so after construction exactly one slot is null. ToNode emits the
 * main chain first, then the first and second slots under tags 1 and 2. The static factories
 * return an existing instance unchanged or build one from a parsed argument list.
 */
using System;

internal sealed partial class TaggedReference : NodeBase2
{
	public static readonly int KindFirst = 1;

	public static readonly int KindSecond = 2;

	private readonly CertificateChain mainValue;

	private readonly CertificateChain firstValue;

	private readonly CertificateChain secondValue;

	public TaggedReference(CertificateChain mainValue, int kind, CertificateChain value)
	{
		this.mainValue = (mainValue ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077926211)));
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077926230));
		}
		if (kind == 1)
		{
			this.firstValue = value;
			this.secondValue = null;
			return;
		}
		if (kind != 2)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077926233) + kind.ToString());
		}
		this.firstValue = null;
		this.secondValue = value;
	}

	public static TaggedReference FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		// An existing TaggedReference is returned as it is rather than rebuilt; null input gives
		// null.
		TaggedReference reference = source as TaggedReference;
		if (reference != null)
		{
			return reference;
		}
		return new TaggedReference(ArgumentList.GetInstance(source));
	}

	public static TaggedReference FromSource(SourceStream source, bool isExplicit)
	{
		return new TaggedReference(ArgumentList.GetInstance(source, isExplicit));
	}

	public static TaggedReference FromAlternate(SourceStream source, bool isExplicit)
	{
		return new TaggedReference(ArgumentList.GetAlternateInstance(source, isExplicit));
	}

	public CertificateChain GetMainValue()
	{
		return this.mainValue;
	}

	public CertificateChain GetSecondValue()
	{
		return this.secondValue;
	}

	public CertificateChain GetFirstValue()
	{
		return this.firstValue;
	}

	public override AsnObject ToNode()
	{
		ItemList5 items = new ItemList5(3);
		items.Add(this.mainValue);
		items.Add(false, 1, this.firstValue);
		items.Add(false, 2, this.secondValue);
		return new ValueCollection2(items);
	}
}
