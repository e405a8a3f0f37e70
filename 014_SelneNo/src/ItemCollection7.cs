/*
 * A non-generic list of dimension records, backed by a typed List, that also carries one block
 * record as metadata. Clone builds a new collection that holds the same record objects and a
 * cloned copy of the metadata.
 */
using SelneNo;
using System;
using System.Collections;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class ItemCollection7 : NonGenericList, ICloneable
{
	private readonly List<CadDimensionRecord> items;

	private CadBlockRecord metadata;

	public ItemCollection7()
		: base((IList)new List<CadDimensionRecord>())
	{
		// The base class holds the list that was passed to it. This cast gets back that same
		// object, so items and the base list view always share one list.
		items = (List<CadDimensionRecord>)list;
		metadata = new CadBlockRecord();
	}

	public CadBlockRecord GetMetadata()
	{
		return this.metadata;
	}

	public void SetMetadata(CadBlockRecord value)
	{
		this.metadata = value;
	}

	public object Clone()
	{
		ItemCollection7 copy = new ItemCollection7();
		// ToArray copies only the references, so the clone and the original share the same record
		// objects.
		copy.AddItems(items.ToArray());
		copy.metadata = (CadBlockRecord)metadata.Clone();
		return copy;
	}

	public void AddItems(CadDimensionRecord[] records)
	{
		// List.AddRange throws ArgumentNullException when records is null.
		items.AddRange(records);
	}
}
