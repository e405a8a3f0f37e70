/*
 * Holds two BigNumber2 values and converts them to and from a two-element ASN.1 sequence. The
 * public constructor rejects null and any value whose anwl() is zero or less. FromObject returns
 * null or an existing ElementPair2 as it is, builds a new pair from an ElementSet through the
 * private constructor, and throws for any other type. GetIdentity writes the pair back as a
 * DerSequence of two Header elements in the same order.
 */
using System;

internal sealed class ElementPair2 : SerializableBase
{
	private BigNumber2 numerator;

	private BigNumber2 denominator;

	public ElementPair2(BigNumber2 a, BigNumber2 b)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188303254));
		}
		if (b == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188303233));
		}
		if (a.anwl() <= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188303296), StringPool.Lookup(-188303322));
		}
		if (b.anwl() <= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188303317), StringPool.Lookup(-188303343));
		}
		numerator = a;
		denominator = b;
	}

	private ElementPair2(ElementSet a)
	{
		// Only exactly two elements are accepted; the message ends with the actual count.
		if (a.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188232360) + a.Count());
		}
		numerator = Header.GetInstance(a[0]).ToPositiveBigInteger();
		denominator = Header.GetInstance(a[1]).ToPositiveBigInteger();
	}

	public static ElementPair2 FromReader(Source a, bool b)
	{
		return FromObject(ElementSet.FromAsn1Object(a, b));
	}

	public static ElementPair2 FromObject(object a)
	{
		if (a == null || a is ElementPair2)
		{
			return (ElementPair2)a;
		}
		if (a is ElementSet result)
		{
			return new ElementPair2(result);
		}
		throw new ArgumentException(StringPool.Lookup(-188303334) + StreamUtil.GetTypeName(a));
	}

	public BigNumber2 GetNumerator()
	{
		return numerator;
	}

	public BigNumber2 GetDenominator()
	{
		return denominator;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] elementList = new SerializableBase[2]
		{
			new Header(GetNumerator()),
			new Header(GetDenominator())
		};
		return new DerSequence(elementList);
	}
}
