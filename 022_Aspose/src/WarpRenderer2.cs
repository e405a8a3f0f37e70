/*
 * Applies a warp to a layer's pixels and keeps the outcome for later calls. Warp rescales the mesh
 * in the settings, renders it, trims zero borders for some layers and projects onto a
 * non-rectangular quadrilateral. It then records the final bounds, the mapped mesh and an applied
 * flag. CropToBounds cuts the stored bounds out of a pixel buffer, or adopts the buffer's bounds
 * when none are stored.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.Warp;
using Aspose.PSD.FileFormats.Psd.Projective;
using PointD = Aspose.FileFormats.Psd.Projective.PointD;
using Rectangle = Aspose.PSD.Rectangle;
using Size = Aspose.PSD.Size;

internal sealed class WarpRenderer2
{
	/// <summary>
	/// Reset to false at the start of every Warp and set to true only once rendering has run.
	/// </summary>
	private bool applied;
	/// <summary>
	/// Bounds of the last Warp result, which CropToBounds later cuts out.
	/// </summary>
	private Rectangle bounds;
	private MappedWarpStyle mesh;
	/// <summary>
	/// Set by callers; when non-empty and different from the layer bounds, it triggers a second
	/// mesh rescale.
	/// </summary>
	private Size size;

	public WarpRenderer2()
	{
	}

	internal bool Applied()
	{
		return this.applied;
	}

	internal void Applied(bool applied)
	{
		this.applied = applied;
	}

	internal Rectangle Bounds()
	{
		return this.bounds;
	}

	internal void Bounds(Rectangle bounds)
	{
		this.bounds = bounds;
	}

	internal MappedWarpStyle Mesh()
	{
		return this.mesh;
	}

	private void Mesh(MappedWarpStyle mesh)
	{
		this.mesh = mesh;
	}

	internal Size Size()
	{
		return this.size;
	}

	internal void Size(Size size)
	{
		this.size = size;
	}

	internal PixelsData CropToBounds(PixelsData source)
	{
		// With no stored bounds, the source's bounds are adopted and its pixel array is returned
		// unchanged with the origin moved to 0,0.
		if (this.Bounds().Width == 0 || this.Bounds().Height == 0)
		{
			this.Bounds(source.Bounds);
			return new PixelsData(source.Pixels, new Rectangle(0, 0, this.Bounds().Width, this.Bounds().Height));
		}
		int[] pixels = new int[this.Bounds().Width * this.Bounds().Height];
		int offsetY = (this.Bounds().Y >= 0) ? this.Bounds().Y : (-this.Bounds().Y);
		int offsetX = ((this.Bounds().X >= 0) ? this.Bounds().X : (-this.Bounds().X));
		for (int row = 0; row < this.Bounds().Height; row++)
		{
			// For bounds at X 2, Y 1 and width 3 over a source 10 wide, row 0 starts at index 12
			// and row 1 at 22. A row that would run past the end of the source is skipped and
			// stays zero.
			int sourceIndex = offsetX + (row + offsetY) * source.Bounds.Width;
			int targetIndex = row * this.Bounds().Width;
			if (sourceIndex + this.Bounds().Width <= source.Pixels.Length)
			{
				// BlockCopy counts bytes, hence the factor of 4 for each int pixel.
				Buffer.BlockCopy(source.Pixels, sourceIndex * 4, pixels, targetIndex * 4, this.Bounds().Width * 4);
			}
		}
		return new PixelsData(pixels, new Rectangle(0, 0, this.Bounds().Width, this.Bounds().Height));
	}

	internal PixelsData Warp(IBoundsProvider layer, WarpSettings settings, PixelsData source, Quadrilateral quadrilateral)
	{
		this.Applied(false);
		// Rendering happens only when a warp exists and has an effect: a custom style needs a
		// non-empty mesh, and any other style needs a nonzero Value. Otherwise an empty PixelsData
		// is returned.
		if (layer != null && layer.HasWarp() && ((settings.Style == WarpStyles.Custom && !settings.HasEmptyMesh()) || (settings.Style != WarpStyles.Custom && settings.Value != 0d)))
		{
			Rectangle layerBounds = layer.GetBounds();
			// Both rescales change the settings in place before rendering. The first aligns the
			// mesh between the layer and source sizes, and the second between the stored size and
			// the layer size.
			if (!layerBounds.IsEmpty && (source.Bounds.Width != layerBounds.Width || source.Bounds.Height != layerBounds.Height))
			{
				WarpMeshBuilder.ScaleMeshPoints(new Size(layerBounds.Width, layerBounds.Height), new Size(source.Bounds.Width, source.Bounds.Height), settings);
			}

			if (!layerBounds.IsEmpty && (this.Size().Width != layerBounds.Width || this.Size().Height != layerBounds.Height) && !this.Size().IsEmpty)
			{
				WarpMeshBuilder.ScaleMeshPoints(new Size(this.Size().Width, this.Size().Height), new Size(layerBounds.Width, layerBounds.Height), settings);
			}

			PixelsData warped = WarpRenderer.RenderWarp(new PixelsData(source.Pixels, source.Bounds), settings);

			this.Applied(true);

			// Bounds is set here and again after trimming and projection, so in the end it
			// describes the returned pixels.
			this.Bounds(warped.Bounds);
			PixelsData result = new PixelsData(warped.Pixels, warped.Bounds);

			if (layer is WarpBoundsProvider)
			{
				result = TrimTransparent(result);
			}

			if (!quadrilateral.IsRectangle())
			{
				result = ApplyProjection(result, quadrilateral);
			}
			this.Bounds(result.Bounds);

			this.Mesh(WarpHelper.MapWarpStyle(settings));
			return result;
		}
		return new PixelsData();
	}

	private static PixelsData ApplyProjection(PixelsData source, Quadrilateral quadrilateral)
	{
		// The quadrilateral is moved by its own shift before its size is measured.
		Quadrilateral shifted = quadrilateral.Offset(new PointD(quadrilateral.GetShiftX(), quadrilateral.GetShiftY()));
		// Dimensions are rounded, so a width of 10.6 gives 11 pixels.
		int height = (int)Math.Round(shifted.GetHeight());
		int width = (int)Math.Round(shifted.GetWidth());
		ProjectiveImage image = new ProjectiveImage(source.Pixels, source.Bounds.Size, shifted);
		int[] pixels = new int[height * width];
		image.SetPixels(pixels, new Size(width, height));
		return new PixelsData(pixels, new Rectangle(0, 0, width, height));
	}

	private static PixelsData TrimTransparent(PixelsData source)
	{
		Rectangle bounds = source.Bounds;
		int width = bounds.Width;
		int height = bounds.Height;
		int[] pixels = source.Pixels;
		// Starting left and top at the far edge and right and bottom at -1 lets the first nonzero
		// pixel set all four. If no pixel is nonzero, left stays above right and an empty result
		// is returned.
		int top = height;
		int bottom = -1;
		int left = width;
		int right = -1;
		int index = 0;
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				if (pixels[index] != 0)
				{
					if (x < left)
					{
						left = x;
					}
					if (x > right)
					{
						right = x;
					}
					if (y < top)
					{
						top = y;
					}
					if (y > bottom)
					{
						bottom = y;
					}
				}
				index++;
			}
		}
		if (left > right || top > bottom)
		{
			return new PixelsData(new int[0], new Rectangle(0, 0, 0, 0));
		}
		// For example, a 4x3 image whose only nonzero pixels are at (1,1) and (2,2) trims to 2x2,
		// and row 0 is copied from byte (1 + 1*4)*4 = 20.
		int trimmedWidth = right - left + 1;
		int trimmedHeight = bottom - top + 1;
		int rowBytes = trimmedWidth * 4;
		int[] trimmed = new int[trimmedWidth * trimmedHeight];
		for (int row = 0; row < trimmedHeight; row++)
		{
			int sourceOffset = (left + (top + row) * width) * 4;
			int targetOffset = row * rowBytes;
			Buffer.BlockCopy(pixels, sourceOffset, trimmed, targetOffset, rowBytes);
		}
		return new PixelsData(trimmed, new Rectangle(0, 0, trimmedWidth, trimmedHeight));
	}
}
