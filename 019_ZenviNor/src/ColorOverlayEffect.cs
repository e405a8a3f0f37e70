using System;

/// <summary>
/// Represents a color overlay effect
/// </summary>
[StringValue]
internal sealed class ColorOverlayEffect : IDrawingState
{
    /// <summary>
    /// The blend mode.
    /// </summary>
    ArgbColor4 blendMode;

    /// <summary>
    /// the color
    /// </summary>
    ZenviNor.Color color;

    /// <summary>
    /// The opacity
    /// </summary>
    byte opacity;

    /// <summary>
    /// Layer shows background
    /// </summary>
    bool alignWithLayer;

    /// <summary>
    /// Layer clips to what's underneath
    /// </summary>
    bool cutLayer;

    /// <summary>
    /// Effect enabled
    /// </summary>
    bool enabled = true;

    /// <summary>
    /// The descriptor
    /// </summary>
    PsdResourceBlock descriptorBlock;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorOverlayEffect" /> class.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    public ColorOverlayEffect(ContainerSegment descriptor)
    {
        descriptorBlock = (PsdResourceBlock)descriptor;
        Initialize(descriptor, this);
    }

    /// <summary>
    /// Gets a value indicating whether the effect is enabled.
    /// </summary>
    public bool GetIsDirty() { return enabled; }

    /// <summary>
    /// Sets a value indicating whether the effect is enabled.
    /// </summary>
    public void SetIsDirty(bool value) { enabled = value; }

    /// <summary>
    /// Gets the blend mode.
    /// </summary>
    public ArgbColor4 GetLayout() { return blendMode; }

    /// <summary>
    /// Sets the blend mode.
    /// </summary>
    public void SetLayout(ArgbColor4 value) { blendMode = value; }

    /// <summary>
    /// Gets the color.
    /// </summary>
    public ZenviNor.Color GetOverlayColor() { return color; }

    /// <summary>
    /// Sets the color.
    /// </summary>
    /// <param name="color">The color.</param>
    internal void SetOverlayColor(ZenviNor.Color color) { this.color = color; }

    /// <summary>
    /// Gets the opacity.
    /// </summary>
    public byte GetFlags() { return opacity; }

    /// <summary>
    /// Sets the opacity.
    /// </summary>
    public void SetFlags(byte value) { opacity = value; }

    /// <summary>
    /// Gets the type of the key.
    /// </summary>
    public LayerEffect GetSettings() { return LayerEffect.ColorOverlay; }

    /// <summary>
    /// Gets a value indicating whether the effect is aligned with the layer.
    /// </summary>
    public bool GetIsVisible() { return alignWithLayer; }

    /// <summary>
    /// Sets a value indicating whether the effect is aligned with the layer.
    /// </summary>
    public void SetIsVisible(bool value) { alignWithLayer = value; }

    /// <summary>
    /// Gets a value indicating whether the layer is cut.
    /// </summary>
    public bool GetIsEnabled() { return cutLayer; }

    /// <summary>
    /// Sets a value indicating whether the layer is cut.
    /// </summary>
    public void SetIsEnabled(bool value) { cutLayer = value; }

    /// <summary>
    /// Applies the overlay to the pixels.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="layer">The layer.</param>
    /// <param name="layerRect">The layer rect.</param>
    /// <param name="layerPosition">The layer position.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    /// <returns></returns>
    public Pair5<int[], ZenviNor.Rectangle> ApplyToImage(int[] pixels, PsdLayer layer, ZenviNor.Rectangle layerRect, ZenviNor.Point layerPosition, ZenviNor.Point offset, ImageSource size)
    {
        var ov = CreateOverlay(pixels, layer, layerRect, layerPosition, offset, size);
        if (ov.GetFirst() != pixels)
        {
            PixelCompositor.BlendPixels(pixels, layerRect, ov.GetFirst(), ov.GetSecond(), GetLayout(), GetFlags());
        }
        return new Pair5<int[], ZenviNor.Rectangle>(PixelCompositor.CopyRegion(pixels, layerRect, ov.GetSecond()), ov.GetSecond());
    }

