/*
 * Pairs a required ItemKey2 with an optional ValueList2. The pair is built directly or from a list
 * of one or two elements. For its data handle it turns back into an ItemList2 of one or two items.
 */
using System;

/// <summary>
/// Holds a required key and an optional value list.
/// </summary>
internal sealed class OperandPair2
	: DocumentHandleBase
{
	private readonly ItemKey2 first;
	private readonly ValueList2 second;

	private OperandPair2(
		ValueList2 seq)
	{
		int count = seq.Count;
		// A list with 0 elements, or with 3 or more, throws ArgumentException with the count
		// appended to the message.
		if (count < 1 || count > 2)
		{
			throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1246087186));
		}

		this.first = ItemKey2.FromObject(seq[0]);
		this.second = count < 2 ? null : ValueList2.GetInstance(seq[1]);
	}

	public OperandPair2(
		ItemKey2 first)
		: this(first, null)
	{
	}

	public OperandPair2(
		ItemKey2 first,
		ValueList2 second)
	{
		// Only the first item is required; a null second item stays null and is left out of the
		// data handle.
		this.first = first ?? throw new ArgumentNullException(StringTable.GetString(1246087183));
		this.second = second;
	}

	/// <summary>
	/// Null gives null, and an existing pair is returned unchanged. Any other object is converted
	/// to a ValueList2 and parsed by the list constructor.
	/// </summary>
	public static OperandPair2 FromObject(object obj)
	{
		if (obj == null)
			return null;

		OperandPair2 pair = obj as OperandPair2;
		if (pair != null)
			return pair;

		return new OperandPair2(ValueList2.GetInstance(obj));
	}

	public static OperandPair2 FromSource(ValueSource2 source, bool isExplicit)
	{
		return new OperandPair2(ValueList2.GetInstance(source, isExplicit));
	}

	public static OperandPair2 FromSourceAlternate(ValueSource2 source, bool isExplicit)
	{
		return new OperandPair2(ValueList2.GetInstanceAlternate(source, isExplicit));
	}

	public ItemKey2 GetFirst()
	{
		return first;
	}

	public ValueList2 GetSecond()
	{
		return second;
	}

	public override Asn1Object GetDataHandle()
	{
		if (second != null)
			return new ItemList2(first, second);

		return new ItemList2(first);
	}
}
