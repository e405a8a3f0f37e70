/// <summary>
/// JPEG options extended with a per-channel ComponentInfo layout and a JpegDataFormat, both plain
/// settable values stored without validation.
/// </summary>
internal sealed class JpegChannelOptions : SelneNo.ImageOptions.JpegOptions
{
    private ComponentInfo[] ycbcrChannelConfig;

    private JpegDataFormat dataFormat;

    public ComponentInfo[] YCbCrChannelConfig
    {
        get
        {
            return ycbcrChannelConfig;
        }
        set
        {
            ycbcrChannelConfig = value;
        }
    }

    public JpegDataFormat DataFormat
    {
        get
        {
            return dataFormat;
        }
        set
        {
            dataFormat = value;
        }
    }
}
