/// <summary>
/// Code-block state with no checks: setters store any value, including x1 below x0.
/// </summary>
internal sealed class CodeBlockState : ManagedDataBuffer<byte[]>
{
    /// <summary>
    /// Gets or sets the x0.
    /// </summary>
    /// <value>The x0.</value>
    public int TileX0
    {
        get { return this.tileX0; }
        set { this.tileX0 = value; }
    }
    /// <summary>
    /// Gets or sets the x1.
    /// </summary>
    /// <value>The x1.</value>
    public int TileX1
    {
        get { return this.tileX1; }
        set { this.tileX1 = value; }
    }
    /// <summary>
    /// Gets or sets the y0.
    /// </summary>
    /// <value>The y0.</value>
    public int TileY0
    {
        get { return this.tileY0; }
        set { this.tileY0 = value; }
    }
    /// <summary>
    /// Gets or sets the y1.
    /// </summary>
    /// <value>The y1.</value>
    public int TileY1
    {
        get { return this.tileY1; }
        set { this.tileY1 = value; }
    }
    /// <summary>
    /// Gets or sets the numbps.
    /// </summary>
    /// <value>The numbps.</value>
    public uint Numbps
    {
        get { return this.numbps; }
        set { this.numbps = value; }
    }
    /// <summary>
    /// Gets or sets the numlenbits.
    /// </summary>
    /// <value>The numlenbits.</value>
    public uint Numlenbits
    {
        get { return this.numlenbits; }
        set { this.numlenbits = value; }
    }
    /// <summary>
    /// Gets or sets the num new passes.
    /// </summary>
    /// <value>The num new passes.</value>
    public uint NumNewPasses
    {
        get { return this.numNewPasses; }
        set { this.numNewPasses = value; }
    }
    /// <summary>
    /// Gets or sets the num segments.
    /// </summary>
    /// <value>The num segments.</value>
    public uint NumSegmentss
    {
        // NumSegmentss, RealNumSegs and CurrentMaxSegs are set independently; nothing here keeps
        // them within Segments.Length.
        get { return this.numSegments; }
        set { this.numSegments = value; }
    }
    /// <summary>
    /// Gets or sets the real num segs.
    /// </summary>
    /// <value>The real num segs.</value>
    public uint RealNumSegs
    {
        get { return this.realNumSegs; }
        set { this.realNumSegs = value; }
    }
    /// <summary>
    /// Gets or sets the current max segs.
    /// </summary>
    /// <value>The current max segs.</value>
    public uint CurrentMaxSegs
    {
        get { return this.currentMaxSegs; }
        set { this.currentMaxSegs = value; }
    }
    /// <summary>
    /// Gets or sets the segments.
    /// </summary>
    /// <value>The segments.</value>
    public EncodedDataState[] Segments
    {
        // May be null or shorter than the counts above; callers must size it themselves.
        get { return this.segments; }
        set { this.segments = value; }
    }
    private int tileX0;
    private int tileX1;
    private int tileY0;
    private int tileY1;
    private uint numbps;
    private uint numlenbits;
    private uint numNewPasses;
    private uint numSegments;
    private uint realNumSegs;
    private uint currentMaxSegs;
    private EncodedDataState[] segments;
}
