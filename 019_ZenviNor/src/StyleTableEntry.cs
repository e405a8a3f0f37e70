/*
 * Reads and writes the style table object. ReadBody sets the object handle and reads extended data
 * and two integers, and then ReadTail collects object references from the rest of the stream.
 * ReadExtraData later resolves those references to set the soft owner, and ReadCommonData copies
 * the handle and the soft owner into the document's style group codes. Process writes in the same
 * order, with zero for both integers.
 */
using System.Text;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class StyleTableEntry : DwgObjectReader
{
	private readonly CadStyleTableObject styleTable;

	private System.Collections.Generic.List<HandleEntry> pendingEntries;

	public StyleTableEntry(CadStyleTableObject styleTable, AcDbObjectType objectType, DimensionData data)
		: base(styleTable, objectType, data)
	{
		this.styleTable = styleTable;
		SetPendingEntries(new System.Collections.Generic.List<HandleEntry>());
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		foreach (HandleEntry entry in GetPendingEntries())
		{
			// Only references with code 4 set the soft owner, and if several do, the last one
			// wins.
			if (entry.GetCode() != 4)
			{
				continue;
			}
			DwgObjectReader owner = entities.FindByHandle(entry.GetHandle());
			// The handle is written as uppercase hex, so 255 becomes FF; an unresolved handle uses
			// a stored fallback string.
			string softOwner = (owner == null) ? ResourceStrings2.GetString(-923332216) : owner.GetHandle2().ToString("X");
			styleTable.SoftOwner = softOwner;
		}
	}

	public CadStyleTableObject GetStyleTable()
	{
		return styleTable;
	}

	protected System.Collections.Generic.List<HandleEntry> GetPendingEntries()
	{
		return pendingEntries;
	}

	protected void SetPendingEntries(System.Collections.Generic.List<HandleEntry> entries)
	{
		pendingEntries = entries;
	}

	public override void ReadBody()
	{
		long handle = GetHandle2();
		styleTable.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(styleTable.XdataContainer);
		OnBeforeWrite();
		ReadInt();
		OnAfterWrite();
		ReadInt();
		ReadTail();
	}

	public override void Process(BitWriter5 writer)
	{
		reader.WriteXData(styleTable.XdataContainer);
		OnPreProcess();
		reader.WriteInteger(0);
		OnPostProcess();
		reader.WriteInteger(0);
		WriteFields(writer);
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetStyles().CadSymbolTableGroupCodes.Init();
		CadSymbolTableGroupCodes groupCodes = document.GetStyles().CadSymbolTableGroupCodes;
		groupCodes.ObjectHandle = styleTable.ObjectHandle;
		// Both values are set by ReadBody and ReadExtraData, so this must run after them.
		document.GetStyles().CadSymbolTableGroupCodes.SoftOwner = styleTable.SoftOwner;
	}

	protected virtual void OnBeforeWrite()
	{
	}

	protected virtual void OnAfterWrite()
	{
	}

	protected override void ReadTail()
	{
		// The last 24 bytes are left unread. Every reference before them is appended to the same
		// list, so a repeated read adds to it.
		int trailerSize = 24;
		while (GetPosition() < GetStream().GetLength() - trailerSize)
		{
			GetPendingEntries().Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		foreach (HandleEntry entry in GetPendingEntries())
		{
			reader.WriteHandle(entry);
		}
	}

	protected virtual void OnPreProcess()
	{
	}

	protected virtual void OnPostProcess()
	{
	}
}
