/*
 * Turns a raw byte buffer into a Bitmap2, picking the layout from the bytes per pixel. Four bytes
 * per pixel are wrapped directly as 32bpp ARGB. Anything else is copied row by row into a locked
 * 8bpp indexed GDI+ bitmap, padding each row out to the bitmap's stride. Any failure releases the
 * partly built bitmap and is rethrown as an ImageException that wraps the cause.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class RawImageConverter : RawBitmapSource<Bitmap2>
{
    public RawImageConverter(System.Int32 width, System.Int32 height, System.Byte[] data) : base(width, height, data)
    {
    }

    protected override System.Object CreateImage()
    {
        System.Drawing.Imaging.BitmapData bitmapData = null;
        System.Drawing.Bitmap bitmap = null;
        System.Int32 row;
        try
        {
            // Integer division: a 32-byte buffer with bxyr() 4 and bxys() 2 gives 4. A zero
            // product throws, and the catch block wraps it.
            var bytesPerPixel = bxyt().Length / (bxyr() * bxys());
            if (bytesPerPixel == 4)
            {
                return new Bitmap2(bxyr(), bxys(), PixelFormat.Format32bppArgb,
                bxyt());
            }
            bitmap = new Bitmap(bxyr(), bxys(), PixelFormat.Format8bppIndexed);
            bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bxyr(), bxys()),
            System.Drawing.Imaging.ImageLockMode.ReadWrite,
            System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            // Stride can exceed the row width because of padding. With bxyr() 5, a stride of 8
            // puts row 1 at offset 8, and the three padding bytes stay zero.
            var stride = System.Math.Abs(bitmapData.Stride);
            var buffer = new System.Byte[stride * bxys()];
            for (row = 0; row < bxys(); row++)
            {
                var source = new SpanView<System.Byte>(bxyt(), row * bxyr(), bxyr());
                var target = new SpanView<System.Byte>(buffer, row * stride, bxyr());
                source.CopyTo(target);
            }
            System.Runtime.InteropServices.Marshal.Copy
            (buffer, 0, bitmapData.Scan0, buffer.Length);
            return new Bitmap2(bitmap);
        }
        catch (System.Exception ex)
        {
            if (bitmap != null)
            {
                if (bitmapData != null)
                {
                    bitmap.UnlockBits(bitmapData);
                    // Nulling bitmapData here stops the finally block from unlocking the same
                    // bitmap a second time.
                    bitmapData = null;
                }
                bitmap.Dispose();
            }
            throw new ImageException(StringTable2.Lookup(-2077086080), ex);
        }
        finally
        {
            // This unlock covers the success path. The caller receives the bitmap already
            // unlocked.
            if (bitmapData != null && bitmap != null)
            {
                bitmap.UnlockBits(bitmapData);
            }
        }
    }
}
