/// <summary>
/// Base of layer filters that read their settings from a channel table.
/// </summary>
[StringValue]
internal abstract partial class ImageFilterBase : PaletteImage
{
    internal ImageFilterBase(PsdHeader header, ChunkDescriptor[] chunks)
        : base(header, (ZenviNor.IColorPalette)null, chunks)
    {
        // Order matters: the chunks are loaded, then the settings table is found, and only then is
        // the color mode checked.
        this.LoadChunks(chunks);
        this.FindSettings(chunks);
        this.ValidateColorMode(header);
    }

    /// <summary>
    /// Gets a value indicating whether the filter is enabled.
    /// </summary>
    public bool IsEnabled()
    {
        return this.GetSettings().GetFlag();
    }

    /// <summary>
    /// Sets a value indicating whether the filter is enabled.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        this.GetSettings().SetFlag(enabled);
    }

    internal ChannelTable GetSettings()
    {
        return this.settings;
    }

    private void SetSettings(ChannelTable value)
    {
        this.settings = value;
    }

    private void ValidateColorMode(PsdHeader header)
    {
        ZenviNor.FileFormats.Psd.ColorModes mode = header.GetColorMode();
        // Only RGB and CMYK documents are accepted. Any other mode throws a FormatException.
        if (mode == ZenviNor.FileFormats.Psd.ColorModes.Rgb || mode == ZenviNor.FileFormats.Psd.ColorModes.Cmyk)
        {
            this.colorMode = header.GetColorMode();
            return;
        }

        throw new System.FormatException(ResourceStrings2.GetString(-923669912));
    }

    private void FindSettings(ChunkDescriptor[] chunks)
    {
        foreach (ChunkDescriptor chunk in chunks)
        {
            // The first ChannelTable found is used, and any later ones are ignored.
            if (chunk is ChannelTable)
            {
                this.SetSettings((ChannelTable)chunk);
                break;
            }
        }

        if (this.GetSettings() == null)
        {
            // With no settings table the filter cannot work, so the instance is disposed and the
            // load fails.
            this.Dispose();
            throw new System.FormatException(ResourceStrings2.GetString(-923670012));
        }
    }
}
