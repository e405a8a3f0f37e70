/// <summary>
/// Holds a block's scalar dimensions and counters plus four uint arrays, each exposed through a
/// plain get/set method pair with no validation or derived values. Nothing ties the fields
/// together: setting size, count or stride does not resize or check the arrays, so callers must
/// keep them consistent themselves.
/// </summary>
internal sealed class BlockHeader2
{
    private uint width;
    private uint height;
    private uint depth;
    private uint stride;
    private uint offset;
    private uint size;
    private uint limit;
    private uint count;
    private uint flags;
    /// <summary>
    /// Unlike the other scalars, mode is signed, so it can hold negative values.
    /// </summary>
    private int mode;
    /// <summary>
    /// The array setters store the caller's reference and the getters return the stored array
    /// itself, so writes through either reference are seen by both.
    /// </summary>
    private uint[] values;
    private uint[] weights;
    private uint[] indices;
    private uint[] buckets;

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    public uint GetWidth() => width;
    public void SetWidth(uint value) => this.width = value;

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    public uint GetHeight() => height;
    public void SetHeight(uint value) => this.height = value;

    public uint GetDepth() => depth;
    public void SetDepth(uint value) => this.depth = value;

    public uint GetStride() => stride;
    public void SetStride(uint value) => this.stride = value;

    public uint GetOffset() => offset;
    public void SetOffset(uint value) => this.offset = value;

    public uint GetSize() => size;
    public void SetSize(uint value) => this.size = value;

    public uint GetLimit() => limit;
    public void SetLimit(uint value) => this.limit = value;

    public uint GetCount() => count;
    public void SetCount(uint value) => this.count = value;

    public uint[] GetValues() => values;
    public void SetValues(uint[] value) => this.values = value;
    public uint[] GetWeights() => weights;
    public void SetWeights(uint[] value) => this.weights = value;
    public uint GetFlags() => flags;
    public void SetFlags(uint value) => this.flags = value;

    public int GetMode() => mode;
    public void SetMode(int value) => this.mode = value;
    public uint[] GetIndices() => indices;
    public void SetIndices(uint[] value) => this.indices = value;
    public uint[] GetBuckets() => buckets;
    public void SetBuckets(uint[] value) => this.buckets = value;
}
