/*
 * Copies one row at a time out of unmanaged memory at the handle given by an IndexRecord2, which
 * also supplies the stride and the two other dimensions.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class RowBuffer
{
    private byte[] byteData;
    private readonly int height;
    private readonly int stride;
    private readonly int width;
    private readonly IntPtr handle;

    public RowBuffer(IndexRecord2 record)
    {
        this.width = record.FirstIndex();
        this.height = record.SecondIndex();
        this.stride = record.ThirdIndex();
        this.handle = record.Handle();
    }

    public void CopyRow(int row)
    {
        // A fresh array is made on each call, so arrays returned earlier keep their old row.
        this.byteData = new byte[this.stride];
        // The row starts at row times stride bytes past the handle: stride 400 and row 3 start
        // 1200 bytes in.
        Marshal.Copy(new IntPtr(this.handle.ToInt64() + row * this.stride), this.byteData, 0, this.stride);
    }

    public byte[] GetRowBytes()
    {
        // Null until CopyRow has run.
        return this.byteData;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public int GetStride()
    {
        return this.stride;
    }
}
