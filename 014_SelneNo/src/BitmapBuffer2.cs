/*
 * Gives byte-level access to a Bitmap's pixels. The constructor locks the whole bitmap for
 * read/write as 32bpp ARGB and copies stride × height bytes into a managed array. Callers edit
 * that array, or replace it with SetPixelBuffer, and CommitToBitmap copies it back into the locked
 * memory. Dispose unlocks the bits, so it must come after the last commit.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

[Configuration(FormatKind.Internal)]
internal sealed class BitmapBuffer2 : IDisposable
{
    [Serialized]
    private Bitmap _bitmap;
    [Serialized]
    private BitmapData _bdata;
    [Serialized]
    private IntPtr _ptr0;
    [Serialized]
    private Int32 _size;
    [Serialized]
    private Byte[] _rgbValues;

    [DefaultConstructor]
    private BitmapBuffer2()
    {
    }

    public BitmapBuffer2(Bitmap bitmap)
    {
        this._bitmap = bitmap;
        this._bdata = this._bitmap.LockBits(new Rectangle(0, 0, this._bitmap.Width, this._bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        this._ptr0 = this._bdata.Scan0;
        // The size uses the stride rather than the width, so it covers whole locked rows; e.g.
        // stride 40 and height 3 give 120 bytes.
        this._size = GetStride() * this._bitmap.Height;
        this._rgbValues = new Byte[this._size];
        Marshal.Copy(this._ptr0, this._rgbValues, 0, this._size);
    }

    public Int32 GetStride()
    {
        return _bdata.Stride;
    }

    public Byte[] GetPixelBuffer()
    {
        return this._rgbValues;
    }

    public void SetPixelBuffer(Byte[] value)
    {
        this._rgbValues = value;
    }

    public Bitmap CommitToBitmap()
    {
        // Copies _size bytes from whatever array is current, so an array set through
        // SetPixelBuffer must hold at least _size bytes or Marshal.Copy throws.
        Marshal.Copy(this._rgbValues, 0, this._ptr0, this._size);
        return this._bitmap;
    }

    public Int32 GetWidth()
    {
        return this._bdata.Width;
    }

    public Int32 GetHeight()
    {
        return this._bdata.Height;
    }

    public void Dispose()
    {
        this._bitmap.UnlockBits(this._bdata);
    }
}
