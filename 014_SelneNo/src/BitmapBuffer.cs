/*
 * Gives byte-level access to a bitmap's pixels. The constructor locks the whole bitmap as 32-bit
 * ARGB for reading and writing, then copies stride × height bytes into a managed array that
 * callers read or replace. ToBitmap copies the array back into the locked memory and returns the
 * same bitmap. It must therefore run before Dispose, which unlocks it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class BitmapBuffer : IDisposable
{
    [JsonProperty]
    private Bitmap rawBitmap;

    [JsonProperty]
    private BitmapData rawData;

    [JsonProperty]
    private IntPtr data;

    [JsonProperty]
    private int length;

    [JsonProperty]
    private byte[] values;

    public BitmapBuffer(Bitmap bitmap)
    {
        rawBitmap = bitmap;
        rawData = rawBitmap.LockBits(new Rectangle(0, 0, rawBitmap.Width, rawBitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        data = rawData.Scan0;
        length = GetStride() * rawBitmap.Height;
        values = new byte[length];
        Marshal.Copy(data, values, 0, length);
    }

    public int GetStride()
    {
        return rawData.Stride;
    }

    public byte[] GetValues()
    {
        return values;
    }

    /// <summary>
    /// ToBitmap copies length bytes out of whatever array is stored here, so a replacement must be
    /// at least that long.
    /// </summary>
    public void SetValues(byte[] newValues)
    {
        values = newValues;
    }

    public Bitmap ToBitmap()
    {
        Marshal.Copy(values, 0, data, length);
        return rawBitmap;
    }

    public int GetWidth()
    {
        return rawData.Width;
    }

    public int GetHeight()
    {
        return rawData.Height;
    }

    public void Dispose()
    {
        rawBitmap.UnlockBits(rawData);
    }
}
