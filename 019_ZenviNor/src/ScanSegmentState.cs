/// <summary>
/// Plain holder of per-segment scan state. The setters store the given references without copying
/// or validating them.
/// </summary>
internal sealed class ScanSegmentState
{

    #region Private Fields

    private EntryTable6 context;
    /// <summary>
    /// Held by reference, so writes by any holder of this array are seen through this state.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// The offset into the buffer is not checked against the buffer's length here.
    /// </summary>
    private int offset;
    /// <summary>
    /// A single byte of status, stored as given, with no meaning enforced by this class.
    /// </summary>
    private byte status;
    /// <summary>
    /// The segments array is shared, not copied.
    /// </summary>
    private ColorTableData[] segments;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// get the context
    /// </summary>
    public EntryTable6 GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// set the context
    /// </summary>
    /// <param name="value">Context to set.</param>
    public void SetContext(EntryTable6 value)
    {
        this.context = value;
    }



    /// <summary>
    /// get the buffer
    /// </summary>
    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    /// <summary>
    /// set the buffer
    /// </summary>
    /// <param name="value">Buffer to set.</param>
    public void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }
    /// <summary>
    /// get the offset
    /// </summary>
    public int GetOffset()
    {
        return this.offset;
    }

    /// <summary>
    /// set the offset
    /// </summary>
    /// <param name="value">Offset to set.</param>
    public void SetOffset(int value)
    {
        this.offset = value;
    }

    /// <summary>
    /// get the status
    /// </summary>
    public byte GetStatus()
    {
        return this.status;
    }

    /// <summary>
    /// set the status
    /// </summary>
    /// <param name="value">Status to set.</param>
    public void SetStatus(byte value)
    {
        this.status = value;
    }

    /// <summary>
    /// get the segments
    /// </summary>
    public ColorTableData[] GetSegments()
    {
        return this.segments;
    }

    /// <summary>
    /// set the segments
    /// </summary>
    /// <param name="value">Segments to set.</param>
    public void SetSegments(ColorTableData[] value)
    {
        this.segments = value;
    }
    #endregion Public Properties

}
