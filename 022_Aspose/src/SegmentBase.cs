/// <summary>
/// Abstract bounded element that stores scale, bounds and reader and starts in status None; the
/// constructor leaves channels unset.
/// </summary>
internal abstract class SegmentBase : BoundedElement
{
    protected ReaderBase reader;
    protected SegmentStatus status;
    protected float scale;
    protected ChannelSet2 channels;
    protected SegmentBase(float scale, FloatRectangle bounds, ReaderBase reader)
    {
        this.scale = scale;
        this.SetBounds(bounds);
        this.reader = reader;
        this.status = SegmentStatus.None;
    }
}
