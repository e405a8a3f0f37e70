/*
 * Holds an expression paired with a blob value, built directly or from a two-element set, and
 * turns it back into a DER sequence of the two.
 */
using System;

internal sealed class TypedPair : SerializableBase
{
	private readonly IExpression left;
	private readonly BlobValue right;
	private TypedPair(ElementSet a)
	{
		// The set's first element goes through GetInstance and the second is cast directly, so the
		// set needs at least two elements.
		left = IExpression.GetInstance(a[0]);
		right = (BlobValue)(object)a[1];
	}
	public TypedPair(IExpression a, BlobValue b)
	{
		left = a;
		right = b;
	}
	public static TypedPair Create(Source a, bool b)
	{
		return Create(ElementSet.FromAsn1Object(a, b));
	}
	public static TypedPair Create(object a)
	{
		// Create returns null for null and returns a TypedPair unchanged. It wraps an ElementSet
		// and throws ArgumentException for any other type.
		if (a != null)
		{
			if (!(a is TypedPair))
			{
				if (a is ElementSet)
				{
					return new TypedPair((ElementSet)a);
				}
				throw new ArgumentException(StringPool.Lookup(-188232146) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188232172));
			}
			return (TypedPair)a;
		}
		return null;
	}
	public IExpression GetLeft()
	{
		return left;
	}
	public BlobValue GetRight()
	{
		return right;
	}
	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[2] { left, right });
	}
}
