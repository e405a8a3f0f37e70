/*
 * Accumulates pixel writes in an in-memory bitmap, then on Dispose encodes it as PNG and hands the
 * bytes to the RasterNode passed in.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class ImageCapture : IDisposable
{
	private readonly RasterNode rasterNode;
	private readonly Bitmap bitmap;

	public ImageCapture(Size size, RasterNode node)
	{
		this.rasterNode = node;
		this.bitmap = new Bitmap(size.Width, size.Height);
	}

	public void SetPixels(Int32[] data, Rectangle rect)
	{
		RasterNode.WritePixels(this.bitmap, data, rect);
	}

	public void Dispose()
	{
		// Commit must run before the bitmap is disposed, because it saves that bitmap; the BMP
		// conversion branch is skipped for PNG.
		this.Commit(BlockKind3.None, ImageFormat.Png);
		this.bitmap.Dispose();
	}

	private void Commit(BlockKind3 kind, ImageFormat format)
	{
		this.rasterNode.SetKind(kind);
		MemoryStream stream = new MemoryStream();
		try
		{
			this.bitmap.Save(stream, format);
			this.rasterNode.SetData(stream.ToArray());
			if (format.Equals(ImageFormat.Bmp))
				this.rasterNode.SetData(BitMatrix.Convert(this.rasterNode.ImageData()));
		}
		finally
		{
			stream.Dispose();
		}
	}
}
