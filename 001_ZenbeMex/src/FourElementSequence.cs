/*
 * Models a sequence of exactly four typed elements. It is either built directly, with the first
 * element fixed to IntegerValue.dbxe, or parsed from a four-item ValueList2 with each item
 * converted by its type's factory. GetDataHandle writes the four elements back out as an ItemList2
 * in the same order they are read.
 */
using System;

internal sealed class FourElementSequence : DocumentHandleBase
{
	private readonly IntegerValue first;

	private readonly wma second;

	private readonly Binding third;

	private readonly Asn1Factory fourth;

	public FourElementSequence(wma secondValue, Binding thirdValue, Asn1Factory fourthValue)
	{
		// The first element is never supplied by callers here; only the parsing constructor can
		// set another value.
		first = IntegerValue.dbxe;
		second = secondValue ?? throw new ArgumentNullException(StringTable.cgza(1246000201));
		third = thirdValue ?? throw new ArgumentNullException(StringTable.cgza(1246000198));
		fourth = fourthValue ?? throw new ArgumentNullException(StringTable.cgza(1246000179));
	}

	[Obsolete("Use 'GetInstance' instead")]
	public FourElementSequence(ValueList2 sequence)
	{
		int count = sequence.Count;
		// The length check comes before any conversion, so a three-item or five-item list fails
		// with the actual count appended to the message and no element is read.
		if (count != 4)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246000168));
		}
		first = IntegerValue.dbxi(sequence[0]);
		second = wma.eukx(sequence[1]);
		third = Binding.eelf(sequence[2]);
		fourth = Asn1Factory.egcd(sequence[3]);
	}

	public static FourElementSequence GetInstance(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing instance is returned as is, and any other input must convert to a ValueList2
		// before being parsed.
		if (obj is FourElementSequence result)
		{
			return result;
		}
		return new FourElementSequence(ValueList2.brye(obj));
	}

	public static FourElementSequence GetInstanceFrom(ValueSource2 source, bool explicitly)
	{
		// GetInstanceFrom goes through brye and GetOptional through bryf on the source. Both then
		// pass the result to the parsing constructor, which reads sequence.Count, so a null list
		// is not handled here.
		return new FourElementSequence(ValueList2.brye(source, explicitly));
	}

	public static FourElementSequence GetOptional(ValueSource2 source, bool explicitly)
	{
		return new FourElementSequence(ValueList2.bryf(source, explicitly));
	}

	public IntegerValue GetFirst()
	{
		return first;
	}

	public wma GetSecond()
	{
		return second;
	}

	public Binding GetThird()
	{
		return third;
	}

	public Asn1Factory GetFourth()
	{
		return fourth;
	}

	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(new DocumentHandleBase[] { first, second, third, fourth });
	}
}
