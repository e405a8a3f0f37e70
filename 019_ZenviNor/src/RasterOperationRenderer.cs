/*
 * Draws a shape through a RenderBridge while honouring the device context's binary raster
 * operation. R2_NOP draws nothing. R2_COPYPEN, or no selected region or brush, draws straight
 * through the bridge via the subclass's RenderCore. Any other case draws into the context's
 * secondary image and sets the flipped flag. DisposeSource then merges that image into the primary
 * one pixel by pixel with ComputePixel, disposes it and clears the flag. The bridge source is
 * restored after each drawing call.
 */
using System;
using System.Runtime.InteropServices;

internal abstract class RasterOperationRenderer : EntityReaderBase
{
	internal abstract void RenderCore(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context);

	internal override void ReadFrom(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		// The bridge source is captured before Commit and restored in the finally, so the caller
		// sees the same source even if drawing throws.
		var source = bridge.GetSource();
		try
		{
			bridge.Commit();
			bridge.SetPen(context.GetDefaultPen().Clone());
			// The context's combined transform is prepended to the bridge's current transform
			// before any drawing path runs.
			bridge.Show(context.BuildCombinedTransform(), MatrixOrder.Prepend);
			if (context.GetRasterOperation() != RasterOp.R2_NOP)
			{
				if (context.GetRasterOperation() != RasterOp.R2_COPYPEN
					&& (context.GetSelectedRegion() != null || context.GetSelectedBrush() != null))
				{
					// The offscreen path later merges into the primary image, so without one this
					// throws NotSupportedException before anything is drawn.
					if (context.GetPrimaryFont() == null)
						throw new NotSupportedException(ResourceStrings2.GetString(-923736137));
					RenderOffscreen(shape, bridge, context);
					return;
				}
				RenderCore(shape, bridge, context);
			}
		}
		finally
		{
			bridge.SetSource(source);
		}
	}

	/// <summary>
	/// The secondary image is disposed and the flipped flag cleared in the finally, so the
	/// offscreen state is reset even when merging throws.
	/// </summary>
	public static void DisposeSource(DeviceContext2 context)
	{
		try
		{
			ApplyRasterOperation(context.GetSecondaryFont(), context.GetRasterOperation(), context);
		}
		finally
		{
			context.GetSecondaryFont().Dispose();
			context.SetSecondaryFont(null);
			context.SetFlipped(false);
		}
	}

