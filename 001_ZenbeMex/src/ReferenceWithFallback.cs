/*
 * Holds a required primary EncryptionInfo and an optional secondary value that is a ByteSequence3
 * or a GeneralName. It can be built from a one- or two-item list or from explicit values.
 * GetDataHandle writes them back as an ItemList2 of one or two items, in the order the list
 * constructor reads them.
 */
using System;

internal sealed class ReferenceWithFallback : DocumentHandleBase
{
	private readonly EncryptionInfo primaryValue;

	private readonly DocumentHandleBase secondaryValue;

	private ReferenceWithFallback(ValueList2 items)
	{
		int count = items.Count;
		// Lists with no items or more than two are rejected, and the message ends with the actual
		// count.
		if (count < 1 || count > 2)
		{
			throw new ArgumentException(StringTable.GetString(1246002690) + count, StringTable.GetString(1245998734));
		}
		primaryValue = EncryptionInfo.FromObject(items[0]);
		if (count > 1)
		{
			// The second item is taken as a ByteSequence3 when FromElement produces one, and
			// otherwise as a GeneralName.
			secondaryValue = ToSecondaryValue(items[1]);
		}
	}

	private ReferenceWithFallback(EncryptionInfo primary, DocumentHandleBase secondary)
	{
		// A null primary throws ArgumentNullException; a null secondary means there is no
		// fallback.
		primaryValue = primary ?? throw new ArgumentNullException(StringTable.GetString(1245998715));
		secondaryValue = secondary;
	}

	public ReferenceWithFallback(EncryptionInfo primary)
		: this(primary, (DocumentHandleBase)null)
	{
	}

	public ReferenceWithFallback(EncryptionInfo primary, ByteSequence3 secondary)
		: this(primary, (DocumentHandleBase)secondary)
	{
	}

	public ReferenceWithFallback(EncryptionInfo primary, GeneralName secondary)
		: this(primary, (DocumentHandleBase)secondary)
	{
	}

	public static ReferenceWithFallback WrapObject(object value)
	{
		// Null gives null and an existing instance is returned unchanged; any other value is
		// parsed as a list.
		if (value == null)
		{
			return null;
		}
		if (value is ReferenceWithFallback result)
		{
			return result;
		}
		return new ReferenceWithFallback(ValueList2.GetInstance(value));
	}

	public static ReferenceWithFallback CreateFromSource(ValueSource2 source, bool isExplicit)
	{
		return new ReferenceWithFallback(ValueList2.GetInstance(source, isExplicit));
	}

	public static ReferenceWithFallback CreateFromAlternate(ValueSource2 source, bool isExplicit)
	{
		return new ReferenceWithFallback(ValueList2.GetAlternateInstance(source, isExplicit));
	}

	private static DocumentHandleBase ToSecondaryValue(DocumentHandleBase value)
	{
		ByteSequence3 byteSequence = ByteSequence3.FromElement(value);
		if (byteSequence != null)
		{
			return byteSequence;
		}
		return GeneralName.GetInstance((object)value);
	}

	public EncryptionInfo GetPrimaryValue()
	{
		return primaryValue;
	}

	public bool HasSecondaryValue()
	{
		return secondaryValue != null;
	}

	public bool IsSecondaryTwf()
	{
		return secondaryValue is ByteSequence3;
	}

	public DocumentHandleBase GetSecondaryValue()
	{
		return secondaryValue;
	}

	public override Asn1Object GetDataHandle()
	{
		if (secondaryValue != null)
		{
			return new ItemList2(primaryValue, secondaryValue);
		}
		return new ItemList2(primaryValue);
	}
}
