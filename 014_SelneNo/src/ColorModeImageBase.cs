/*
 * Base for layered images whose constructor first registers resource blocks. It then takes the
 * first ColorPalette4 block as Layer and accepts only the Rgb or Cmyk color modes. GetFlag and
 * SetFlag forward to the Layer's enabled state.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Configuration(FormatKind.Raster)]
[LabelAttribute]
internal abstract class ColorModeImageBase : PsdImageBase
{
    [Serialized]
    private ColorModes colorMode;

    private ColorPalette4 layer;

    public abstract BufferedShortRecord ReadPlane(int layerIndex);

    internal abstract override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] outData, Point point, Point point2);

    /// <summary>
    /// Layer stays null here, so GetFlag and SetFlag throw NullReferenceException until Layer is
    /// assigned.
    /// </summary>
    [DefaultConstructor]
    private protected ColorModeImageBase() {
    }
    /// <summary>
    /// InitializeLayer runs before InitializeColorMode, so a header lacking a ColorPalette4 block
    /// fails on that before its color mode is checked.
    /// </summary>
    internal ColorModeImageBase(PsdHeader header, ImageHeaderBase[] blocks) : base(header, null, blocks)
    {
        SetResources(blocks);
        InitializeLayer(blocks);
        InitializeColorMode(header);
    }

    public bool GetFlag()
    {
        return this.Layer.IsEnabled();
    }

    public void SetFlag(bool value)
    {
        this.Layer.SetIsEnabled(value);
    }

    [Serialized]
    internal ColorPalette4 Layer
    {
        get => layer;
        private set => layer = value;
    }

    private void InitializeColorMode(PsdHeader header)
    {
        ColorModes dat = header.GetColorMode();
        switch (dat)
        {
        case ColorModes.Rgb:
        case ColorModes.Cmyk:
            colorMode = header.GetColorMode();
            return;
        default:
            // Any mode other than Rgb or Cmyk is rejected, so derived classes only ever see those
            // two.
            throw new PsdFormatException2(StringTable.GetString(1522713827));
        }
    }

    private void InitializeLayer(ImageHeaderBase[] blocks)
    {
        foreach (var block in blocks)
        {
            if (block is ColorPalette4 mask)
            {
                this.Layer = mask;
                // Only the first ColorPalette4 in blocks is used; later ones are ignored.
                break;
            }
        }

        if (this.Layer == null)
        {
            // Disposes before throwing, because a throwing constructor never hands the object to a
            // caller who could dispose it.
            Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522713759));
        }
    }
}
