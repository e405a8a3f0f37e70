/// <summary>
/// Holds two ArgbColor values, fixed at construction, and turns them into text in Describe. One
/// shared decoded format string is applied to the red, green and blue channels in turn, each
/// pairing the first color's value with the second's. Decoded separators go between the three
/// parts, and the joined text is wrapped twice in further decoded strings.
/// </summary>
internal sealed class PointPairDescriptor : DescriptorBase
{
    private ArgbColor firstColor;
    private ArgbColor secondColor;

    public PointPairDescriptor(ArgbColor firstColor, ArgbColor secondColor)
    {
        this.firstColor = firstColor;
        this.secondColor = secondColor;
    }

    /// <summary>
    /// Describes both colors channel by channel.
    /// </summary>
    public string Describe()
    {
        string format = StringDecoder.DecodeString(312805959);
        string channels = StringDecoder.DecodeString(312806014);
        channels += string.Format(format, firstColor.GetRed(), secondColor.GetRed());
        channels += StringDecoder.DecodeString(312806001);
        channels += string.Format(format, firstColor.GetGreen(), secondColor.GetGreen());
        channels += StringDecoder.DecodeString(312805889);
        channels += string.Format(format, firstColor.GetBlue(), secondColor.GetBlue());
        string body = StringDecoder.DecodeString(312805909) + channels + StringDecoder.DecodeString(312806875);
        return StringDecoder.DecodeString(312806891) + body + StringDecoder.DecodeString(312806801);
    }
}
