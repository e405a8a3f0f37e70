/*
 * Layer with an image source and a palette that finds its matching layer group in the owning
 * PsdImage4 and reports that group's visibility. CreateDefault builds one with fixed name,
 * divider, depth, opacity and blend settings.
 */
using ZenviNor;

[MarkedCode]
internal sealed class PaletteEntryLayer : PsdImage
{
    internal PaletteEntryLayer(ImageSource source, IColorPalette palette)
    {
        this.SetSourceStream(source);
        this.acjl(palette);
    }

    /// <summary>
    /// Returns true when there is no current entry.
    /// </summary>
    public override bool IsGroupHidden() => this.GetCurrentEntry()?.IsVisible() ?? true;

    public LayerGroup GetCurrentEntry()
    {
        // There is no group when the owner is not a PsdImage4, or when element 1 of bapz's result
        // is below zero.
        if (!(this.acjj() is PsdImage4 image))
            return (LayerGroup) null;
        int index = new ColorIndexFinder(image).bapz(this)[1];
        return index < 0 ? (LayerGroup) null : (LayerGroup) image.GetLayers()[index];
    }

    internal static PaletteEntryLayer CreateDefault(ImageSource source, IColorPalette palette)
    {
        PaletteEntryLayer layer = new PaletteEntryLayer(source, palette);
        // The same name string goes into the name resource and the display name, and opacity 255
        // is full opacity.
        ColorItem[] items = new ColorItem[2]
        {
            (ColorItem) new LayerNameInfo(StringTable.GetString(-933767814)),
            (ColorItem) new AdjustmentLayer(AdjustmentType.BoundingSectionDivider, AdjustmentFlags.All)
        };
        layer.SetResourceBlocks(items);
        layer.SetDisplayName(StringTable.GetString(-933767814));
        layer.SetFlags(ChannelDepth.Bpp24);
        layer.SetOpacity(byte.MaxValue);
        layer.SetFormatSignature(BlendModeValue.Normal);
        return layer;
    }
}
