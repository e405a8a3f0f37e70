/*
 * Collects pixel tiles in a 32-bit premultiplied ARGB raster of a fixed size and, on Dispose,
 * encodes that raster as PNG and hands the encoded bytes to the texture. Tiles reach the texture
 * only through Dispose, so callers must dispose the writer after the last WriteTile.
 */
using System;

/// <summary>
/// Writes pixel tiles into an image and stores it in a texture.
/// </summary>
internal sealed class BitmapPageWriter : IDisposable
{
	private readonly BitmapTexture texture;

    private readonly RasterImage3 image;
    
    public BitmapPageWriter(PixelPoint size, BitmapTexture texture)
    {
		this.texture = texture;
		this.image = new RasterImage3(size.GetX(), size.GetY(), PixelFormat3.Format32bppPArgb);
	}

	public void WriteTile(int[] pixels, IntRectangle bounds)
    {
        BitmapTexture.WritePixels(this.image, pixels, bounds);
    }

    public void Dispose()
    {
        // Saving has to come before disposing the image, because the encoder reads the pixels from
        // it.
        SaveImage(default(CompressionMode5), ImageFormatId.GetPng());
        this.image.Dispose();
	}

    private void SaveImage(CompressionMode5 compression, ImageFormatId format)
    {
        this.texture.SetLayer(compression);

        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            this.image.Write6(stream, format);

            this.texture.SetPixelData(stream.ToArray());

            if (format.Equals(ImageFormatId.GetBmp())) 
            {
                this.texture.SetPixelData(ImageBuffer.NormalizeBmpBytes(this.texture.GetPixelData()));
            }
        }
    }
}
