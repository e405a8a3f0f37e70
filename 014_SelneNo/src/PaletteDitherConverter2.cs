/*
 * Recolours packed palette-indexed pixels by translating whole bytes through a 256-entry table, so
 * Initialize must run before ConvertRows. Initialize splits every possible byte into its
 * pixelsPerByte fields of _srcBPP bits. It maps each field through the custom converter's results
 * or to the nearest destination-palette colour, then packs the results back at the same bit
 * positions. ConvertRows then only looks bytes up.
 */
using System;
using SelneNo;

internal class PaletteDitherConverter2 : RowConverterBase
{
    protected override void Initialize()
    {
        if (this._palette == null)
            throw new ArgumentNullException(ResourceStrings.wgn(37573326));
        if (this._destinationPalette == null)
            throw new ArgumentNullException(ResourceStrings.wgn(37573370));
        // Destination indices are packed at the source bit depth, so they must fit in _srcBPP
        // bits.
        this._lookupTable = new byte[256];
        int i, j, jcol, col, bitIndx;
        int values = (int)Math.Pow(2, this._srcBPP);
        int byteValue;

        int maxValue = values - 1; //e.g. 255 for 8bpp source or 15 for 4bpp, or 1 for 1bpp
        byte convValue;

        byte[] matrixValues = null;
        int pixelsPerByte = 8 / this._srcBPP;
        int mask = maxValue;
        if (this._ditheringMethod == DitheringMethods.CustomConverter)
        {
            matrixValues = GetMaskedByteArray(this._customConverterResults, this._srcPixelFormat, this._srcPixelFormat, values, values);
            for (i = 0; i < 256; i++)
            {
                bitIndx = 8 - this._srcBPP;
                convValue = 0;
                for (j = 0; j < pixelsPerByte; j++)
                {
                    // Fields are taken from the most significant bits down. At 4 bpp, i = 0x3A
                    // yields 3 and then 10.
                    byteValue = ((i >> (bitIndx)) & mask);
                    byte dstValue = matrixValues[byteValue];
                    convValue |= (byte)(dstValue << bitIndx);
                    bitIndx -= this._srcBPP;
                }
                this._lookupTable[i] = convValue;
            }
        }
        else
        {
            var entries = GetBPPPalette(this._palette, this._srcBPP).Argb32Entries;
            PaletteColorHash bmdst = new PaletteColorHash(this._destinationPalette);

            for (i = 0; i < 256; i++)
            {
                col = 8 - this._srcBPP;
                convValue = 0;
                for (j = 0; j < pixelsPerByte; j++)
                {
                    jcol = (i >> col) & mask;
                    int value = entries[jcol];
                    int diffIndex = bmdst.GetNearestColorIndex(value);
                    // A nearest index too large for _srcBPP bits is replaced by _transparentIndex.
                    if (diffIndex > maxValue)
                        diffIndex = this._transparentIndex;

                    convValue |= (byte)(diffIndex << col);
                    col -= this._srcBPP;
                }
                this._lookupTable[i] = convValue;
            }
        }
    }

    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset, int dstStride)
    {
        // This counts the bytes spanned by the row's pixels. At bit offset 0, width 5 and 1 bpp
        // the end is 0 and the length 1, so padding bits in that byte are translated as well.
        int srcEndIndex = (srcBitOffset + srcWidth * _srcBPP - 1) / 8;
        int srcStartIndex = srcBitOffset / 8;
        int length = srcEndIndex - srcStartIndex + 1;

        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int srcRow = srcOffset + _srcStrideInBytes * rowIndex;
            int dstRow = rowIndex * dstStride + dstOffset;

            for (int i = 0; i < length; i++)
            {
                byte dstValue = this._lookupTable[srcBytes[srcRow + i]];
                dstBytes[dstRow + i] = dstValue;
            }
        }
    }
}
