/*
 * Converts a CMX color to ARGB by splitting its 32-bit value into bytes and running the converter
 * chosen for its color model.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System;

internal sealed class CmxColorConverter : IConverter<CmxColor, ArgbColor>
{
    public ArgbColor Convert(CmxColor color)
    {
        var arr = BitConverter.GetBytes(color.Value);
        ColorConversion3.GetConverter(color.ColorModel).Invoke(arr, 0, out int r, out int g, out int b);
        return ArgbColor.FromRgb(r, g, b);
    }
}
