/*
 * Reads a sort-ents-table object. The object is added to the document's object table, then the
 * body supplies its handle, xdata, reactor count and a count-prefixed list of owner handles.
 * Trailing handle references are then read until 24 bytes before the stream end. ReadExtraData
 * later splits these trailing references into reactors and name or soft-owner candidates, and
 * WriteFields writes them back in their stored order.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DictionaryRecord : DwgObjectReader
{
	private SortEntsTableObject2 sortEntsTable;

	private List<HandleEntry> records = new List<HandleEntry>();

	public DictionaryRecord(SortEntsTableObject2 xRecord, AcDbObjectType type, DimensionData readerObject)
		: base(xRecord, type, readerObject)
	{
		sortEntsTable = xRecord;
	}

	public override void ReadCommonData(CadDocument2 buffer)
	{
		buffer.GetObjectTable().Add(sortEntsTable);
	}

	public override void ReadBody()
	{
		sortEntsTable.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(sortEntsTable.XdataContainer);
		ReadBeforeFields();
		sortEntsTable.Numreactors = ReadInt();
		ReadAfterFields();
		GetHelpReader().ReadFlagValue();
		int num = ReadInt();
		for (int i = 0; i < num; i++)
		{
			sortEntsTable.GetOwnerHandles().Add(ReadObjectRef().GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
		}
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection dictionary)
	{
		// The last owner-count records become reactor handles, and the start is clamped to 0 when
		// there are fewer records. Example: 5 records and 2 owners make records 3 and 4 reactors,
		// and 0 to 2 are examined below.
		int num = records.Count - sortEntsTable.GetOwnerHandles().Count;
		if (num < 0)
		{
			num = 0;
		}
		for (; num < records.Count; num++)
		{
			HandleEntry entry = records[num];
			if (entry.GetCode() == 4)
			{
				dictionary.FindByHandle(entry.GetHandle());
			}
			sortEntsTable.GetReactorHandles().Add(entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
		}
		for (int i = 0; i < records.Count - sortEntsTable.GetOwnerHandles().Count; i++)
		{
			HandleEntry entry2 = records[i];
			// A reference that resolves to a BlockRecord3 names the table. Any other reference
			// fills SoftOwner from the first code 4 or code 12 entry.
			if (dictionary.FindByHandle(entry2.GetHandle()) is BlockRecord3)
			{
				if (entry2.GetCode() == 4 && string.IsNullOrEmpty(sortEntsTable.SortEntsTableName))
				{
					sortEntsTable.SortEntsTableName = entry2.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
				}
			}
			else
			{
				if (entry2.GetCode() == 4 && string.IsNullOrEmpty(sortEntsTable.SoftOwner))
				{
					sortEntsTable.SoftOwner = entry2.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
				}
				if (entry2.GetCode() == 12 && string.IsNullOrEmpty(sortEntsTable.SoftOwner))
				{
					// Code 12 stores an offset, so the owner is this handle minus it. For example,
					// 0x20 - 5 gives 0x1B.
					sortEntsTable.SoftOwner = (GetHandle2() - entry2.GetHandle()).ToString(ResourceStrings2.GetString(-923316904));
				}
			}
		}
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	protected override void ReadTail()
	{
		// Stops 24 bytes before the stream end, so those bytes are never read as references.
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			records.Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		foreach (HandleEntry item in records)
		{
			reader.WriteHandleEntry(item);
		}
	}

	protected virtual void ReadBeforeFields()
	{
	}

	protected virtual void ReadAfterFields()
	{
	}
}
