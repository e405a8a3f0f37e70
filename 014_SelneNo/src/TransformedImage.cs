/*
 * Drawable that paints an image into a parallelogram given by Points and can also record itself as
 * a raster node holding the saved image. When the visible flag is set, the graphics transform is
 * reset. The points are then mapped through the saved transform plus a vertical shift by the
 * bounds' Y, and their axis-aligned box becomes the destination. The image is resampled into that
 * box and drawn clipped to Bounds, and the saved transform is restored in a finally block. When
 * the flag is clear, the image goes straight to GDI+ DrawImage. That path has a separate branch
 * for POSIX platforms when image attributes are present.
 */
using System;

internal sealed class TransformedImage : DrawableBase, IUnitProvider, IBoundedObject, IRenderSettings3
{
	private SelneNo.Size targetSize;

	private SelneNo.PointF targetLocation;

	private SelneNo.PointF[] points;

	private SelneNo.Rectangle bounds;

	private bool visible;

	public TransformedImage()
	{
	}

	public SelneNo.PointF[] Points()
	{
		return points;
	}

	public void SetPoints(SelneNo.PointF[] value)
	{
		points = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SelneNo.Rectangle GetBounds()
	{
		return bounds;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBounds(SelneNo.Rectangle value)
	{
		bounds = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool GetVisible()
	{
		return visible;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetVisible(bool value)
	{
		visible = value;
	}

	public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics graphics)
	{
		// The clip is the inflated bounds of the point path in the drawable's unit.
		return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), Points());
	}

	protected override void DrawContent(SelneNo.RasterImage rasterImage, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
	{
		SelneNo.Image image = GetImage();
		if (image == null)
		{
			return;
		}
		if (GetVisible())
		{
			// A copy is kept so the transform can be restored after ResetTransform.
			System.Drawing.Drawing2D.Matrix matrix = graphics.Transform.Clone();
			SelneNo.Extensions.ImageExtensions.GdiTileBuffer tileBuffer = null;
			try
			{
				graphics.ResetTransform();
				SelneNo.RectangleF destRect = GetDestinationRectangle();
				// The destination is computed only on the first call; later calls reuse the stored
				// rectangle and size. The tile buffer and filter are built on every call.
				if (destRect.IsEmpty)
				{
					System.Drawing.PointF[] gdiPoints = SelneNo.Extensions.PointExtensions.ToGdiPoints(Points());
					System.Drawing.Drawing2D.Matrix pointMatrix = matrix.Clone();
					// Append applies the Y shift after the existing transform.
					pointMatrix.Translate(0f, (float)GetBounds().Y, System.Drawing.Drawing2D.MatrixOrder.Append);
					pointMatrix.TransformPoints(gdiPoints);
					pointMatrix.Dispose();
					destRect = (SelneNo.RectangleF)GraphicsConversions.ToAspose(GetBoundingRectangle(gdiPoints));
					// The size is truncated, e.g. a width of 99.7 becomes 99.
					targetSize = new SelneNo.Size((int)destRect.Width, (int)destRect.Height);
					targetLocation = destRect.Location;
				}
				tileBuffer = new SelneNo.Extensions.ImageExtensions.GdiTileBuffer(image.Palette, destRect, SelneNo.Extensions.ImageAttributesExtensions.ToGdiImageAttributes(GetImageAttributes()));
				// Resamples from the full source size to the target size stored on the first draw.
				ResampleFilter resampleFilter = new ScanlineDecoder(image.Width, image.Height, targetSize.Width, targetSize.Height, tileBuffer, image.GetInterpolation());
				SetDestinationRectangle(destRect);
				// Only the part of the destination inside Bounds is drawn; nothing is drawn when
				// the two do not overlap.
				SelneNo.RectangleF rectangleF = SelneNo.RectangleF.Intersect(destRect, GetBounds());
				if (!rectangleF.IsEmpty)
				{
					tileBuffer.DrawTo(graphics, SelneNo.Rectangle.Ceiling(GetBounds()));
					SelneNo.Extensions.ImageExtensions.ToGdiImage(image, rectangleF, targetLocation, resampleFilter);
				}
			}
			finally
			{
				graphics.Transform = matrix;
				// The tile buffer is disposed after every draw; the next draw builds a new one.
				tileBuffer?.Dispose();
			}
		}
		else
		{
			System.Drawing.Image image2 = SelneNo.Extensions.ImageExtensions.ToGdiImage(image);
			try
			{
				// Without image attributes a plain GDI+ call draws into the three points on every
				// platform.
				if (GetImageAttributes() == null)
				{
					graphics.DrawImage(image2, SelneNo.Extensions.PointExtensions.ToGdiPoints(Points()), SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(GetSourceRectangle()), (System.Drawing.GraphicsUnit)GetSourceUnit());
				}
				else if (!PlatformFlags2.IsPosixPlatform())
				{
					graphics.DrawImage(image2, SelneNo.Extensions.PointExtensions.ToGdiPoints(Points()), SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(GetSourceRectangle()), (System.Drawing.GraphicsUnit)GetSourceUnit(), SelneNo.Extensions.ImageAttributesExtensions.ToGdiImageAttributes(GetImageAttributes()));
				}
				else
				{
					// The origin comes from Points[0], the width from Points[1].X and the height
					// from Points[2].Y, so only the axis-aligned extent is kept; all four values
					// are then converted from points to pixels.
					SelneNo.RectangleF rectangleF2 = new SelneNo.RectangleF(Points()[0], new SelneNo.SizeF(Points()[1].X - Points()[0].X, Points()[2].Y - Points()[0].Y));
					rectangleF2.Width = (float)UnitConverter2.PointsToPixels((double)rectangleF2.Width);
					rectangleF2.Height = (float)UnitConverter2.PointsToPixels((double)rectangleF2.Height);
					rectangleF2.X = (float)UnitConverter2.PointsToPixels((double)rectangleF2.Left);
					rectangleF2.Y = (float)UnitConverter2.PointsToPixels((double)rectangleF2.Top);
					graphics.DrawImage(image2, System.Drawing.Rectangle.Round(GraphicsConversions.ToDrawing(rectangleF2)), GetSourceRectangle().Left, GetSourceRectangle().Top, GetSourceRectangle().Width, GetSourceRectangle().Height, System.Drawing.GraphicsUnit.Pixel, SelneNo.Extensions.ImageAttributesExtensions.ToGdiImageAttributes(GetImageAttributes()));
				}
			}
			finally
			{
				if (image2 != null)
				{
					((System.IDisposable)image2).Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Builds an integer box around the points by truncating each coordinate and then taking the
	/// minimum and maximum, e.g. (1.9, 2) and (5.2, 7.8) give X 1, Y 2, width 4, height 5.
	/// </summary>
	private static System.Drawing.Rectangle GetBoundingRectangle(System.Drawing.PointF[] rot)
	{
		int num2 = (int)rot[0].X;
		int num = (int)rot[0].Y;
		int num3 = num2;
		int num4 = num;
		for (int i = 0; i < rot.Length; i++)
		{
			int num5 = (int)rot[i].X;
			int num6 = (int)rot[i].Y;
			if (num5 < num2)
			{
				num2 = num5;
			}
			if (num5 > num3)
			{
				num3 = num5;
			}
			if (num6 < num)
			{
				num = num6;
			}
			if (num6 > num4)
			{
				num4 = num6;
			}
		}
		return new System.Drawing.Rectangle(num2, num, num3 - num2, num4 - num);
	}

	public override void WriteTo(SelneNo.Graphics graphics)
	{
		// The image is saved into a chunked memory stream constructed with 32768, then rewound so
		// the node reads it from the start.
		ChunkedMemoryStream ms = new ChunkedMemoryStream(32768);
		GetImage().Save(ms);
		ms.Position = 0L;
		// The node is placed at the points' bounding box.
		SelneNo.Rectangle rect = GraphicsConversions.ToAspose(GetBoundingRectangle(GraphicsConversions.ToDrawing(Points())));
		RasterImageNode value = new RasterImageNode(GraphicsConversions.ToDrawing(rect.Location), GraphicsConversions.ToDrawing(rect.Size), (System.IO.Stream)ms);
		graphics.GetRecorder().Add(value);
	}
}
