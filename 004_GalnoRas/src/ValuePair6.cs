/*
 * Holds two big integers as an encodable two-element sequence. One constructor wraps the numbers;
 * the other reads them back from a sequence, which must hold exactly two elements. GetContent
 * emits a DerSequence in the same first-then-second order, and the getters return each value as a
 * positive integer.
 */
using System;

internal sealed class ValuePair6 : AsnEncodable
{
	internal OctetStringWrapper firstValue;

	internal OctetStringWrapper secondValue;

	public ValuePair6(BigNumber first, BigNumber second)
	{
		firstValue = new OctetStringWrapper(first);
		secondValue = new OctetStringWrapper(second);
	}

	public ValuePair6(EncodableSequence sequence)
	{
		if (sequence.GetCount() != 2)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}
		firstValue = OctetStringWrapper.FromObject(sequence[0]);
		secondValue = OctetStringWrapper.FromObject(sequence[1]);
	}

	public BigNumber GetFirst()
	{
		return firstValue.ToPositiveBigInteger();
	}

	public BigNumber GetSecond()
	{
		return secondValue.ToPositiveBigInteger();
	}

	public override PdfObject GetContent()
	{
		AsnEncodable[] array = new AsnEncodable[2];
		array[0] = firstValue;
		array[1] = secondValue;
		return new DerSequence(array);
	}
}
