/// <summary>
/// Converts three-byte luma, cb, cr pixels to three-byte output using per-chroma lookup tables.
/// Each sum indexes a clamp table at its offset plus the sum, and the two green entries are added
/// before a right shift by 16. It walks the whole pixels array from position 0 into output position
/// 0, without using the region or stride parameters.
/// </summary>
internal sealed class LookupYuvToRgbConverter : LookupRowConverterBase
{
    public LookupYuvToRgbConverter() : base()
    {
    }

    protected override void ConvertLookupYuvRow(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        int clrValid = ColorTableProvider.GetClampOffset();
        byte[] preClrTable = ColorTableProvider.GetClampTable();

        var ci = 0;
        for (int i = 0; i < pixels.Length; i += 3)
        {
            short luma = pixels[i];
            short cb = pixels[i + 1];
            short cr = pixels[i + 2];

            convertedPixels[ci++] = preClrTable[clrValid + luma + _crToRed[cr]];
            convertedPixels[ci++] = preClrTable[clrValid + luma + BitMath.ShiftRight(_cbToGreen[cb] + _crToGreen[cr], 16)];
            convertedPixels[ci++] = preClrTable[clrValid + luma + _cbToBlue[cb]];
        }
    }
}
