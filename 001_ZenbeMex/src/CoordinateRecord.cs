/// <summary>
/// Reads integers from the byte data at the given offset into public fields and gives the base an
/// eight-byte span.
/// </summary>
internal sealed class CoordinateRecord : TagRecord {
	protected internal CoordinateRecord(int tag, byte[] data, int offset, int size) : base(tag, data, offset, offset + 8) {
		Value1 = BinaryRecord.ReadInt(data, offset);
		Value2 = BinaryRecord.ReadInt(data, offset + 4);
		Value3 = BinaryRecord.ReadInt(data, offset + 4);
	}

	public int Value1;
	public int Value2;
	public int Value3;
}
