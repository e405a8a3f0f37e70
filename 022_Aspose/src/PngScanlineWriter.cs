/// <summary>
/// Writes a scanline: a leading zero byte followed by the channel values.
/// </summary>
internal sealed class PngScanlineWriter : IInitializable
{
    private ChannelPair16 _channels;
    private FontStyle2 _style;
    private ContextOptions _output;

    public PngScanlineWriter(FontStyle2 style, ChannelPair16 channels, ContextOptions output)
    {
        _channels = channels;
        _style = style;
        _output = output;
    }

    public void Initialize()
    {
        _output.Write((byte)0);
        for (int count = _style.GetInfo().GetChannelCount(), i = 1; i < count; i++)
        {
            _output.Write(_channels.GetFirstChannel()[i]);
        }
    }
}
