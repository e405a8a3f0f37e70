/*
 * Copies packed pixel rows byte for byte when the source and destination share a layout. It uses
 * one block copy when it can and copies row by row otherwise.
 */
using System;

internal sealed class BlockCopyConverter : RowConverterBase
{
    private bool _isFastEncode;

    protected override void Initialize()
    {
        this._isFastEncode = this._destStrideInBytes == this._srcStrideInBytes;
    }

    protected override void ConvertRows(byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight,
        byte[] dstBytes, int dstOffset, int dstStride)
    {
        int srcY, dstY;
        // This is the index of the last byte the row's bits touch. At bit offset 0, width 10 and 4
        // bpp it is (0+40-1)/8 = 4, so copyRow is 5.
        int srcRow = (srcBitOffset + srcWidth * _srcBPP - 1) / 8;
        int srcCol = srcBitOffset / 8;
        // The single copy is used only with equal strides, several rows, a start in byte 0 and a
        // row ending exactly at _srcWidthAlignmentInBytes.
        if (_isFastEncode && srcHeight > 1 && srcCol == 0 && srcRow == _srcWidthAlignmentInBytes)
        {
            // fast path
            Buffer.BlockCopy(srcBytes, srcOffset, dstBytes, dstOffset, dstStride * srcHeight);
            return;
        }

        int copyRow = srcRow - srcCol + 1;

        srcY = srcOffset;
        for (dstY = 0; dstY < srcHeight; dstY++)
        {
            Buffer.BlockCopy(srcBytes, srcY, dstBytes, dstY * dstStride + dstOffset, copyRow);
            srcY += _srcStrideInBytes;
        }
    }
}
