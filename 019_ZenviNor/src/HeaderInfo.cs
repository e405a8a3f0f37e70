/// <summary>
/// Holds image header values through getter and setter pairs: width, height, depth and layer
/// integers, three unsigned codes, an offset and a length, index and weight lists, and a
/// TiffDirectory2 array. No accessor validates or converts a value, and nothing ties the fields to
/// each other. Consistency, such as between offset and length, depends on the code that fills the
/// object.
/// </summary>
internal sealed class HeaderInfo
{
    private int width;
    
    private int height;
    
    private int depth;
    
    private int layer;
    
    private uint flags;
    
    private uint tag;
    
    private uint mode;
    
    private System.Collections.Generic.IList<int> indices;
    
    private System.Collections.Generic.IList<float> weights;
    
    private uint offset;
    
    private uint length;
    
    private TiffDirectory2[] entries;
    
    public int GetWidth() {
        return this.width;
    }
    
    public void SetWidth(int value) {
        this.width = value;
    }
    
    public int GetHeight() {
        return this.height;
    }
    
    public void SetHeight(int value) {
        this.height = value;
    }
    
    public int GetDepth() {
        return this.depth;
    }
    
    public void SetDepth(int value) {
        this.depth = value;
    }
    
    public int GetLayer() {
        return this.layer;
    }
    
    public void SetLayer(int value) {
        this.layer = value;
    }
    
    public uint GetFlags() {
        return this.flags;
    }
    
    public void SetFlags(uint value) {
        this.flags = value;
    }
    
    public uint GetTag() {
        return this.tag;
    }
    
    public void SetTag(uint value) {
        this.tag = value;
    }
    
    public uint GetMode() {
        return this.mode;
    }
    
    public void SetMode(uint value) {
        this.mode = value;
    }
    
    public System.Collections.Generic.IList<int> GetIndices() {
        return this.indices;
    }
    
    /// <summary>
    /// Stores the caller's list reference rather than a copy, so later changes made through either
    /// reference are seen by both; null is accepted.
    /// </summary>
    public void SetIndices(System.Collections.Generic.IList<int> value) {
        this.indices = value;
    }
    
    public uint GetLength() {
        return this.length;
    }
    
    public void SetLength(uint value) {
        this.length = value;
    }
    
    public TiffDirectory2[] GetEntries() {
        return this.entries;
    }
    
    /// <summary>
    /// Keeps the given array itself, so element changes the caller makes afterwards show up through
    /// GetEntries.
    /// </summary>
    public void SetEntries(TiffDirectory2[] value) {
        this.entries = value;
    }
    
    public uint GetOffset() {
        return this.offset;
    }
    
    public void SetOffset(uint value) {
        this.offset = value;
    }
    
    public System.Collections.Generic.IList<float> GetWeights() {
        return this.weights;
    }
    
    public void SetWeights(System.Collections.Generic.IList<float> value) {
        this.weights = value;
    }
}
