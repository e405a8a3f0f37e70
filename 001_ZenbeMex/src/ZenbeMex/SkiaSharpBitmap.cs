/*
 * Wraps raw pixel bytes in a SkiaSharp SKBitmap by allocating a bitmap of the given size and
 * copying the bytes into its pixel memory.
 */
using System;

using SkiaSharp;

namespace ZenbeMex
{
    internal sealed class SkiaSharpBitmap : BitmapStrategy<SKBitmap>
    {
        public SkiaSharpBitmap(int width, int height, byte[] bitmapData) : base(width, height, bitmapData)
        {
        }

        protected override object CreateBitmap()
        {
            // Bytes per pixel pick the format: a 10 by 10 image with 400 bytes gives BGRA, while
            // 100 bytes, or any other ratio than 4, gives 8-bit gray.
            SKImageInfo skImageInfo = BitmapData.Length / (Width * Height) == 4
                ? new SKImageInfo(Width, Height, SKColorType.Bgra8888, SKAlphaType.Unpremul)
                : new SKImageInfo(Width, Height, SKColorType.Gray8, SKAlphaType.Opaque);
            SKBitmap bitmap = new SKBitmap(skImageInfo);
            SKPixmap pixmap = bitmap.PeekPixels();
            // Returns null when the bitmap exposes no pixel memory to copy into.
            if (pixmap == null)
                return null;

            Span<byte> bitmapBuffer = pixmap.GetPixelSpan<byte>();
            BitmapData.CopyTo(bitmapBuffer);

            return bitmap;
        }
    }
}
