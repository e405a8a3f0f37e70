/*
 * Pairs a Binding with an Asn1Factory value. A pair is built either from the two parts or from a
 * two-item ValueList2, whose items are converted by Binding.eelf and Asn1Factory.egcd.
 * GetDataHandle packs both back into an ItemList2 in the same order.
 */
using System;

internal sealed class TypedPair : DocumentHandleBase
{
	private readonly Binding first;

	private readonly Asn1Factory second;

	private TypedPair(ValueList2 values)
	{
		int count = values.Count;
		// Any count other than two throws ArgumentException with the count appended to the
		// message.
		if (count != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1246091315));
		}
		first = Binding.eelf(values[0]);
		second = Asn1Factory.egcd(values[1]);
	}

	public TypedPair(Binding first, Asn1Factory second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246091304));
		}
		if (second == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246091301));
		}
		this.first = first;
		this.second = second;
	}

	/// <summary>
	/// The second part is built from raw bytes by BinaryValue.FromBytesChecked; only first is
	/// checked for null here.
	/// </summary>
	public TypedPair(Binding first, byte[] secondBytes)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246091282));
		}
		this.first = first;
		second = BinaryValue.FromBytesChecked(secondBytes);
	}

	/// <summary>
	/// Null gives null and an existing TypedPair is returned as it is; anything else goes through
	/// ValueList2.brye and the two-item check.
	/// </summary>
	public static TypedPair FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		TypedPair pair = obj as TypedPair;
		if (pair != null)
		{
			return pair;
		}
		return new TypedPair(ValueList2.brye(obj));
	}

	public static TypedPair FromSourceLoose(ValueSource2 source, bool isExplicit)
	{
		return new TypedPair(ValueList2.brye(source, isExplicit));
	}

	public static TypedPair FromSourceStrict(ValueSource2 source, bool isExplicit)
	{
		return new TypedPair(ValueList2.bryf(source, isExplicit));
	}

	public Binding GetFirst()
	{
		return first;
	}

	public Asn1Factory GetSecond()
	{
		return second;
	}

	public byte[] GetSecondBytes()
	{
		return second.egcf();
	}

	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(first, second);
	}
}
