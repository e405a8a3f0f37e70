/*
 * Undoes horizontal differencing on pixels made of four 16-bit samples. Each sample is a delta
 * added, modulo 65536, to the running value of the same sample in the previous pixel, and the four
 * running values are packed into one long per pixel. WritePixels and OnSegmentWrite share those
 * running values in fields, and OnRowStart zeroes them so each row starts from 0. OnSegmentWrite
 * advances them over pixels without emitting anything, which keeps later pixels in the row
 * correct.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class HorizontalDifference16Predictor : RasterBitWriter
{
    readonly int _chennels;
    readonly bool _littleEndian;
    #region Constructors
    public HorizontalDifference16Predictor(int planarBitsPerSample, int pixelBitsPerSample, int samplePerPixel, ZenviNor.Rectangle bounds, TiffByteOrder order)
        : base(planarBitsPerSample, pixelBitsPerSample, samplePerPixel, bounds)
    {
        // Byte stride per pixel, while 8 bytes are read per pixel; 64 planar bits gives stride 8.
        _chennels = planarBitsPerSample / 8;
        _littleEndian = order == TiffByteOrder.LittleEndian;
    }
    #endregion

    #region Methods
    private int _x, _y, _x2, _y2;
    protected override void WritePixels(object targetArray, ref int index, IList<byte> bytes, int start, int count, int length)
    {
        var des = (long[])targetArray;
        var lit = this._littleEndian;
        for (var i = 0; i < length; i++)
        {
            int x, x2, y, y2;

            if (lit)
            {
                // Little endian puts the low byte first, so bytes 0x34, 0x12 give 0x1234.
                x = bytes[start + 1] << 8 | bytes[start];
                x2 = bytes[start + 3] << 8 | bytes[start + 2];
                y = bytes[start + 5] << 8 | bytes[start + 4];
                y2 = bytes[start + 7] << 8 | bytes[start + 6];
            }
            else
            {
                x = bytes[start] << 8 | bytes[start + 1];
                x2 = bytes[start + 2] << 8 | bytes[start + 3];
                y = bytes[start + 4] << 8 | bytes[start + 5];
                y2 = bytes[start + 6] << 8 | bytes[start + 7];
            }

            // The mask wraps the sum: a running value of 0xFFFF plus a delta of 2 gives 1.
            _x = (_x + x) & 0xFFFF;
            _x2 = (_x2 + x2) & 0xFFFF;
            _y = (_y + y) & 0xFFFF;
            _y2 = (_y2 + y2) & 0xFFFF;

            // From high to low bits the packing order is _y2, _x, _x2, _y.
            var sv = (long)_y2 << 48 | (long)_x << 32 | (long)_x2 << 16 | _y;
            des[index++] = sv;
            start += _chennels;
        }
    }
    protected override void OnRowStart()
    {
        this._x = 0;
        this._x2 = 0;
        this._y = 0;
        this._y2 = 0;
    }

    protected override void OnSegmentWrite(IList<byte> bytes, int start, int readCount, int length)
    {
        var x = this._x;
        var y = this._y;
        var x2 = this._x2;
        var y2 = this._y2;
        var lit = this._littleEndian;
        for (int i = 0; i < length; i++)
        {
            int x1, x2s, y1, y2s;

            if (lit)
            {
                x1 = bytes[start + 1] << 8 | bytes[start];
                x2s = bytes[start + 3] << 8 | bytes[start + 2];
                y1 = bytes[start + 5] << 8 | bytes[start + 4];
                y2s = bytes[start + 7] << 8 | bytes[start + 6];
            }
            else
            {
                x1 = bytes[start] << 8 | bytes[start + 1];
                x2s = bytes[start + 2] << 8 | bytes[start + 3];
                y1 = bytes[start + 4] << 8 | bytes[start + 5];
                y2s = bytes[start + 6] << 8 | bytes[start + 7];
            }


            x = (x + x1) & 0xFFFF;
            x2 = (x2 + x2s) & 0xFFFF;
            y = (y + y1) & 0xFFFF;
            y2 = (y2 + y2s) & 0xFFFF;

            start += _chennels;
        }
        // The running values are stored back so the next WritePixels call continues from the
        // skipped pixels.
        this._x = x;
        this._y = y;
        this._x2 = x2;
        this._y2 = y2;
    }
    #endregion
}
