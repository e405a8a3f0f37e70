/*
 * Reads and writes a UCS table object in a DWG stream. ReadBody stores the handle as formatted
 * text and reads extended data, then reads object references until 24 bytes remain in the stream.
 * ReadExtraData resolves code-4 references into the soft owner. ReadCommonData copies that owner,
 * with the handle, into the document's UCS table group codes. Process writes xdata, two zero
 * integers around the hooks, and then the collected entries.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using System.Collections.Generic;

internal class UcsTableRecord : DwgObjectReader
{
	private CadUcsTableObject ucsTable;

	private List<HandleEntry> entries;

	public UcsTableRecord(CadUcsTableObject table, AcDbObjectType objectType, DimensionData data)
		: base((CadTableObject)table, objectType, data)
	{
		ucsTable = table;
		SetEntries(new List<HandleEntry>());
	}

	public override void ReadExtraData(EntityCollection tableBuilder)
	{
		HandleEntry entry = default(HandleEntry);
		foreach (HandleEntry item in GetEntries())
		{
			entry = item;
			// Only entries with code 4 count; if several exist, the last one sets the soft owner.
			if (entry.GetCode() != 4)
			{
				continue;
			}
			DwgObjectReader owner = tableBuilder.FindByHandle(entry.GetHandle());
			CadUcsTableObject cadUcsTableObject = ucsTable;
			string softOwner;
			if (owner != null)
			{
				// The owner handle is written as uppercase hex, e.g. 31 becomes 1F; an unresolved
				// handle gets a fixed resource string instead.
				softOwner = owner.GetHandle2().ToString("X");
			}
			else
			{
				softOwner = ResourceStrings2.GetString(-923332216);
			}
			cadUcsTableObject.SoftOwner = softOwner;
		}
	}

	public CadUcsTableObject GetUcsTable()
	{
		return ucsTable;
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	public override void ReadBody()
	{
		long handle = base.GetHandle2();
		ucsTable.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(ucsTable.XdataContainer);
		OnPrepareWrite();
		ReadInt();
		OnReadFields();
		OnSetupFields();
		ReadInt();
		ReadTail();
	}

	public override void Process(BitWriter5 writer)
	{
		reader.WriteXData(ucsTable.XdataContainer);
		OnWriteFields();
		reader.WriteInteger(0);
		OnFinalize();
		reader.WriteInteger(0);
		WriteFields(writer);
	}

	public override void ReadCommonData(CadDocument2 handle)
	{
		// SoftOwner is copied as currently set, so ReadExtraData must run first for the resolved
		// owner to appear here.
		handle.GetUcsList().CadSymbolTableGroupCodes.Init();
		handle.GetUcsList().CadSymbolTableGroupCodes.ObjectHandle = ucsTable.ObjectHandle;
		handle.GetUcsList().CadSymbolTableGroupCodes.SoftOwner = ucsTable.SoftOwner;
	}

	protected virtual void OnPrepareWrite()
	{
	}

	protected virtual void OnWriteFields()
	{
	}

	protected virtual void OnReadFields()
	{
	}

	protected virtual void OnSetupFields()
	{
	}

	protected virtual void OnFinalize()
	{
	}

	protected override void ReadTail()
	{
		// Each reference read must advance the position, since the loop only stops 24 bytes before
		// the stream's end.
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			GetEntries().Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		HandleEntry rawValue = default(HandleEntry);
		// Entries are written in the order they were read.
		foreach (HandleEntry item in GetEntries())
		{
			rawValue = item;
			reader.WriteHandleEntry(rawValue);
		}
	}
}
