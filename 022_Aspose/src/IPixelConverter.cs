/*
 * Converts pixel bytes between a source and a target pixel data format, in a normal variant and an
 * in-place variant.
 */
using System;
using Aspose.PSD;

internal interface IPixelConverter {
    void ConvertPixels(Byte[] data, PixelDataFormat sourceFormat, PixelDataFormat targetFormat);
    void ConvertPixelsInPlace(Byte[] data, PixelDataFormat sourceFormat, PixelDataFormat targetFormat);
}