	/// <summary>
	/// Both images are locked at the primary image's width and height, so the secondary image must
	/// be at least that large. Pixels are copied into managed arrays, combined into the target
	/// array and copied back to the primary image only; the source is locked read-only.
	/// </summary>
	private static void ApplyRasterOperation(RasterImage3 image, RasterOp operation, DeviceContext2 context)
	{
		int width = context.GetPrimaryFont().GetWidth();
		int height = context.GetPrimaryFont().GetHeight();
		IndexRecord2 sourceData = image.LockBits(new IntRectangle(0, 0, width, height), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
		IndexRecord2 targetData = context.GetPrimaryFont().LockBits(new IntRectangle(0, 0, width, height), LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
		IntPtr sourcePointer = sourceData.Handle();
		IntPtr targetPointer = targetData.Handle();
		int count = width * height;
		int[] sourcePixels = new int[count];
		int[] targetPixels = new int[count];
		Marshal.Copy(sourcePointer, sourcePixels, 0, count);
		Marshal.Copy(targetPointer, targetPixels, 0, count);
		int background = context.GetMetaFormat().GetBackgroundColor().ToArgb();
		for (int row = 0; row < height; row++)
		{
			for (int column = 0; column < width; column++)
			{
				// Row-major index into packed 32bpp pixels; in a 4-pixel-wide image, row 2 column
				// 1 is index 9.
				int index = row * width + column;
				targetPixels[index] = ComputePixel(sourcePixels[index], targetPixels[index], operation, background);
			}
		}
		Marshal.Copy(targetPixels, 0, targetPointer, count);
		image.UnlockBits(sourceData);
		context.GetPrimaryFont().UnlockBits(targetData);
	}

	/// <summary>
	/// For any operation other than R2_NOP and R2_COPYPEN, this widens the path by a clone of the
	/// bridge pen, refreshes the bridge and rounds the found bounds to integers, then restores the
	/// bridge source. Other operations return IntRectangle.Empty.
	/// </summary>
	private static IntRectangle ComputeBounds(StoreHandle path, RenderBridge bridge, RasterOp operation)
	{
		IntRectangle bounds = IntRectangle.Empty;
		if (operation != RasterOp.R2_NOP && operation != RasterOp.R2_COPYPEN)
		{
			path.Apply(bridge.GetTarget());
			StoreHandle pen = bridge.GetPen().Clone();
			pen.Apply(bridge.GetTarget());
			path.Add(pen);
			var source = bridge.GetSource();
			bridge.Commit();
			bridge.Refresh();
			bounds = IntRectangle.CreateRounded(path.Find(bridge));
			bridge.SetSource(source);
		}
		return bounds;
	}

	/// <summary>
	/// Renders into a bridge over the secondary image with the default pen and the main bridge's
	/// target, then sets the flipped flag to mark offscreen content for DisposeSource.
	/// </summary>
	private void RenderOffscreen(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		var source = bridge.GetSource();
		try
		{
			using (var offscreen = RenderBridge.FromHandle(context.GetSecondaryFont()))
			{
				offscreen.SetPen(context.GetDefaultPen().Clone());
				offscreen.SetTarget(bridge.GetTarget());
				RenderCore(shape, offscreen, context);
				context.SetFlipped(true);
			}
		}
		finally
		{
			bridge.SetSource(source);
		}
	}

	/// <summary>
	/// A zero source pixel leaves the destination untouched. A zero destination is replaced by a
	/// nonzero background first. Most operations keep the destination alpha and apply the bitwise
	/// operation to the low 24 colour bits. For R2_XORPEN, destination 0xFF112233 and source
	/// 0xFF0F0F0F give 0xFF000000 | 0x1E2D3C = 0xFF1E2D3C.
	/// </summary>
	internal static int ComputePixel(int source, int destination, RasterOp operation, int background)
	{
		if (source == 0)
			return destination;
		if (destination == 0 && background != 0)
			destination = background;

		const int alphaMask = unchecked((int)0xFF000000);
		const int colorMask = 0x00FFFFFF;
		int alpha = destination & alphaMask;
		switch (operation)
		{
			// R2_BLACK yields opaque black and R2_WHITE yields -1, which is 0xFFFFFFFF (opaque
			// white), whatever the inputs.
			case RasterOp.R2_BLACK:
				return alphaMask;
			case RasterOp.R2_NOTMERGEPEN:
				return alpha | (~(destination | source) & colorMask);
			case RasterOp.R2_MASKNOTPEN:
				return alpha | (destination & ~source & colorMask);
			case RasterOp.R2_NOTCOPYPEN:
				return alpha | (~source & colorMask);
			case RasterOp.R2_MASKPENNOT:
				return alpha | (~destination & source & colorMask);
			case RasterOp.R2_NOT:
				return alpha | (~destination & colorMask);
			case RasterOp.R2_XORPEN:
				return alpha | ((destination ^ source) & colorMask);
			case RasterOp.R2_NOTMASKPEN:
				return alpha | (~(destination & source) & colorMask);
			case RasterOp.R2_MASKPEN:
				return alpha | (destination & source & colorMask);
			case RasterOp.R2_NOTXORPEN:
				return alpha | (~(destination ^ source) & colorMask);
			case RasterOp.R2_NOP:
				return destination;
			case RasterOp.R2_MERGENOTPEN:
				return alpha | ((destination | ~source) & colorMask);
			// R2_COPYPEN and unknown operations return the source with its own alpha, not the
			// destination alpha.
			case RasterOp.R2_COPYPEN:
				return source;
			case RasterOp.R2_MERGEPENNOT:
				return alpha | ((~destination | source) & colorMask);
			case RasterOp.R2_MERGEPEN:
				return alpha | ((destination | source) & colorMask);
			case RasterOp.R2_WHITE:
				return -1;
			default:
				return source;
		}
	}
}
