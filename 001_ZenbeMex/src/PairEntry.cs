/*
 * Two-part value of an ItemKey2 and a DocumentHandleBase. It is built from a two-element
 * ValueList2 or directly from both parts, and GetDataHandle turns it back into an ItemList2.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class PairEntry : DocumentHandleBase
{
	private readonly ItemKey2 entryKey;
	private readonly DocumentHandleBase entryValue;
	private PairEntry(ValueList2 seq)
	{
		int count;
		count = seq.Count; 
		// Any count other than 2 throws; element 0 goes through ItemKey2.FromObject and element 1
		// is kept as is.
		if (count != 2)
			throw new System.ArgumentException("Bad sequence size: " + count.ToString(), "seq"
			); 
		entryKey = ItemKey2.FromObject(seq[0]); 
		entryValue = seq[1]; 
	}

	public PairEntry(ItemKey2 version, DocumentHandleBase issuerAndSerialNumber)
	{
		entryKey = version ?? throw new System.ArgumentNullException("version"); 
		entryValue = issuerAndSerialNumber ?? throw new System.ArgumentNullException("issuerAndSerialNumber"); 
	}

	/// <summary>
	/// null gives null, and an existing PairEntry is returned as itself; anything else is read
	/// through ValueList2.brye.
	/// </summary>
	public static PairEntry FromObject(object obj)
	{
		if (obj == null)
			return null; 
		PairEntry entry = obj as PairEntry; 
		if (entry != null)
			return entry; 
		return new PairEntry(ValueList2.brye(obj)); 
	}

	public static PairEntry CreateFromSource(ValueSource2 source, bool isExplicit)
	{
		return new PairEntry(ValueList2.brye(source, isExplicit)); 
	}

	/// <summary>
	/// Same as CreateFromSource, but reads the list with bryf.
	/// </summary>
	public static PairEntry CreateFromPacked(ValueSource2 source, bool isExplicit)
	{
		return new PairEntry(ValueList2.bryf(source, isExplicit)); 
	}

	public ItemKey2 GetKey()
	{
		return entryKey; 
	}

	public DocumentHandleBase GetValue()
	{
		return entryValue; 
	}

	public Asn1Object ToHexValue()
	{
		return entryValue.GetDataHandle(); 
	}

	/// <summary>
	/// Builds a new ItemList2 from the key and value on every call.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(entryKey, entryValue); 
	} 
}
