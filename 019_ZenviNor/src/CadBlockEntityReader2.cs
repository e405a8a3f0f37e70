/*
 * Reads and writes a block-begin entity and gathers the entities that belong to its block. The
 * header step stores the block's hex handle, a hard-ownership reference to the block table, the
 * base point, the name and the xref path, and writing emits the same fields in the same order.
 * After all objects are loaded, ReadExtraData walks the collection from this entity onward and
 * passes each member of the block into the shared block entity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Classes;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CadBlockEntityReader2 : CadBlockNameHandler
{
	private int blockCode;
	private bool isClosed;
	private long endOffset;
	public int GetBlockCode()
	{
		return this.blockCode;
	}
	public void SetBlockCode(int value)
	{
		this.blockCode = value;
	}
	public bool GetIsClosed()
	{
		return this.isClosed;
	}
	public void SetIsClosed(bool value)
	{
		this.isClosed = value;
	}
	public long GetEndOffset()
	{
		return this.endOffset;
	}
	private void SetEndOffset(long value)
	{
		this.endOffset = value;
	}
	public override void ReadBody()
	{
		SetEndOffset(-GetHandle2() - (GetOwnerHandle() + 1073741824L));
		ReadEntityHeader();
	}
	public override void Process(BitWriter5 streamContainer)
	{
		WriteEntityHeader(streamContainer);
	}
	public override void ReadExtraData(EntityCollection container)
	{
		base.ReadExtraData(container);
		// nestingCount tracks nested block starts and drops to -1 only at the block-name object
		// that closes this block, which ends the scan. Example: own start, a line (added), a
		// nested start (count 1), its members (skipped), its end (count 0), own end (count -1,
		// stop).
		int nestingCount = 0;
		bool startFinded = false;
		foreach (DwgObjectReader entity in container)
		{
			if (!startFinded)
			{
				if (entity.GetHandle2() == GetHandle2())
				{
					startFinded = true;
				}
			}
			else if (startFinded)
			{
				// At depth zero the closing object supplies the end-block handle and, when its
				// first reference resolves to a layer record, the end-block layer name.
				if (nestingCount == 0 && entity is BlockNameObject)
				{
					LayerRecord3 layer;
					BlockNameObject endBlockOwnerObject = (BlockNameObject)entity;
					GetBlockEntity().EndBlockHandle = endBlockOwnerObject.GetBlockNameEntity().ObjectHandle;
					layer = container.FindByHandle(endBlockOwnerObject.GetReferences()[0].GetHandle()) as LayerRecord3;
					if (layer != null)
					{
						GetBlockEntity().EndBlockLayerName = layer.GetLayerTable().Name;
					}
				}
				if (entity is CadBlockNameHandler)
				{
					if (nestingCount == 0)
					{
						entity.ReadBlockEntity(GetBlockEntity());
					}
					nestingCount++;
				}
				else if (entity is BlockNameObject)
				{
					nestingCount--;
				}
				else
				{
					// Attributes, sequence ends and vertices are never added directly, and nothing
					// inside a nested block is added here.
					if (IsSkippedEntity(entity) || nestingCount > 0)
					{
						continue;
					}
					entity.ReadBlockEntity(GetBlockEntity());
				}
				if (nestingCount == -1)
				{
					break;
				}
			}
		}
	}
	protected override bool OnReadHeader(byte endFlag, short blockTypeValue, double elevation, double reserved)
	{
		long referencePointer = GetHandle2();
		GetBlockEntity().BlockHandle = referencePointer.ToString("X0");
		HandleEntry HardOwnershipReference = new HandleEntry();
		HardOwnershipReference.SetCode(5);
		HardOwnershipReference.SetHandle(reader2.arlx(GetBlockCode(), SymbolTableKind.BLOCK_TABLE));
		References.Add(HardOwnershipReference);
		ReadPoint2DInto(GetBlockEntity().BasePoint);
		GetBlockEntity().BasePoint.Z = elevation;
		// Bit 0x4 gates the name and bit 0x2 the xref path; with value 6 both are read, name
		// first, matching the order WriteHeader uses.
		if ((blockTypeValue & 0x4) > 0)
		{
			GetBlockEntity().Name = ReadStringValue(GetEncoding());
		}
		if ((blockTypeValue & 0x2) > 0)
		{
			GetBlockEntity().XRefPathName = ReadStringValue(GetEncoding());
		}
		return true;
	}
	protected override bool WriteHeader(BitWriter5 streamContainer, byte endFlag, short blockTypeValue, double repetitionHeight, double reserved)
	{
		reader.WritePoint2DCoords(GetBlockEntity().BasePoint);
		if ((blockTypeValue & 0x4) > 0)
		{
			reader.WriteName(GetBlockEntity().Name);
		}
		if ((blockTypeValue & 0x2) > 0)
		{
			reader.WriteName(GetBlockEntity().XRefPathName);
		}
		return true;
	}
	private static bool IsSkippedEntity(DwgObjectReader entity)
	{
		if (entity is AttribEntityHandler || entity is SeqendEntityWrapper || entity is PolylineVertexHandler)
		{
			return true;
		}
		return entity is VertexHandler;
	}
}
