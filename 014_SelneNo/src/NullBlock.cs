/*
 * Stands in for a raw data buffer with no data: no element type, empty bounds, and range requests
 * that do nothing.
 */
using SelneNo;

/// <summary>
/// Represents an empty raw data buffer.
/// </summary>
internal sealed class NullBlock : RawDataBuffer
{
    public NullBlock(MemoryTracker tracker)
        : base(tracker)
    {
    }

    public override System.Type GetElementType2()
    {
        return null;
    }

    /// <summary>
    /// Requests to apply a range are ignored because there is no data.
    /// </summary>
    protected override void ApplyRange(long offset, long count)
    {
    }

    public override Rectangle GetBounds()
    {
        return Rectangle.Empty;
    }
}
