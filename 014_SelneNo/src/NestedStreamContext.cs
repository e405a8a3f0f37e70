/// <summary>
/// Tracks a base CMX reader and its stream, plus an optional segment reader over a separate stream,
/// and hands out whichever pair is active. The segment pair is active only after end-reached is set
/// and BeginSegment has created a segment. EndSegment, or a new BeginSegment, disposes the current
/// segment stream. The class also carries the builder, a properties object and flags that it stores
/// without acting on them.
/// </summary>
internal sealed class NestedStreamContext {
    private readonly CmxDataReader baseReader;
    private readonly System.IO.Stream baseStream;
    private readonly CmxDocumentBuilder builder;
    private readonly CmxObjectProperties properties;
    private System.IO.Stream segmentStream;
    private CmxDataReader segmentReader;
    private bool initialized;
    private long segmentOffset;
    private bool endReached;
    private bool readOnly;
    private bool modified;
    public NestedStreamContext(CmxDataReader binaryReader, CmxDocumentBuilder callback) {
        baseReader = binaryReader;
        baseStream = binaryReader.BaseStream;
        builder = callback;
        properties = new CmxObjectProperties();
    }
    /// <summary>
    /// Both getters use the same rule, so the reader and the stream they return always belong
    /// together. If there is no segment, or end-reached is unset, the base pair is returned.
    /// </summary>
    public CmxDataReader GetActiveWriter() {
        if (IsEndReached() && HasSegment()) {
            return segmentReader;
        }
        return baseReader;
    }
    public System.IO.Stream GetActiveStream() {
        if (IsEndReached() && HasSegment()) {
            return segmentStream;
        }
        return baseStream;
    }
    public CmxDocumentBuilder GetOptions() { return builder; }
    public CmxObjectProperties GetBuffer() { return properties; }
    public bool GetInitialized() { return initialized; }
    public void SetInitialized(bool value) { initialized = value; }
    public long GetSegmentOffset() { return segmentOffset; }
    private void SetSegmentOffset(long value) { segmentOffset = value; }
    public bool IsEndReached() { return endReached; }
    public void SetEndReached(bool value) { endReached = value; }
    public bool IsReadOnly() { return readOnly; }
    public void SetReadOnly(bool value) { readOnly = value; }
    public bool HasSegment() { return segmentStream != null; }
    [Newtonsoft.Json.JsonPropertyAttribute]
    public bool Modified {
        get { return modified; }
        set { modified = value; }
    }
    public void BeginSegment(System.IO.Stream stream, long offset) {
        if (stream == null)
            return;
        // Starting a new segment first disposes the previous one, so at most one segment stream is
        // open at a time.
        if (segmentStream != null)
            EndSegment();
        segmentStream = new StreamSegment3(stream, -offset);
        segmentReader = new CmxDataReader(segmentStream);
        // The segment reader copies the base reader's unit kind, scale, measure unit and
        // float-bounds setting, so values read through either reader are interpreted alike.
        segmentReader.SetUnitKind(baseReader.GetUnitKind());
        segmentReader.SetScale(baseReader.GetScale());
        segmentReader.SetMeasureUnit(baseReader.GetMeasureUnit());
        segmentReader.SetHasFloatBounds(baseReader.GetHasFloatBounds());
        SetSegmentOffset(offset);
    }
    public void EndSegment() {
        segmentReader = null;
        if (segmentStream != null) {
            segmentStream.Dispose();
            segmentStream = null;
        }
    }
}
