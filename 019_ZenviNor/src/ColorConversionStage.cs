/*
 * Checks that a converter is set and registered under its key, then hands the region to it along
 * with the source and target colour models. destStride is not passed on.
 */
using System;

internal sealed class ColorConversionStage : PixelConverterBase
{
    protected override void ValidateState()
    {
        if (Converter == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185261));
        }

        if (ConverterRegistry.GetInstance().IsEmpty(ConverterKey))
        {
            throw new ArgumentNullException(StringTable.GetString(-934185261), StringTable.GetString(-934186825));
        }
    }

    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        Converter.Convert(SourceColorModel, src, left, scanLineSize, width, height, TargetColorModel, dest, destLeft);
    }
}
