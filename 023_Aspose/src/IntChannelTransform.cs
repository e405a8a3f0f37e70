/// <summary>
/// Wraps an int channel in scanline transforms. ApplyTransform always builds a forward transform
/// over the stored channel, while CreateTransform uses the requested direction and casts the
/// supplied data to IntChannel, so other data types fail the cast.
/// </summary>
internal sealed class IntChannelTransform : ChannelTransformBase<int>
{
    public IntChannelTransform(IntChannel channel, ColorSpace3 colorSpace) : base(channel, colorSpace)
    {
    }

    IntChannel GetChannel() => (IntChannel)this.dqb;

    public override void ApplyTransform(IntRect rect, int[] values) => new ScanlineTransform(true, this.GetChannel()).T2iFn(rect, values);

    protected override ChannelTransform<int> CreateTransform(bool forward, IChannelData<int> data) => new ScanlineTransform(forward, (IntChannel)data);
}
