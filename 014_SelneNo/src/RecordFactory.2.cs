/// <summary>
/// Chunk reader that reports 1009 as its count and builds a RecordHeader2 from bytes 0 to 5 of the
/// chunk: a big-endian 32-bit fixed-point scale factor, then a big-endian 16-bit unit code.
/// </summary>
[Label]
internal sealed class RecordFactory : IChunkReader2 {
	public RecordFactory() {
	}
	public int GetCount() {
		return 1009;
	}
	public BinaryRecord ReadChunk(byte[] a) {
		FixedPoint b = new FixedPoint((long) BigEndianConverter.ReadBigEndianUInt32(a, 0));
		ColorFormat c = (ColorFormat) BigEndianConverter.ReadBigEndianUInt16(a, 4);
		RecordHeader2 g = new RecordHeader2();
		g.SetScaleFactor(b.ToDouble());
		g.Unit = c;
		return g;
	}
}
