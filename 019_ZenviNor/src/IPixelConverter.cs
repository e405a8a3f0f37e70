/*
 * Converts a pixel byte array from one pixel data format to another, with a separate in-place
 * variant.
 */
using ZenviNor;

internal interface IPixelConverter {

	void ConvertPixels(byte[] pixels, PixelDataFormat sourceFormat, PixelDataFormat targetFormat);

	void ConvertPixelsInPlace(byte[] pixels, PixelDataFormat sourceFormat, PixelDataFormat targetFormat);
}
