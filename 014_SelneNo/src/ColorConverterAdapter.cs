/*
 * Delegates the whole block, with the source and destination formats and offsets, to the
 * IColorConverter in _colorConverter instead of converting row by row.
 */
using SelneNo;

internal sealed class ColorConverterAdapter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        IColorConverter converter = this._colorConverter;
        PixelDataFormat srcFormat = this._srcPixelFormat;
        converter.Convert(srcFormat, srcBytes, srcOffset, srcBitOffset, srcWidth, srcHeight, this._destPixelFormat, dstBytes, dstOffset);
    }
}
