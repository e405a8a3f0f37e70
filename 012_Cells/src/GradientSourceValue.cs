/*
 * Holds six Header values, built either from big numbers and an int or from a six-element ASN.1
 * set. FromObject returns null for null, passes an existing instance through, wraps an ElementSet,
 * and throws ArgumentException for any other type. FromExpression first reads the set from a
 * source. GetIdentity writes the six values back as a DER sequence in the same order the set
 * constructor reads them, so the two must stay aligned.
 */
using System;

internal sealed class GradientSourceValue : SerializableBase
{
	public GradientSourceValue(BigNumber2 key, BigNumber2 second, BigNumber2 left, BigNumber2 right, int size, BigNumber2 last)
	{
		this.Key = new Header(key);
		this.Second = new Header(second);
		this.Left = new Header(left);
		this.Right = new Header(right);
		this.Size = new Header(size);
		this.Last = new Header(last);
	}

	public GradientSourceValue(ElementSet set)
	{
		// A set with any count other than six throws. Elements are taken by position: key, second,
		// left, right, size, last.
		if (set.Count() != 6)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188231102));
		}
		this.Key = Header.abwv(set[0]);
		this.Second = Header.abwv(set[1]);
		this.Left = Header.abwv(set[2]);
		this.Right = Header.abwv(set[3]);
		this.Size = Header.abwv(set[4]);
		this.Last = Header.abwv(set[5]);
	}

	public static GradientSourceValue FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is GradientSourceValue)
		{
			return (GradientSourceValue)obj;
		}
		if (obj is ElementSet)
		{
			return new GradientSourceValue((ElementSet)obj);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188231081) + StreamUtil.GetTypeName(obj));
	}

	public static GradientSourceValue FromExpression(Source source, bool b)
	{
		return GradientSourceValue.FromObject(ElementSet.FromAsn1Object(source, b));
	}

	/// <summary>
	/// The Left, Right and Key accessors convert the stored Header back to a BigNumber2 with abww.
	/// </summary>
	public BigNumber2 GetLeft()
	{
		return this.Left.abww();
	}

	public BigNumber2 GetRight()
	{
		return this.Right.abww();
	}

	public BigNumber2 GetKey()
	{
		return this.Key.abww();
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[]
		{
			this.Key,
			this.Second,
			this.Left,
			this.Right,
			this.Size,
			this.Last
		});
	}

	internal readonly Header Left;

	internal readonly Header Right;

	internal readonly Header Key;

	internal readonly Header Second;

	internal readonly Header Size;

	internal readonly Header Last;
}
