/*
 * Holds two required items and an optional third, and encodes them as an ItemList2 of two or three
 * elements. FromObject returns null for null, returns an existing ValueSequence as it is, and
 * otherwise parses the object through ValueList2. The other factories parse from a source with a
 * flag, through brye or bryf.
 */
using System;

internal sealed partial class ValueSequence : DocumentHandleBase
{
	private readonly ItemKey2 first;

	private readonly ItemKey2 second;

	private readonly ItemKey2 third;

	public ValueSequence(ItemKey2 req, ItemKey2 rsp) : this(req, rsp, null)
	{
	}

	public ValueSequence(ItemKey2 req, ItemKey2 rsp, ItemKey2 otherExtensions)
	{
		// A null first or second item throws ArgumentNullException. The third may be null, and
		// GetDataHandle then leaves it out.
		this.first = req ?? throw new ArgumentNullException(StringTable.cgza(1245992285));
		this.second = rsp ?? throw new ArgumentNullException(StringTable.cgza(1245992266));
		this.third = otherExtensions;
	}

	public static ValueSequence FromObject(object server)
	{
		if (server == null)
		{
			return null;
		}
		ValueSequence a = server as ValueSequence;
		if (a != null)
		{
			return a;
		}
		return new ValueSequence(ValueList2.brye(server));
	}

	public static ValueSequence FromContents(ValueSource2 always, bool equals)
	{
		return new ValueSequence(ValueList2.brye(always, equals));
	}

	public static ValueSequence FromContentsStrict(ValueSource2 equals, bool compareTo)
	{
		return new ValueSequence(ValueList2.bryf(equals, compareTo));
	}

	public ItemKey2 GetFirst()
	{
		return this.first;
	}

	public ItemKey2 GetSecond()
	{
		return this.second;
	}

	public ItemKey2 GetThird()
	{
		return this.third;
	}

	public override Asn1Object GetDataHandle()
	{
		if (this.third != null)
		{
			return new ItemList2(new DocumentHandleBase[] { this.first, this.second, this.third });
		}
		return new ItemList2((DocumentHandleBase)this.first, (DocumentHandleBase)this.second);
	}
}
