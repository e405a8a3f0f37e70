using System;
using SelneNo;

/// <summary>
/// Fills raster images with the shape's color.
/// </summary>
internal sealed class ImageFiller : FillShape, IGraphicsPainter
{
	/// <summary>
	/// Fills every pixel of the image with the current color. A fully transparent color writes transparent pixels.
	/// </summary>
	/// <param name="image">The image to fill; it must be based on the <see cref="T:SelneNo.RasterImage" /> class.</param>
	/// <exception cref="T:System.ArgumentNullException">
	/// <paramref name="image" /> is <c>null</c>.
	/// </exception>
	/// <exception cref="T:SelneNo.CoreExceptions.ImageException">
	/// The argument is not of the <see cref="T:SelneNo.RasterImage" /> type.
	/// </exception>
	public override void RenderImage(Image image)
	{
		if (image == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312533033));
		}
		RasterImage rasterImage = image.GetRasterImage(null) as RasterImage;
		if (rasterImage == null)
		{
			throw new SelneNo.CoreExceptions.ImageException(StringDecoder.DecodeString(312533052));
		}
		Rectangle bounds = rasterImage.Bounds;
		int[] pixels = new int[bounds.Width * bounds.Height];
		Color color = GetColor();
		int argb = color.ToArgb();
		// A colour with zero alpha is stored as 0 whatever its RGB channels hold, so a transparent
		// fill never leaves colour bits behind.
		if (GetColor().A == 0)
		{
			argb = 0;
		}
		// A new int array is already all zeros, so the fill is skipped when the value to write is
		// 0.
		if (argb != 0)
		{
			Array.Fill(pixels, argb);
		}
		rasterImage.SaveArgb32Pixels(bounds, pixels);
	}

	/// <summary>
	/// Clears the drawing surface and fills it with the specified background color.
	/// </summary>
	/// <param name="newGraphics">The new <see cref="T:System.Drawing.Graphics" /> object to clear.</param>
	/// <param name="backgroundColor">The <see cref="T:System.Drawing.Color" /> used to fill the surface of the drawing.</param>
	protected override void InternalClear(System.Drawing.Graphics newGraphics, System.Drawing.Color backgroundColor)
	{
		newGraphics.Clear(backgroundColor);
	}

	public void ClearImage(SelneNo.Graphics graphics)
	{
		// The z-order manager is emptied first and then handed to Clear, so Clear receives it with
		// no entries.
		graphics.GetZOrderManager().Clear();
		graphics.Clear(graphics.GetZOrderManager());
	}
}
