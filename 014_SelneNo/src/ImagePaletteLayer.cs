using SelneNo;

/// <summary>
/// A layer that belongs to a layer group.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ImagePaletteLayer : PsdLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImagePaletteLayer"/> class.
    /// </summary>
    [DefaultConstructor]
    private protected ImagePaletteLayer()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagePaletteLayer"/> class.
    /// </summary>
    /// <param name="header">The image source header.</param>
    /// <param name="palette">Color palette of library.</param>
    internal ImagePaletteLayer(PsdHeader header, IColorPalette palette)
    {
        // The header is set before the palette; CreateDefault relies on this constructor and fills
        // in the remaining defaults after it.
        this.SetImageSource(header);
        this.Palette = palette;
    }

    /// <summary>
    /// Gets a value indicating whether the owning group is visible.
    /// </summary>
    /// <returns>The visibility of the owning group.</returns>
    public override bool IsGroupVisible()
    {
        // GetOwnerPalette returns null when the layer has no owning group or no container image,
        // and such a layer is then treated as visible.
        PsdLayerGroup owner = this.GetOwnerPalette();
        return owner == null || owner.IsVisible();
    }

    /// <summary>
    /// Gets the layer group that owns this layer.
    /// </summary>
    /// <returns>The owning group or <c>null</c>.</returns>
    public PsdLayerGroup GetOwnerPalette()
    {
        var image = Container as PsdImage2;
        if (image == null)
        {
            return null;
        }

        // Element [1] of the group bounds is taken as the index of the owning group; a negative
        // value means there is no owner.
        int index = new GroupedElementList(image).GetGroupBounds(this)[1];
        if (index < 0)
        {
            return null;
        }

        // The cast assumes the layer at that index is a PsdLayerGroup and throws
        // InvalidCastException if it is not.
        return (PsdLayerGroup)image.GetLayers()[index];
    }

    /// <summary>
    /// Gets a new instance with default values.
    /// </summary>
    /// <param name="header">The image source header.</param>
    /// <param name="palette">Color palette of library.</param>
    /// <returns>The layer with default values.</returns>
    internal static ImagePaletteLayer CreateDefault(PsdHeader header, IColorPalette palette)
    {
        var layer = new ImagePaletteLayer(header, palette);
        // The resource slots are filled in a fixed order: a text record first, then the header
        // block.
        var resources = new ImageHeaderBase[2];
        resources[0] = new TextDataRecord(StringTable.GetString(1522742984));
        resources[1] = new PsdHeaderBlock(ColorModeType.Rgb, ChannelId2.TransparencyMask);
        layer.SetResources(resources);
        layer.SetName(StringTable.GetString(1522742984));
        layer.SetColorMode(ColorMode.Default);
        // The channel depth flags are set to the full 255 mask.
        layer.SetChannelDepthFlags(255);
        layer.SetCompressionMethod(BlendMode.Normal);
        return layer;
    }
}
