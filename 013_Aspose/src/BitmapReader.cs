/*
 * Copies pixel rows out of locked bitmap memory. GetRow reads stride bytes starting at Scan0 +
 * iRow * stride, computed in 64 bits, so row 3 of a 1200-byte stride starts 3600 bytes in.
 */
using System;
using Aspose.Drawing.Imaging;

internal class BitmapReader
{
    protected BitmapData bitmapData;

    public BitmapReader(BitmapData data)
    {
        this.bitmapData = data;
    }

    public byte[] GetRow(int iRow)
    {
        var result = new byte[GetStride()];

        System.Runtime.InteropServices.Marshal.Copy(
            new IntPtr(GetScan0().ToInt64() + ((long)iRow * GetStride())),
            result,
            0,
            GetStride());

        return result;
    }

    public int GetWidth()
    {
        return bitmapData.Width;
    }

    public int GetHeight()
    {
        return bitmapData.Height;
    }

    public int GetStride()
    {
        return bitmapData.Stride;
    }

    protected IntPtr GetScan0()
    {
        return bitmapData.Scan0;
    }
}
