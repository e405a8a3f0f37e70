/*
 * Copies a locked GDI+ bitmap region into a managed byte array along with its width, height and
 * stride, so the pixels stay readable after the bitmap is unlocked.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

[LabelAttribute2("Not needed in java.")]
[LabelAttribute8("Not needed in java. But it needs to be ported on Android manually.")]
internal sealed class BitmapBuffer
{
    readonly byte[] data;

    readonly int stride;
    readonly int height;

    readonly int width;

    public BitmapBuffer(System.Drawing.Imaging.BitmapData bitmapData)
    {
        this.width = bitmapData.Width;
        this.height = bitmapData.Height;
        this.stride = bitmapData.Stride;
        // Whole rows are copied at their stride, padding included; for example, stride 12 and
        // height 2 copy 24 bytes.
        int length = bitmapData.Stride * bitmapData.Height;
        this.data = new byte[length];
        Marshal.Copy(bitmapData.Scan0, this.data, 0, length);
    }

    public byte[] GetPixels()
    {
        // Callers get this object's own array, so writing to it changes the pixels this object
        // holds.
        return this.data;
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
