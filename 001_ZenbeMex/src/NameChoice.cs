/*
 * A choice between an ArgumentList sequence and an EntryData2 set, one of which is filled at
 * construction. Parsing reads the tag of the first element: 0 gives the sequence, 1 the set, and
 * any other tag throws ArgumentException. ToEncodable writes the same numbers back through
 * CurveFactory.
 */
using System;

internal sealed class NameChoice : NodeBase2
{
	private readonly ArgumentList sequence;

	private readonly EntryData2 entrySet;

	private NameChoice(ArgumentList source, bool isExplicit)
	{
		SourceStream tagged = SourceStream.acex(source[0], 128);
		if (tagged.acfc() == 0)
		{
			sequence = ArgumentList.amml(tagged, true);
		}
		else
		{
			if (tagged.acfc() != 1)
			{
				throw new ArgumentException("unknown tag in IssuingDistributionPoint", "seq");
			}
			entrySet = EntryData2.crre(tagged, true);
		}
	}

	public NameChoice(ArgumentList sequence)
	{
		this.sequence = sequence ?? throw new ArgumentNullException("onlySomeReasons");
	}

	public NameChoice(EntryData2 entrySet)
	{
		this.entrySet = entrySet ?? throw new ArgumentNullException("distributionPoint");
	}

	public static NameChoice FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		// An existing instance is returned as it is; anything else is read as an ArgumentList and
		// parsed by tag.
		if (value is NameChoice result)
		{
			return result;
		}
		return new NameChoice(ArgumentList.amml(value), true);
	}

	public static NameChoice FromTagged(SourceStream source, bool isExplicit)
	{
		return new NameChoice(ArgumentList.amml(source, isExplicit));
	}

	public static NameChoice FromTaggedSet(SourceStream source, bool isExplicit)
	{
		// Reads with ammm instead of amml but still stores the result as the sequence.
		return new NameChoice(ArgumentList.ammm(source, isExplicit));
	}

	public ArgumentList GetSequence()
	{
		return sequence;
	}

	public EntryData2 GetSet()
	{
		return entrySet;
	}

	public override AsnObject ToEncodable()
	{
		if (sequence != null)
		{
			return new ValueCollection2(new CurveFactory(0, sequence));
		}
		return new ValueCollection2(new CurveFactory(1, entrySet));
	}
}
