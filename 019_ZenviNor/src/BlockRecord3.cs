/*
 * Reads and writes a block record table entry from a bit stream and fills a CadBlockTableObject.
 * ReadBody reads the header fields in a fixed order, with empty virtual hooks at set points, and
 * ReadTail then gathers the trailing object references into the entity list. Once the shared
 * EntityCollection is filled, ReadExtraData uses that list to find the block's name entity, copy
 * the record's properties onto it, pass it the contained entities, and link the end block, layout
 * and owning block table. Process writes the same layout back with fixed default values.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

internal class BlockRecord3 : DwgObjectReader
{
	protected CadBlockTableObject TableObject;
	private readonly Cad3DPoint basePoint;
	private string xRefPath;
	protected string description;
	protected int entryCount;
	/// <summary>
	/// Object references in stream order. ReadExtraData and WriteFields walk this list, so its
	/// order decides which code-3 entry becomes the block name.
	/// </summary>
	private List<HandleEntry> entities;
	private CadLayout layout;
	private bool isXRef;
	private bool isLoaded;

	public BlockRecord3(CadBlockTableObject tableObject, AcDbObjectType objectType, DimensionData data) : base(tableObject, objectType, data)
	{
		TableObject = tableObject;
		basePoint = new Cad3DPoint();
		SetEntities(new List<HandleEntry>());
		entryCount = 0;
	}

	public CadBlockTableObject GetTableObject()
	{
		return TableObject;
	}

	public Cad3DPoint GetBasePoint()
	{
		return basePoint;
	}

	public string GetXRefPath()
	{
		return xRefPath;
	}

	protected List<HandleEntry> GetEntities()
	{
		return entities;
	}

	protected void SetEntities(List<HandleEntry> value)
	{
		entities = value;
	}

	public CadLayout GetLayout()
	{
		return layout;
	}

	public void SetLayout(CadLayout value)
	{
		layout = value;
	}

	public bool IsXRef()
	{
		return isXRef;
	}

	protected void SetXRef(bool value)
	{
		isXRef = value;
	}

	protected bool IsLoaded()
	{
		return isLoaded;
	}

	protected void SetLoaded(bool value)
	{
		isLoaded = value;
	}

	public override void ReadBody()
	{
		TableObject.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(TableObject.XdataContainer);
		ReadHeaderExtras();
		TableObject.Numreactors = ReadInt();
		ReadSubHeader();
		TableObject.BlockName = ReadText();
		// These reads must follow the stream order exactly. This bit, the flags value and the bit
		// after it only move the position forward and are not kept.
		ReadBit();
		ReadFlags();
		ReadBit();
		GetTableObject().StorageFlag = GetHelpReader().ReadStorageFlag();
		GetTableObject().IsAnonymous = ReadBit();
		GetTableObject().HasAttDefs = ReadBit();
		// The xref bit is kept both on the table object and locally, because ReadExtraData checks
		// the local copy to decide whether to pull contained entities into the block.
		bool xRef = ReadBit();
		GetTableObject().BlockIsXRef = xRef;
		SetXRef(xRef);
		SetLoaded(ReadBit());
		ReadAfterFlags();
		ApplyXRefState(IsXRef());
		Read3DPointInto(basePoint);
		xRefPath = ReadText();
		ReadAfterXRef();
		ReadReactorCount();
		ReadTail();
	}

	/// <summary>
	/// Writes the fields in the same order ReadBody reads them, but with fixed values: zero
	/// reactors, zero flags and false bits. It also resets the local xref and loaded state, so
	/// after a call IsXRef returns false even for a record that was read as an xref.
	/// </summary>
	public override void Process(BitWriter5 writer)
	{
		reader.WriteXData(TableObject.XdataContainer);
		WriteHeaderExtras();
		reader.WriteInteger(0);
		WriteSubHeader();
		WriteText(TableObject.BlockName);
		reader.WriteFlag(false);
		WriteFlags(0);
		reader.WriteFlag(false);
		GetHelpWriter().WriteStorageFlag(false);
		reader.WriteFlag(false);
		reader.WriteFlag(false);
		SetXRef(false);
		reader.WriteFlag(IsXRef());
		SetLoaded(false);
		reader.WriteFlag(IsLoaded());
		WriteAfterFlags();
		WriteXRefState(IsXRef());
		reader.WritePoint3D(basePoint);
		WriteText(xRefPath);
		WriteAfterXRef();
		WriteZeroReactors();
		WriteFields(writer);
	}

	/// <summary>
	/// Returns the first entry with code 3 and a nonzero handle that resolves to a
	/// CadBlockNameHandler, after copying the record's properties onto it. Entries that do not
	/// resolve are skipped, and null is returned when nothing matches.
	/// </summary>
	protected CadBlockNameHandler ResolveBlock(EntityCollection collection)
	{
		CadBlockNameHandler result = null;
		foreach (HandleEntry entry in GetEntities())
		{
			if (entry.GetCode() != 3 || entry.GetHandle() == 0L)
			{
				continue;
			}
			CadBlockNameHandler handler = collection.FindByHandle(entry.GetHandle()) as CadBlockNameHandler;
			if (handler == null) continue;
			handler.GetBlockEntity().BasePoint = GetBasePoint();
			handler.GetBlockEntity().XRefPathName = GetXRefPath();
			handler.GetBlockEntity().Description = description;
			TableObject.BlockName = handler.GetBlockEntity().Name;
			handler.GetBlockEntity().SoftOwner = TableObject.ObjectHandle;
			result = handler;
			break;
		}
		return result;
	}

	/// <summary>
	/// These read hooks are empty here. ReadBody calls each one once at its named point, so an
	/// override that reads extra fields keeps the stream in step.
	/// </summary>
	protected virtual void ReadHeaderExtras()
	{
	}

	protected virtual void ReadSubHeader()
	{
	}

	protected virtual void ReadAfterFlags()
	{
	}

	protected virtual void ApplyXRefState(bool xRef)
	{
	}

	protected virtual void ReadAfterXRef()
	{
	}

	protected virtual void ReadReactorCount()
	{
	}

	protected virtual void WriteHeaderExtras()
	{
	}

	protected virtual void WriteSubHeader()
	{
	}

	protected virtual void WriteAfterFlags()
	{
	}

	protected virtual void WriteXRefState(bool xRef)
	{
	}

	protected virtual void WriteAfterXRef()
	{
	}

	protected virtual void WriteZeroReactors()
	{
	}

	protected override void ReadTail()
	{
		// References are read until fewer than 24 bits remain. For a 1000-bit stream the loop
		// stops once the position reaches 976, so the last 24 bits are never read as a reference.
		int trailerBits = 24;
		while (GetPosition() < GetStream().GetBitLength() - trailerBits)
		{
			GetEntities().Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		foreach (HandleEntry entry in GetEntities())
		{
			reader.WriteObjectRef(entry);
		}
	}

	protected virtual int GetReactorCount()
	{
		return ReadInt();
	}

	protected virtual short ReadFlags()
	{
		return ReadShort();
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	protected virtual void WriteCount(int count)
	{
		reader.WriteInteger(count);
	}

	protected virtual void WriteFlags(short flags)
	{
		reader.WriteSmallInt(flags);
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	protected void ApplyBlockProperties(CadBlockNameHandler handler)
	{
		handler.GetBlockEntity().BasePoint = GetBasePoint();
		handler.GetBlockEntity().XRefPathName = GetXRefPath();
		handler.GetBlockEntity().Description = description;
		TableObject.BlockName = handler.GetBlockEntity().Name;
		handler.GetBlockEntity().SoftOwner = TableObject.ObjectHandle;
	}

	/// <summary>
	/// Resolves one entry by its relative handle and applies the first case that matches. An
	/// end-block object links to the block entity when a handler exists. Otherwise, a code-5 entry
	/// with a nonzero handle sets the layout pointer. Otherwise, a block table becomes the table
	/// object's soft owner. An end block found with a null handler falls through to the later
	/// cases.
	/// </summary>
	protected void LinkEndBlock(EntityCollection collection, HandleEntry entry, CadBlockNameHandler handler)
	{
		BlockNameObject endBlock;
		DwgObjectReader target;
		long handle;
		handle = ComputeRelativeHandle(entry);
		target = collection.FindByHandle(handle);
		endBlock = target as BlockNameObject;
		if (endBlock != null && handler != null)
		{
			handler.GetBlockEntity().EndBlockHandle = endBlock.GetBlockNameEntity().ObjectHandle;
			handler.GetBlockEntity().EndBlockLayerName = endBlock.GetBlockNameEntity().LayerName;
			handler.GetBlockEntity().CadEndBlockNameEntity = endBlock.GetBlockNameEntity();
			return;
		}
		if (entry.GetCode() == 5 && entry.GetHandle() != 0L)
		{
			LayoutRecord layoutRecord = target as LayoutRecord;
			TableObject.HardPointerToLayout = layoutRecord != null ? layoutRecord.GetLayout().ObjectHandle : ResourceStrings2.GetString(-923332216);
			return;
		}
		BlockTableHandler blockTable = target as BlockTableHandler;
		if (blockTable != null)
		{
			TableObject.SoftOwner = blockTable.GetBlockTable().ObjectHandle;
		}
	}

	public override void ReadExtraData(EntityCollection collection)
	{
		CadBlockNameHandler handler;
		int index;
		HandleEntry entry;
		var remaining = new List<HandleEntry>(GetEntities());
		handler = null;
		for (index = 0; index < GetEntities().Count; index++)
		{
			entry = GetEntities()[index];
			if (entry.GetCode() == 3 && entry.GetHandle() != 0L)
			{
				handler = collection.FindByHandle(entry.GetHandle()) as CadBlockNameHandler;
				if (handler != null)
				{
					ApplyBlockProperties(handler);
					// Only the entries after the matched one count as contained entities. For [A,
					// B, C, D] with B matched at index 1, RemoveRange(0, 2) leaves [C, D].
					remaining.RemoveRange(0, index + 1);
					break;
				}
			}
		}
		if (handler != null)
		{
			// Contained entities go to the block only when the record is neither an xref nor
			// loaded. Name and end-block objects among them are skipped.
			if (!IsXRef() && !IsLoaded())
			{
				foreach (DwgObjectReader item in collection.GetView().ResolveEntries(remaining, GetHandle2(), false))
				{
					if (!(item is CadBlockNameHandler) && !(item is BlockNameObject))
					{
						item.ReadBlockEntity(handler.GetBlockEntity());
					}
				}
			}
		}
		// Every entry passes through LinkEndBlock, including the matched name entry and any
		// entries before it.
		foreach (HandleEntry linked in GetEntities())
		{
			LinkEndBlock(collection, linked, handler);
		}
		OnEntitiesLinked(collection);
	}

	protected virtual void OnEntitiesLinked(EntityCollection collection)
	{
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetBlockRecords().Add(TableObject);
	}
}
