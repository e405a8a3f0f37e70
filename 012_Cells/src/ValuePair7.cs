/*
 * Holds a required first list of Expr values and an optional second list of FunctionExpression
 * values, converting to and from a sequence of one or two elements.
 */
using System;

internal sealed class ValuePair7 : SerializableBase
{
	private readonly ElementSet firstValues;

	private readonly ElementSet secondValues;

	private ValuePair7(ElementSet sequence)
	{
		// Rejects sequences with fewer than one or more than two elements; the second element,
		// when present, becomes secondValues.
		if (sequence.Count() < 1 || sequence.Count() > 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188232360) + sequence.Count().ToString(), StringPool.Lookup(-188337701));
		}
		firstValues = ElementSet.FromObject((object)sequence[0].GetIdentity());
		if (sequence.Count() > 1)
		{
			secondValues = ElementSet.FromObject((object)sequence[1].GetIdentity());
		}
	}

	public ValuePair7(Expr value)
	{
		firstValues = new DerSequence(value);
	}

	public ValuePair7(Expr[] values)
	{
		firstValues = new DerSequence(values);
	}

	public ValuePair7(Expr[] values, FunctionExpression[] functions)
	{
		firstValues = new DerSequence(values);
		if (functions != null)
		{
			secondValues = new DerSequence(functions);
		}
	}

	public static ValuePair7 From(object obj)
	{
		// Null and existing instances pass through unchanged, ElementSet values are parsed, and
		// any other type throws ArgumentException.
		if (obj == null || obj is ValuePair7)
		{
			return (ValuePair7)obj;
		}
		if (obj is ElementSet)
		{
			return new ValuePair7((ElementSet)obj);
		}
		throw new ArgumentException(" was not valid.: " + StreamUtil.GetTypeName(obj) + "");
	}

	public Expr[] FirstValues()
	{
		Expr[] array = new Expr[firstValues.Count()];
		for (int i = 0; i != firstValues.Count(); i++)
		{
			array[i] = Expr.qfe(firstValues[i]);
		}
		return array;
	}

	public FunctionExpression[] SecondValues()
	{
		// Null means the second list was never supplied, not that it is empty.
		if (secondValues == null)
		{
			return null;
		}
		FunctionExpression[] array = new FunctionExpression[secondValues.Count()];
		for (int i = 0; i != secondValues.Count(); i++)
		{
			array[i] = FunctionExpression.FromObject(secondValues[i]);
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		// secondValues is appended through xha even when it is null.
		ElementCollection collection = new ElementCollection(firstValues);
		collection.xha(secondValues);
		return new DerSequence(collection);
	}
}
