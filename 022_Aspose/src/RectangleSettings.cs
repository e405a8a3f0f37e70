/*
 * Keeps a rectangular area both in a GradientPointSource and in the container's values under one
 * key. One constructor builds the area from the nested dictionary stored there; the other builds
 * it from bounds and writes its values back. Both then register PixelArea_RectChanged through
 * AddRectChanged.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Options container that holds a rectangular area.
/// </summary>
internal sealed class RectangleSettings : OptionsContainer
{
    private GradientPointSource _pixelArea;

    public RectangleSettings(Dictionary<string, object> layerAttributes) : base(layerAttributes)
    {
        // Throws KeyNotFoundException if the key is missing, and InvalidCastException if its value
        // is not a Dictionary<string, object>.
        SetSettings(new GradientPointSource((Dictionary<string, object>)layerAttributes[StringTable.DecodeString(2109640016)]));
        Initialize();
    }

    public RectangleSettings(Rectangle bounds = default(Rectangle))
    {
        SetSettings(new GradientPointSource(bounds));
        SetValue(StringTable.DecodeString(2109640016), GetSettings().GetValues());
        Initialize();
    }

    public GradientPointSource GetSettings()
    {
        return _pixelArea;
    }

    private void SetSettings(GradientPointSource value)
    {
        _pixelArea = value;
    }

    private void Initialize()
    {
        GetSettings().AddRectChanged(new EventHandler(PixelArea_RectChanged));
    }
}
