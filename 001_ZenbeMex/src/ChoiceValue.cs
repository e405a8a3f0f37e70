/*
 * Holds one alternative out of a pair, a beta value or a composite, together with a version that
 * selects how it is encoded. Values decoded from a ValueSource2 pick the alternative by tag and
 * get version 0. The other constructors default to version 1. GetDataHandle writes version 1 as a
 * three-slot item list and any other version as a single explicit tag.
 */
using System;

internal sealed class ChoiceValue : DocumentHandleBase
{
	private readonly WrappedPair pair;

	private readonly ChoiceBeta beta;

	private readonly CompositeValue composite;

	private readonly int version;

	public ChoiceValue(ValueSource2 source)
	{
		// Tag 0 selects the pair and tag 1 the beta value; any other tag throws.
		switch (source.bqrp())
		{
		case 0:
			pair = WrappedPair.FromHandle(source, true);
			break;
		case 1:
			beta = ChoiceBeta.dbdc(source, true);
			break;
		default:
			throw new ArgumentException("unknown tag: ");
		}
		version = 0;
	}

	public ChoiceValue(WrappedPair pair)
		: this(pair, 1)
	{
	}

	public ChoiceValue(WrappedPair pair, int version)
	{
		this.pair = pair;
		this.version = version;
	}

	public ChoiceValue(ChoiceBeta beta)
		: this(beta, 1)
	{
	}

	public ChoiceValue(ChoiceBeta beta, int version)
	{
		this.beta = beta;
		this.version = version;
	}

	public ChoiceValue(CompositeValue composite)
	{
		this.composite = composite;
		version = 1;
	}

	public static ChoiceValue GetInstance(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is ChoiceValue result)
		{
			return result;
		}
		if (obj is ValueSource2 source)
		{
			return new ChoiceValue(source);
		}
		// Objects that are neither null, a ChoiceValue nor a ValueSource2 are converted through
		// ValueList2.brye before construction.
		return new ChoiceValue(ValueList2.brye(obj));
	}

	public static ChoiceValue GetInstance(ValueSource2 source, bool isExplicit)
	{
		return new ChoiceValue(ValueList2.brye(source, isExplicit));
	}

	public static ChoiceValue GetSetInstance(ValueSource2 source, bool isExplicit)
	{
		return new ChoiceValue(ValueList2.bryf(source, isExplicit));
	}

	public int GetVersion()
	{
		return version;
	}

	public WrappedPair GetPair()
	{
		return pair;
	}

	public ChoiceBeta GetBeta()
	{
		return beta;
	}

	public CompositeValue GetComposite()
	{
		return composite;
	}

	public override Asn1Object GetDataHandle()
	{
		if (version == 1)
		{
			// All three slots are passed under indexes 0, 1 and 2, whichever of them are null.
			ItemList items = new ItemList(3);
			items.acer(false, 0, pair);
			items.acer(false, 1, beta);
			items.acer(false, 2, composite);
			return new ItemList2(items);
		}
		// Beta takes precedence when it is set. Otherwise the pair is wrapped under tag 0, and the
		// composite is not written.
		if (beta != null)
		{
			return new ExplicitTag(true, 1, beta);
		}
		return new ExplicitTag(true, 0, pair);
	}
}