    /// <summary>
    /// Gets the overlay rect.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="layer">The layer.</param>
    /// <param name="layerRect">The layer rect.</param>
    /// <param name="layerPosition">The layer position.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    /// <returns></returns>
    /// <exception cref="ZenviNor.CadExceptions.ImageFormats.PsdImageException"></exception>
    public Pair5<int[], ZenviNor.Rectangle> CreateOverlay(int[] pixels, PsdLayer layer, ZenviNor.Rectangle layerRect, ZenviNor.Point layerPosition, ZenviNor.Point offset, ImageSource size)
    {
        IDrawingState ie = layer.FindChannel(LayerEffect.ColorOverlay);
        if (ie == null)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791982));

        var coe = (ColorOverlayEffect)ie;
        int[] newPixels = new int[size.GetDpiX() * size.GetDpiY()];
        var color = GetOverlayColor().ToArgb();
        int width = size.GetDpiX();
        int height = size.GetDpiY();
        SetLayerBounds(coe, layer, width, height);
        var rect = new ZenviNor.Rectangle(size.eltj(),
            size.elth(),
            size.GetDpiX(),
            size.GetDpiY());
        var newRect = ZenviNor.Rectangle.Intersect(layerRect, rect);
        if (newRect.IsEmpty)
            return new Pair5<int[], ZenviNor.Rectangle>(pixels, layerRect);

        for (int x = newRect.Left; x < newRect.Right; x++)
        {
            for (int y = newRect.Top; y < newRect.Bottom; y++)
            {
                var oldIndex = (x - layerRect.Left) + ((y - layerRect.Top) * layerRect.Width);
                var index = (x - newRect.Left) + ((y - newRect.Top) * newRect.Width);
                newPixels[index] = (((pixels[oldIndex] >> 24) & 0xFF) << 24)
                                   | (color >> 16 & 0xFF) << 16
                                   | (color >> 8 & 0xFF) << 8
                                   | (color & 0xFF);
            }
        }

        return new Pair5<int[], ZenviNor.Rectangle>(newPixels, newRect);
    }

    /// <summary>
    /// Saves the properties back to the layer.
    /// </summary>
    public void Reset()
    {
        foreach (var item in descriptorBlock.GetChildren())
        {
            string key = item.GetHeader().GetString2();
            if (key == ResourceStrings2.GetString(-923792821))
            {
                ((ExtensionBlock)item).SetEnabled(enabled);
            }
            else if (key == ResourceStrings2.GetString(-923792816))
            {
                ((ExtensionBlock)item).SetEnabled(alignWithLayer);
            }
            else if (key == ResourceStrings2.GetString(-923792862))
            {
                ((ExtensionBlock)item).SetEnabled(cutLayer);
            }
            else if (key == ResourceStrings2.GetString(-923792833))
            {
                ((DualStringLayer)item).Caption = new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout()));
            }
            else if (key == ResourceStrings2.GetString(-923671110))
            {
                var colorDescr = (PsdResourceBlock)item;
                ((ScaleRecord)colorDescr.GetChildren()[0]).SetScale(color.R);
                ((ScaleRecord)colorDescr.GetChildren()[1]).SetScale(color.G);
                ((ScaleRecord)colorDescr.GetChildren()[2]).SetScale(color.B);
            }
            else if (key == ResourceStrings2.GetString(-923792663))
            {
                ((ParameterRecord)item).SetWidth(((double)opacity / 255) * 100);
            }
        }
    }

    /// <summary>
    /// Creates the descriptor.
    /// </summary>
    /// <returns></returns>
    internal static PsdResourceBlock CreateDefaultGroup()
    {
        var useTag = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
        useTag.SetEnabled(true);
        var layerTag
                 = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
        layerTag.SetEnabled(true);
        var cutTag
                = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
        cutTag.SetEnabled(true);
        ContainerSegment blendModeTag
                  = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)),
                                      new CadName(ResourceStrings2.GetString(-923792892)),
                                      new CadName(PsdDescriptorMapper.GetColorSpaceName(ArgbColor4.Normal)));
        ContainerSegment colorTag = PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);
        var opacityTag = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        opacityTag.SetWidth(100);
        ContainerSegment[] gpuItems = new ContainerSegment[] { useTag, layerTag, cutTag, blendModeTag, colorTag, opacityTag };
        var adjLayer = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923792044)), CadName.CreateDefault(), string.Empty, gpuItems);
        return adjLayer;
    }

    /// <summary>
    /// Initializes the specified descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="coe">The effect to fill.</param>
    private static void Initialize(ContainerSegment descriptor, ColorOverlayEffect coe)
    {
        var pattOverlayDescr = (PsdResourceBlock)descriptor;
        for (int i = 0; i < pattOverlayDescr.GetChildren().Length; i++)
        {
            ContainerSegment item = pattOverlayDescr.GetChildren()[i];
            if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792816)))
            {
                var useTag = (ExtensionBlock)item;
                coe.SetIsVisible(useTag.GetEnabled());
            }

            if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792862)))
            {
                var clipTag = (ExtensionBlock)item;
                coe.SetIsEnabled(clipTag.GetEnabled());
            }

            if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792833)))
            {
                var blendTag = (DualStringLayer)item;
                coe.SetLayout(PsdDescriptorMapper.GetColorSpaceId(blendTag));
            }
            else if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923671110)))
            {
                var colorDescr = (PsdResourceBlock)item;
                coe.SetOverlayColor(PsdDescriptorMapper.ReadColorDescriptor(colorDescr));
            }
            else if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792663)))
            {
                var opacityTag = (ParameterRecord)item;
                coe.SetFlags((byte)((opacityTag.GetWidth() * 2.55) + 0.50));
            }
            else if (item.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792821)))
            {
                var useTag = (ExtensionBlock)item;
                coe.SetIsDirty(useTag.GetEnabled());
            }
        }
    }

    /// <summary>
    /// Sets the layer bounds.
    /// </summary>
    /// <param name="coe">The coe.</param>
    /// <param name="layer">The layer.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    private void SetLayerBounds(ColorOverlayEffect coe, PsdLayer layer, int width, int height)
    {
        var i = 4;
        layer.GetChannelX()[i] = width;
        layer.GetChannelWidth()[i] = height;
        layer.GetChannelY()[i] = layer.GetChannelX()[i] + width;
        layer.GetChannelHeight()[i] = layer.GetChannelWidth()[i] + height;
        layer.GetChannelImages()[i] = coe.GetLayout();
        layer.GetChannelKinds()[i] = coe.GetFlags();
    }
}
