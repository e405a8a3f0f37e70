/*
 * Passes pixel conversion to the ColorConverter property. OnInitialized checks that the converter
 * is set and that SizeCalculator2 does not report LoaderContext as default; either failure throws
 * ArgumentNullException.
 */
using System;

internal sealed class ColorConverterAdapter : PixelFormatConverter
{
    protected override void OnInitialized()
    {
        if (this.ColorConverter == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923323871));
        }

        if (SizeCalculator2.GetInstance().IsDefault(this.LoaderContext))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923323871), ResourceStrings2.GetString(-923324411));
        }
    }

    /// <summary>
    /// The converter receives DestFormat first and SourceFormat after the rectangle arguments.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride) =>
        this.ColorConverter.Convert(this.DestFormat, source, sourceIdx, left, rectWidth, rectHeight, this.SourceFormat, destination, destinationRow);
}
