/// <summary>
/// Holds the values gathered for one image block behind plain getters and setters: offsets,
/// dimensions, counts, flags, a header, a payload and status flags. Nothing is checked or derived,
/// so each value stays exactly as last set. No relation between fields, such as the start offset
/// lying before the end offset, is kept.
/// </summary>
internal sealed class StreamState {
	private uint checksum;

	private ImageBlockData header;

	private byte[] payload;

	private uint startOffset;

	private uint endOffset;

	private uint width;

	private uint height;

	private uint flags;

	private uint stride;

	private uint depth;

	private uint planeCount;

	private uint colorCount;

	private uint tableSize;

	private uint dataLength;

	/// <summary>
	/// Signed, unlike the other counters, so this field can hold a negative value.
	/// </summary>
	private int index;

	private long timestamp;

	private bool isCompressed;

	private bool isReversed;

	private bool isLoaded;

	/// <summary>
	/// The only field with a non-default start value: a new instance reports enabled until
	/// SetIsEnabled(false) is called, while the other flags start false.
	/// </summary>
	private bool isEnabled = true;

	/// <summary>
	/// Leaves every field at its default apart from isEnabled: numbers start at 0, and the header
	/// and payload start at null.
	/// </summary>
	public StreamState() {
	}

	public uint GetChecksum() {
		return this.checksum;
	}

	public void SetChecksum(uint value) {
		this.checksum = value;
	}

	public ImageBlockData GetHeader() {
		return this.header;
	}

	public void SetHeader(ImageBlockData value) {
		this.header = value;
	}

	public byte[] GetPayload() {
		return this.payload;
	}

	/// <summary>
	/// Stores the caller's array itself, so later changes to that array show through GetPayload.
	/// </summary>
	public void SetPayload(byte[] value) {
		this.payload = value;
	}

	public uint GetStartOffset() {
		return this.startOffset;
	}

	public void SetStartOffset(uint value) {
		this.startOffset = value;
	}

	public uint GetEndOffset() {
		return this.endOffset;
	}

	public void SetEndOffset(uint value) {
		this.endOffset = value;
	}

	public uint GetWidth() {
		return this.width;
	}

	public void SetWidth(uint value) {
		this.width = value;
	}

	public uint GetHeight() {
		return this.height;
	}

	public void SetHeight(uint value) {
		this.height = value;
	}

	public uint GetFlags() {
		return this.flags;
	}

	public void SetFlags(uint value) {
		this.flags = value;
	}

	public uint GetStride() {
		return this.stride;
	}

	public void SetStride(uint value) {
		this.stride = value;
	}

	public uint GetDepth() {
		return this.depth;
	}

	public void SetDepth(uint value) {
		this.depth = value;
	}

	public uint GetPlaneCount() {
		return this.planeCount;
	}

	public void SetPlaneCount(uint value) {
		this.planeCount = value;
	}

	public uint GetColorCount() {
		return this.colorCount;
	}

	public void SetColorCount(uint value) {
		this.colorCount = value;
	}

	public uint GetTableSize() {
		return this.tableSize;
	}

	public void SetTableSize(uint value) {
		this.tableSize = value;
	}

	public uint GetDataLength() {
		return this.dataLength;
	}

	public void SetDataLength(uint value) {
		this.dataLength = value;
	}

	public int GetIndex() {
		return this.index;
	}

	public void SetIndex(int value) {
		this.index = value;
	}

	public long GetTimestamp() {
		return this.timestamp;
	}

	public void SetTimestamp(long value) {
		this.timestamp = value;
	}

	public bool GetIsCompressed() {
		return this.isCompressed;
	}

	public void SetIsCompressed(bool value) {
		this.isCompressed = value;
	}

	public bool GetIsReversed() {
		return this.isReversed;
	}

	public void SetIsReversed(bool value) {
		this.isReversed = value;
	}

	public bool GetIsLoaded() {
		return this.isLoaded;
	}

	public void SetIsLoaded(bool value) {
		this.isLoaded = value;
	}

	public bool GetIsEnabled() {
		return this.isEnabled;
	}

	public void SetIsEnabled(bool value) {
		this.isEnabled = value;
	}
}
