/// <summary>
/// Holds a header record as a fixed set of numeric fields and writes them out as a 17-byte
/// big-endian block. The Archive constructor copies bit depth into byteOrder, color type into
/// format, height into offset, width into byteCount and interlace method into planeCount, and sets
/// both reserved bytes to zero; the parameterless constructor leaves every field at its default.
/// ToHeaderBytes writes a fixed 4-byte constant at offset 0, byteCount at 4 and offset at 8 as
/// big-endian uint values. It then writes byteOrder, format, the two reserved bytes and planeCount
/// as single bytes at 12 to 16.
/// </summary>
internal sealed class HeaderRecord : ChunkData {
	private byte byteOrder;
	private PngColorType format;
	private byte reserved1;
	private byte reserved2;
	private uint offset;
	private byte planeCount;
	private uint byteCount;

	public HeaderRecord(Archive header) {
		this.byteOrder = header.GetBitDepth();
		this.format = header.GetColorType();
		this.reserved1 = 0;
		this.reserved2 = 0;
		offset = header.GetHeight();
		byteCount = header.GetWidth();
		planeCount = header.GetInterlaceMethod();
	}

	public HeaderRecord() {
	}

	public byte GetByteOrder() {
		return this.byteOrder;
	}

	public void SetByteOrder(byte value) {
		this.byteOrder = value;
	}

	public PngColorType GetFormat() {
		return this.format;
	}

	public void SetFormat(PngColorType value) {
		this.format = value;
	}

	public byte GetReserved1() {
		return this.reserved1;
	}

	public void SetReserved1(byte value) {
		this.reserved1 = value;
	}

	public byte GetReserved2() {
		return this.reserved2;
	}

	public void SetReserved2(byte value) {
		this.reserved2 = value;
	}

	public uint GetOffset() {
		return this.offset;
	}

	public void SetOffset(uint value) {
		this.offset = value;
	}

	public byte GetPlaneCount() {
		return this.planeCount;
	}

	public void SetPlaneCount(byte value) {
		this.planeCount = value;
	}

	public uint GetByteCount() {
		return this.byteCount;
	}

	public void SetByteCount(uint value) {
		this.byteCount = value;
	}

	protected override byte[] ToHeaderBytes() {
		byte[] bytes = new byte[17];
		BigEndianConverter.PutBytes(1229472850U, bytes, 0);
		BigEndianConverter.PutBytes(this.byteCount, bytes, 4);
		BigEndianConverter.PutBytes(this.GetOffset(), bytes, 8);
		bytes[12] = this.byteOrder;
		bytes[13] = (byte)this.format;
		bytes[14] = this.reserved1;
		bytes[15] = this.reserved2;
		bytes[16] = this.planeCount;
		return bytes;
	}
}
