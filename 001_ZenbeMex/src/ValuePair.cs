/*
 * Holds a ContainerData and a KeyInfo, built either directly from two non-null values or by
 * parsing a two-entry ValueList2. GetDataHandle turns the pair back into a new ItemList2 on each
 * call.
 */
using System;

internal sealed class ValuePair : DocumentHandleBase
{
	private readonly ContainerData container;

	private readonly KeyInfo keyInfo;

	private ValuePair(ValueList2 list)
	{
		int num = list.Count;
		// Exactly two entries are required, and the thrown message ends with the actual count, for
		// example 3 for a three-entry list.
		if (num != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + num, StringTable.cgza(1245999229));
		}
		container = ContainerData.akna(list[0]);
		keyInfo = KeyInfo.cjdi(list[1]);
	}

	public ValuePair(ContainerData container, KeyInfo keyInfo)
	{
		this.container = container ?? throw new ArgumentNullException(StringTable.cgza(1245999210));
		this.keyInfo = keyInfo ?? throw new ArgumentNullException(StringTable.cgza(1245999207));
	}

	public static ValuePair FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing ValuePair is returned as is; anything else is parsed through ValueList2.brye
		// and must then hold two entries.
		ValuePair pair = obj as ValuePair;
		if (pair != null)
		{
			return pair;
		}
		return new ValuePair(ValueList2.brye(obj));
	}

	public static ValuePair FromSource(ValueSource2 source, bool explicitTag)
	{
		return new ValuePair(ValueList2.brye(source, explicitTag));
	}

	public static ValuePair FromSourceAlt(ValueSource2 source, bool explicitTag)
	{
		return new ValuePair(ValueList2.bryf(source, explicitTag));
	}

	public ContainerData GetFirst()
	{
		return container;
	}

	public KeyInfo GetSecond()
	{
		return keyInfo;
	}

	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(container, keyInfo);
	}
}
