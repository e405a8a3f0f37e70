/*
 * Holds a Bitmap2 and applies each effect by drawing into a new bitmap of the needed size, calling
 * cbos on the old one and swapping the new one in. A color kernel set through GetMetadata or
 * SetMetadata stays pending until ApplyMetadata bakes it into the image. Every effect calls
 * ApplyMetadata first, so pixel copies see the adjusted colors. ownsImage decides whether Dispose
 * releases the image, and it becomes true once the node has created or replaced the bitmap.
 */
using System;
using System.Drawing;
using System.IO;

// ----------------------------------------------------------------------
// Description:
//     This class represents an image and manages its drawing on graphic with effect interface.
// ----------------------------------------------------------------------
internal sealed class BlockNode : IDisposable
{
	public BlockNode(BrushTarget in_image)
		: this(new Bitmap2(in_image))
	{
		// The bitmap was made here, so this node disposes it; the Bitmap2 constructor leaves
		// ownsImage false and the bitmap stays the caller's.
		ownsImage = true;
	}

	public BlockNode(byte[] in_buffer)
		: this(new Bitmap2(in_buffer))
	{
		ownsImage = true;
	}

	public BlockNode(Bitmap2 in_image)
	{
		if (in_image == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076937414));
		image = in_image;
	}

	public void ApplyMetadata()
	{
		if (image == null)
			throw new ObjectDisposedException(StringTable2.Lookup(-2076937417));
		if (imageKernel == null)
			return;
		image.cvfz(imageKernel);
		// Cleared so the kernel is applied once, even though every effect calls this method.
		imageKernel = null;
	}

	public void Flatten(ColorValue2 in_penMask)
	{
		if (in_penMask == (ColorValue2)null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076937382));
		ApplyMetadata();
		Rectangle rect = new Rectangle(0, 0, image.cbow(), image.cbox());
		Bitmap2 imageClone = new Bitmap2(rect.Width, rect.Height);
		GraphicsCanvas g = new GraphicsCanvas(imageClone);
		try
		{
			g.afct(in_penMask, 0f, 0f, rect.Width, rect.Height);
		}
		finally
		{
			g.Dispose();
		}
		// The current image is drawn with cvfz, rectangle to rectangle, into the bitmap already
		// filled with in_penMask, and that bitmap then replaces it.
		image.cvfz(rect, imageClone, rect);
		image.cbos();
		image = imageClone;
		ownsImage = true;
	}

	// ----------------------------------------------------------------------
	// Description:
	//     Adds a white border of the given width in pixels.
	// ----------------------------------------------------------------------
	public void AddBorder(int in_bodr, bool in_internal, bool in_external)
	{
		AddColoredBorder(in_bodr, in_internal, in_external, new ColorValue2(1, 255, 255, 255));
	}

	// ----------------------------------------------------------------------
	// Description:
	//     Adds a border of the given width in pixels with in_color.
	// ----------------------------------------------------------------------
	public void AddColoredBorder(int in_bodr, bool in_internal, bool in_external, ColorValue2 in_color)
	{
		// Widths of 1, 0 and below leave the image unchanged.
		if (in_bodr <= 1)
			return;
		int toLeft = in_bodr;
		int toUp = in_bodr;
		ApplyMetadata();
		int oldImageW = image.cbow();
		int oldImageH = image.cbox();
		Rectangle inImageSrcRect = new Rectangle(0, 0, image.cbow(), image.cbox());
		Rectangle toImageSrcRect = new Rectangle(in_bodr, in_bodr, inImageSrcRect.Width, inImageSrcRect.Height);
		// E.g. a 100×50 image with in_bodr 5 becomes 110×60, filled with in_color, with the
		// original drawn at (5, 5).
		Bitmap2 outImage = new Bitmap2(image.cbow() + 2 * in_bodr, image.cbox() + 2 * in_bodr);
		GraphicsCanvas g = new GraphicsCanvas(outImage);
		try
		{
			g.afct(in_color, 0f, 0f, outImage.cbow(), outImage.cbox());
		}
		finally
		{
			g.Dispose();
		}
		try
		{
			image.cvfz(inImageSrcRect, outImage, toImageSrcRect);
		}
		finally
		{
			image.cbos();
		}
		image = outImage;
		BorderEffect differPixels = new BorderEffect(in_bodr);
		differPixels.baon(image);
		if (in_external)
		{
			// In external mode the result is cut back to the original 100×50 area at (toLeft,
			// toUp), after BorderEffect has run on the enlarged image, so the size is unchanged.
			Rectangle externalRect = new Rectangle(toLeft, toUp, oldImageW, oldImageH);
			Bitmap2 oldImage = image.cvfz(externalRect);
			image.cbos();
			image = oldImage;
		}
		ownsImage = true;
	}

	public void DrawStripes(int in_color_on, int in_color_out, StripeOrientation in_direction)
	{
		ApplyMetadata();
		Rectangle inImageSrcRect = new Rectangle(0, 0, image.cbow(), image.cbox());
		Bitmap2 blendedImage = new Bitmap2(image.cbow(), image.cbox());
		int blendHeight = (in_direction == StripeOrientation.Vertical) ? image.cbox() : image.cbow();
		int colorsStep = in_color_on - in_color_out;
		// One band per lighting step, but never more bands than pixels along the stripe direction.
		// E.g. vertical, in_color_on 100 and in_color_out 40 over 200 rows give 60 bands, a step
		// of 1 and bands of round(200 / 60) = 3 rows. Rows 180–199 are then drawn at lighting 100.
		// Equal colors skip the loop, and the whole image becomes one portion at in_color_out.
		int blendPortionCount = Math.Min(Math.Abs(colorsStep), blendHeight);
		float colorsPortionStep = blendPortionCount > 0 ? (float)colorsStep / blendPortionCount : 0f;
		int portionHeight = (int)Math.Round((double)blendHeight / blendPortionCount);
		try
		{
			int destY = 0;
			int sourceW = image.cbow();
			int sourceH = image.cbox();
			for (int y = 0; y < blendPortionCount; ++y)
			{
				Rectangle imageDrawRect = (in_direction == StripeOrientation.Vertical) ?
					new Rectangle(0, destY, sourceW, portionHeight) : new Rectangle(destY, 0, portionHeight, sourceH);
				destY += portionHeight;
				DrawLitPortion(imageDrawRect, inImageSrcRect, in_color_out + (int)(colorsPortionStep * y), blendedImage);
			}

			if ((in_direction == StripeOrientation.Vertical && destY < image.cbox()) ||
				(in_direction == StripeOrientation.Horizontal && destY < image.cbow()))
			{
				Rectangle lastDrawPortion = (in_direction == StripeOrientation.Vertical) ?
					new Rectangle(0, destY, image.cbow(), image.cbox() - destY) : new Rectangle(destY, 0, image.cbow() - destY, image.cbox());
				DrawLitPortion(lastDrawPortion, inImageSrcRect, in_color_out + (int)(colorsPortionStep * blendPortionCount), blendedImage);
			}
		}
		finally
		{
			image.cbos();
		}
		image = blendedImage;
		ownsImage = true;
	}

	private void DrawLitPortion(Rectangle in_draw_rect, Rectangle in_src_rect, int in_lighting, Bitmap2 imageSrc)
	{
		Bitmap2 currentImage = new Bitmap2(image.cbow(), image.cbox());
		try
		{
			// Each portion copies the whole source image and adjusts all of it with a kernel built
			// from djce(in_lighting). It then copies only in_draw_rect into the bitmap passed as
			// imageSrc.
			image.cvfz(in_src_rect, currentImage, in_src_rect);
			ImageKernel colorMatrix = new ImageKernel();
			colorMatrix.ecco(ImageFilters.djce(in_lighting));
			currentImage.cvfz(colorMatrix);
			currentImage.cvfz(in_draw_rect, imageSrc, in_draw_rect);
		}
		finally
		{
			currentImage.Dispose();
		}
	}

	// ----------------------------------------------------------------------
	// Description:
	//     This function returns the image buffer.
	// Return : this image buffer.
	// ----------------------------------------------------------------------
	public byte[] SaveToBytes()
	{
		MemoryStream outMs = new MemoryStream();
		try
		{
			image.cvfz(outMs, ImageFormat3.Png);
			return StreamUtil.ReadAllBytes(outMs);
		}
		finally
		{
			outMs.Dispose();
		}
	}

	public void Dispose()
	{
		// A caller's bitmap that no effect replaced is left alone and still referenced. An owned
		// one is released and nulled, after which ApplyMetadata throws ObjectDisposedException.
		if (image != null && ownsImage)
		{
			image.Dispose();
			image = null;
		}
	}

	public void Close()
	{
		Dispose();
	}

	public ImageKernel GetMetadata()
	{
		// Created on first request so callers can edit the returned kernel in place; edits take
		// effect at the next ApplyMetadata.
		if (imageKernel == null)
			imageKernel = new ImageKernel();
		return imageKernel;
	}

	public void SetMetadata(ImageKernel in_colorMatrix)
	{
		imageKernel = in_colorMatrix;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool ownsImage;

	// ----------------------------------------------------------------------
	// Description:
	//     the image object.
	// ----------------------------------------------------------------------
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Bitmap2 image;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ImageKernel imageKernel;
}
