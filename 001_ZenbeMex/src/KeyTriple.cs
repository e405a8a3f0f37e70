/*
 * Holds three IntegerValue items, where the second and third must lie in 1 through 999 when they
 * are present, and converts between this form and ValueList2 input and ItemList2 output. Each
 * factory method returns an existing KeyTriple unchanged. Otherwise it builds one from the list
 * that ValueList2.brye or bryf produces, so the range check in the constructor runs on every new
 * instance.
 */
using System;

internal sealed partial class KeyTriple : DocumentHandleBase
{
	private readonly IntegerValue firstValue;

	private readonly IntegerValue secondValue;

	private readonly IntegerValue thirdValue;

	public KeyTriple(IntegerValue first, IntegerValue second, IntegerValue third)
	{
		firstValue = first;
		secondValue = second;
		thirdValue = third;
		Validate();
	}

	/// <summary>
	/// Null input gives null here, while FromEncodable throws on null.
	/// </summary>
	public static KeyTriple FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		if (source is KeyTriple result)
		{
			return result;
		}
		return new KeyTriple(ValueList2.brye(source));
	}

	public static KeyTriple FromSource(ValueSource2 source, bool explicitTag)
	{
		return new KeyTriple(ValueList2.brye(source, explicitTag));
	}

	public static KeyTriple FromEncodable(DocumentHandleBase handle)
	{
		if (handle == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246091703));
		}
		if (handle is KeyTriple result)
		{
			return result;
		}
		// If brye gives a null list, the method returns null instead of throwing.
		ValueList2 list = ValueList2.brye(handle);
		if (list != null)
		{
			return new KeyTriple(list);
		}
		return null;
	}

	public static KeyTriple FromSourceStrict(ValueSource2 source, bool explicitTag)
	{
		return new KeyTriple(ValueList2.bryf(source, explicitTag));
	}

	public IntegerValue GetFirst()
	{
		return firstValue;
	}

	public IntegerValue GetSecond()
	{
		return secondValue;
	}

	public IntegerValue GetThird()
	{
		return thirdValue;
	}

	public override Asn1Object GetDataHandle()
	{
		// The first value is added plainly. The second and third go through acer with false and
		// the numbers 0 and 1, which tell them apart in the output.
		ItemList items = new ItemList(3);
		items.acet(firstValue);
		items.acer(false, 0, secondValue);
		items.acer(false, 1, thirdValue);
		return new ItemList2(items);
	}

	private void Validate()
	{
		// A null second or third value skips its check, and the first value is never
		// range-checked. For example, a second value of 0 or 1000 throws, while 1 and 999 pass.
		if (secondValue != null)
		{
			int second = secondValue.dbxm();
			if (second < 1 || second > 999)
			{
				throw new ArgumentException(StringTable.cgza(1246091692));
			}
		}
		if (thirdValue != null)
		{
			int third = thirdValue.dbxm();
			if (third < 1 || third > 999)
			{
				throw new ArgumentException(StringTable.cgza(1246091647));
			}
		}
	}
}
