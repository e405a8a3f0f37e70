/// <summary>
/// Image source that passes its ChannelSource straight to the ImageSourceBase5 constructor.
/// </summary>
internal sealed class ChannelImageSource : ImageSourceBase5
{
    public ChannelImageSource(ChannelSource source)
        : base(source)
    {
    }
}
