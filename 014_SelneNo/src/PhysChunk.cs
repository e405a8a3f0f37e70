/*
 * Reads the pHYs chunk body as two Int32 values and one byte into a DimensionsRecord; framing and
 * trailing-byte checks stay in PngChunk.Load.
 */
using SelneNo;
using SelneNo.FileFormats.Png;

internal sealed class PhysChunk : PngChunk
{
	public PhysChunk()
	{
	}

	public override ChunkName ChunkType()
	{
		return ChunkName.pHYs;
	}

	protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
	{
		DimensionsRecord record = new DimensionsRecord();
		record.SetWidth(stream.ReadInt32());
		record.SetHeight(stream.ReadInt32());
		record.SetDepth(stream.ReadByte());
		return record;
	}
}
