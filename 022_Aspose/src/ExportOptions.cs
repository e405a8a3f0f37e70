internal sealed partial class ExportOptions : ExportBase
{
    private ColorMode colorMode;

    private float scale;

    private ArgbColor backgroundColor;

    /// <summary>
    /// The constructor leaves this at zero and customData at null.
    /// </summary>
    private int option;

    private ChannelType channelType;

    private byte[] customData;

    private ResizeMode resizeMode;

    // Constructors
    internal ExportOptions() : base()
    {
        // Defaults are unit scale, a black background and the Scale resize mode; color mode and
        // channel type get their type defaults.
        this.colorMode = default(ColorMode);
        this.scale = 1F;
        this.backgroundColor = ArgbColor.Black;
        this.channelType = default(ChannelType);
        this.resizeMode = ResizeMode.Scale;
    }
}
