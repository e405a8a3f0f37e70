/// <summary>
/// Holds the values of a binary header: version numbers, a size, and many scalar and array fields
/// that callers fill after construction. The constructor sets major, minor and size, and their
/// setters are private, so these three can't change afterwards. Every other field has a public
/// getter and setter that read or assign it directly, with no validation or copying. Until a setter
/// runs, a scalar reads as zero and an array reads as null. Arrays are stored by reference, so
/// changes a caller makes to an array it passed in also show through the getter.
/// </summary>
internal sealed class FileHeader13 {
    private ushort major;
    private ushort minor;
    private uint size;
    private ushort flags;
    private uint offset;
    private uint checksum;
    /// <summary>
    /// This array and the other array fields hold no length rules of their own. Nothing here ties
    /// their sizes to the counts or to the other fields.
    /// </summary>
    private uint[] sectionOffsets;
    /// <summary>
    /// This is the only signed scalar field, so it can hold negative values from -32768 to 32767.
    /// </summary>
    private short bias;
    private ushort[] codes;
    private RecordHeader12[] segments;
    private ushort[] counts;
    private ushort width;
    private ushort height;
    private ushort depth;
    private ushort stride;
    private ushort format;
    private ushort[] indices;
    private ushort[] tags;
    private ushort[] lengths;
    private uint reserved;
    private ushort[] weights;
    private uint extent;
    private ushort kind;
    private ushort mode;
    private ushort level;
    private uint timestamp;
    private ColorSample[] entries;
    /// <summary>
    /// Only major, minor and size are set here. Everything else stays at its default until the
    /// matching setter is called.
    /// </summary>
    public FileHeader13(ushort majorVersion, ushort minorVersion, uint headerSize) {
        SetMajor(majorVersion);
        SetMinor(minorVersion);
        SetSize(headerSize);
    }
    public ushort GetMajor() {
        return major;
    }
    /// <summary>
    /// Private, so the version can be set only through the constructor. The same holds for minor
    /// and size.
    /// </summary>
    private void SetMajor(ushort value) {
        major = value;
    }
    public ushort GetMinor() {
        return minor;
    }
    private void SetMinor(ushort value) {
        minor = value;
    }
    public uint GetSize() {
        return size;
    }
    private void SetSize(uint value) {
        size = value;
    }
    public ushort GetFlags() {
        return flags;
    }
    /// <summary>
    /// Public setters like this one may be called in any order and more than once; the last value
    /// wins.
    /// </summary>
    public void SetFlags(ushort value) {
        flags = value;
    }
    public uint GetOffset() {
        return offset;
    }
    public void SetOffset(uint value) {
        offset = value;
    }
    public uint GetChecksum() {
        return checksum;
    }
    public void SetChecksum(uint value) {
        checksum = value;
    }
    public uint[] GetSectionOffsets() {
        return sectionOffsets;
    }
    /// <summary>
    /// The caller's array is kept as is, not copied.
    /// </summary>
    public void SetSectionOffsets(uint[] value) {
        sectionOffsets = value;
    }
    public short GetBias() {
        return bias;
    }
    public void SetBias(short value) {
        bias = value;
    }
    public ushort[] GetCodes() {
        return codes;
    }
    public void SetCodes(ushort[] value) {
        codes = value;
    }
    public RecordHeader12[] GetSegments() {
        return segments;
    }
    public void SetSegments(RecordHeader12[] value) {
        segments = value;
    }
    public ushort[] GetCounts() {
        return counts;
    }
    public void SetCounts(ushort[] value) {
        counts = value;
    }
    public ushort GetWidth() {
        return width;
    }
    public void SetWidth(ushort value) {
        width = value;
    }
    public ushort GetHeight() {
        return height;
    }
    public void SetHeight(ushort value) {
        height = value;
    }
    public ushort GetDepth() {
        return depth;
    }
    public void SetDepth(ushort value) {
        depth = value;
    }
    public ushort GetStride() {
        return stride;
    }
    public void SetStride(ushort value) {
        stride = value;
    }
    public ushort GetFormat() {
        return format;
    }
    public void SetFormat(ushort value) {
        format = value;
    }
    public ushort[] GetIndices() {
        return indices;
    }
    public void SetIndices(ushort[] value) {
        indices = value;
    }
    public ushort[] GetTags() {
        return tags;
    }
    public void SetTags(ushort[] value) {
        tags = value;
    }
    public ushort[] GetLengths() {
        return lengths;
    }
    public void SetLengths(ushort[] value) {
        lengths = value;
    }
    public uint GetReserved() {
        return reserved;
    }
    public void SetReserved(uint value) {
        reserved = value;
    }
    public ushort[] GetWeights() {
        return weights;
    }
    public void SetWeights(ushort[] value) {
        weights = value;
    }
    public uint GetExtent() {
        return extent;
    }
    public void SetExtent(uint value) {
        extent = value;
    }
    public ushort GetKind() {
        return kind;
    }
    public void SetKind(ushort value) {
        kind = value;
    }
    public ushort GetMode() {
        return mode;
    }
    public void SetMode(ushort value) {
        mode = value;
    }
    public ushort GetLevel() {
        return level;
    }
    public void SetLevel(ushort value) {
        level = value;
    }
    public uint GetTimestamp() {
        return timestamp;
    }
    public void SetTimestamp(uint value) {
        timestamp = value;
    }
    public ColorSample[] GetEntries() {
        return entries;
    }
    public void SetEntries(ColorSample[] value) {
        entries = value;
    }
}
