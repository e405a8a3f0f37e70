/// <summary>
/// Applies per-channel color lookup tables to ARGB pixels.
/// </summary>
[MarkedCode]
internal sealed partial class ColorTableConverter : ColorBalanceBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColorTableConverter"/> class.
    /// </summary>
    /// <param name="source">The image source.</param>
    /// <param name="items">The color items.</param>
    internal ColorTableConverter(ImageSource source, ColorItem[] items)
        : base(source, (ZenviNor.IColorPalette)null, items)
    {
        // Any failure during construction, including the rejected color modes below, disposes the
        // partly built instance before the exception is rethrown, so a caller never receives an
        // object that was left half initialized.
        try
        {
            // Bitmap, Indexed and Multichannel modes are refused. Every other mode loads the items
            // first and then searches them for a table source, so the lookup source exists before
            // any of the enable or table methods below can use it.
            switch (source.GetColorMode())
            {
                case ZenviNor.FileFormats.Psd.ColorModes.Bitmap:
                case ZenviNor.FileFormats.Psd.ColorModes.Indexed:
                case ZenviNor.FileFormats.Psd.ColorModes.Multichannel:
                    throw new ColorModeException(StringTable.GetString(-933790377));
                default:
                    InitializeItems(items);
                    FindSourceProvider(items);
                    break;
            }
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    /// <summary>
    /// The enabled state lives on the table source, not on this converter; the Disabled pair below
    /// is the exact inverse of it.
    /// </summary>
    public bool IsEnabled()
    {
        return sourceProvider.IsEnabled();
    }

    public void SetEnabled(bool value)
    {
        // The source is written only when the requested value differs from its current one.
        if (value != sourceProvider.IsEnabled())
        {
            sourceProvider.SetEnabled(value);
        }
    }

    public bool IsDisabled()
    {
        return !IsEnabled();
    }

    public void SetDisabled(bool value)
    {
        SetEnabled(!value);
    }

    public LookupTable GetLookupSource()
    {
        return sourceProvider.GetLookupTable();
    }

    /// <summary>
    /// Pixels are changed in place and the same array is returned with the unchanged rectangle. An
    /// empty table set throws before any pixel is touched.
    /// </summary>
    internal override ProcessResult<int[], ZenviNor.Rectangle> ApplyColorTables(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point sourcePoint, ZenviNor.Point destinationPoint)
    {
        var tables = GetTables();
        var channelCount = GetLookupSource().GetChannelCount();
        var channels = new byte[channelCount];
        if (tables.Length == 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933796668));
        }

        for (var i = 0; i < pixels.Length; i++)
        {
            UnpackChannels(pixels[i], ref channels);
            // The loop stops one short of the channel count, so the last unpacked channel keeps
            // its value. Each other channel goes through its own table c + 1 and then through the
            // shared table 0. For example, if tables[1][10] is 20 and tables[0][20] is 25, a
            // channel 0 value of 10 becomes 25.
            for (var c = 0; c < channelCount - 1; c++)
            {
                channels[c] = tables[c + 1][channels[c]];
                channels[c] = tables[0][channels[c]];
            }

            // The top byte of the original pixel is passed back unchanged when the channels are
            // repacked.
            pixels[i] = PackChannels(channels, (byte)(pixels[i] >> 24));
        }

        return new ProcessResult<int[], ZenviNor.Rectangle>(pixels, rectangle);
    }

    private byte[][] GetTables()
    {
        return sourceProvider.GetLookupTable().GetTables();
    }

    /// <summary>
    /// When several items are table sources, the last one in the array wins. When none is,
    /// construction fails, and the constructor's catch block disposes the instance.
    /// </summary>
    private void FindSourceProvider(ColorItem[] items)
    {
        foreach (var item in items)
        {
            if ((object)item is ColorTableSource tableSource)
            {
                sourceProvider = tableSource;
            }
        }

        if (sourceProvider == null)
        {
            throw new ColorModeException(StringTable.GetString(-933796723));
        }
    }
}
