/*
 * Reads and writes a block table object in a bit stream, then resolves its links once all objects
 * are loaded. ReadBody fills the table's handle and extended data and collects the trailing object
 * references into the owned list. ReadExtraData later looks those references up to set the soft
 * owner, and ReadCommonData copies the handle and soft owner into the document's block records.
 * Process writes the table back in the same field order, with the owned references last.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class BlockTableHandler : DwgObjectReader
{
	private readonly CadBlockTableObject blockTable;

	private List<HandleEntry> ownedObjects;

	public BlockTableHandler(CadBlockTableObject table, AcDbObjectType objectType, DimensionData data)
		: base(table, objectType, data)
	{
		blockTable = table;
		SetOwnedObjects(new List<HandleEntry>());
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		foreach (HandleEntry item in GetOwnedObjects())
		{
			// Only references with code 4 are used, and when there are several, the last one
			// decides SoftOwner.
			if (item.GetCode() != 4)
			{
				continue;
			}
			DwgObjectReader owner = entities.FindByHandle(item.GetHandle());
			CadBlockTableObject table = blockTable;
			string softOwner;
			if (owner != null)
			{
				// A found owner is stored as an uppercase hexadecimal handle; a missing one falls
				// back to a fixed resource string.
				softOwner = owner.GetHandle2().ToString("X");
			}
			else
			{
				softOwner = ResourceStrings2.GetString(-923332216);
			}
			table.SoftOwner = softOwner;
		}
	}

	public CadBlockTableObject GetBlockTable()
	{
		return this.blockTable;
	}

	protected List<HandleEntry> GetOwnedObjects()
	{
		return this.ownedObjects;
	}

	protected void SetOwnedObjects(List<HandleEntry> value)
	{
		ownedObjects = value;
	}

	public override void ReadBody()
	{
		blockTable.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(blockTable.XdataContainer);
		ReadBlockPrefix();
		// The integers read here are not kept, and Process writes 0 in their place.
		ReadInt();
		ReadBlockEntries();
		ReadBlockSuffix();
		ReadInt();
		ReadTail();
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetBlockRecords().CadSymbolTableGroupCodes.Init();
		document.GetBlockRecords().CadSymbolTableGroupCodes.ObjectHandle = GetBlockTable().ObjectHandle;
		document.GetBlockRecords().CadSymbolTableGroupCodes.SoftOwner = GetBlockTable().SoftOwner;
	}

	public override void Process(BitWriter5 output)
	{
		reader.WriteXData(blockTable.XdataContainer);
		WriteBlockPrefix();
		reader.WriteInteger(0);
		WriteBlockSuffix();
		reader.WriteInteger(0);
		WriteFields(output);
	}

	protected virtual void ReadBlockPrefix()
	{
	}

	protected virtual void ReadBlockEntries()
	{
	}

	protected virtual void ReadBlockSuffix()
	{
	}

	protected override void ReadTail()
	{
		int trailerSize = 24;
		// References are collected until 24 units before the stream end; with a length of 100, the
		// loop stops once the position reaches 76.
		while (GetPosition() < GetStream().GetLength() - trailerSize)
		{
			GetOwnedObjects().Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 output)
	{
		foreach (HandleEntry item in GetOwnedObjects())
		{
			reader.WriteHandleReference(item);
		}
	}

	protected virtual void WriteBlockPrefix()
	{
	}

	protected virtual void WriteBlockSuffix()
	{
	}
}
