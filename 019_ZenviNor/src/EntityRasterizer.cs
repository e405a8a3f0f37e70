/*
 * Rasterizes a CAD image underlay into a PNG texture. The bitmap that a subclass loads is
 * resampled through the entity's placement transform into an axis-aligned target bitmap, is
 * optionally clipped by a boundary polygon, and is wrapped in a BitmapTexture. Convert runs the
 * pipeline: it copies both locked bitmaps into byte arrays, builds a one-bit-per-source-pixel clip
 * mask by scanline filling, and calls SamplePixel for every target pixel. SamplePixel maps each
 * target pixel back into the source and blends up to four neighbours in linear light. Subclasses
 * supply the bitmap, the boundary, the raster size info and the placement corner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal abstract class EntityRasterizer : UnderlayConverter
{
	/// <summary>
	/// One neighbouring source pixel considered by SamplePixel; IsActive is cleared when the same
	/// coordinate already appears earlier in the corner array, so duplicates are neither read nor
	/// weighted twice.
	/// </summary>
	private struct CornerSample
	{
		public IntPoint Corner;

		public bool IsActive;

		public Color2 CornerColor;

		public CornerSample(IntPoint corner)
		{
			Corner = corner;
			IsActive = true;
			CornerColor = Color2.GetTransparent();
		}
	}

	/// <summary>
	/// Called by Convert after rasterization with the final, possibly power-of-two, target size and
	/// the original source size; the result is passed on to ComputeBoundsCorner and
	/// BitmapTexture.LoadFromStream.
	/// </summary>
	protected abstract FloatPoint CreateRasterInfo(CadEntityBase entity, Matrix4 transform, CadRenderer context, int targetWidth, int targetHeight, int sourceWidth, int sourceHeight);

	/// <summary>
	/// A null result disables clipping; otherwise the edges are in source pixel coordinates,
	/// because Convert scans them per source row.
	/// </summary>
	protected abstract List<Vector3D2> GetBoundaryEdges(CadEntityBase entity);

	protected abstract RasterImage3 LoadBitmap(string path, CadEntityBase entity, CadRenderer context);

	protected abstract Point3D ComputeBoundsCorner(CadEntityBase entity, CadRenderer context, FloatPoint sourceSize, FloatPoint rasterInfo, int targetWidth, int targetHeight, Matrix4 imageTransform, Matrix4 viewTransform, float offsetX, float offsetY);

	/// <summary>
	/// Rounds up to a power of two through log2, e.g. 300 gives ceil(8.23) = 9 and 512, while 256
	/// stays 256; callers pass only positive values, because Log of 0 is negative infinity.
	/// </summary>
	private int NextPowerOfTwo(int value)
	{
		return (int)Math.Pow(2.0, Math.Ceiling(Math.Log(value, 2.0)));
	}

	public override NodeBase5 Convert(CadEntityBase entity, CadRenderer context, TransformEntry result)
	{
		// A null path means there is nothing to render, so no texture and no failure is reported.
		string path = ResolveUnderlayPath(entity, context.GetEldeTix());
		if (path == null)
		{
			return null;
		}
		// Combines the renderer's transform with the per-entity transform from the subclass and a
		// fixed translation; every corner, scale and inverse below derives from this matrix.
		Matrix4 transform = context.GetTransform() * GetEntityTransform(entity) * Matrix4.Translation(1.0, -1.0, 1.0);
		RasterImage3 source = null;
		IndexRecord2 sourceLock = null;
		try
		{
			source = LoadBitmap(path, entity, context);
			if (source == null)
			{
				return null;
			}
			// The bit depth picked here decides how ReadPixel decodes sourceBytes; any format not
			// listed is read as 32-bit.
			PixelFormat3 pixelFormat = source.GetHandle();
			int bitsPerPixel;
			if (pixelFormat == PixelFormat3.Format24bppRgb)
			{
				bitsPerPixel = 24;
			}
			else if (pixelFormat == PixelFormat3.Format1bppIndexed)
			{
				bitsPerPixel = 1;
			}
			else if (pixelFormat == PixelFormat3.Format8bppIndexed)
			{
				bitsPerPixel = 8;
			}
			else
			{
				bitsPerPixel = 32;
			}
			// A 32bppRgb source is locked as 32bppArgb, so ReadPixel takes a fourth byte as alpha.
			if (bitsPerPixel == 32 && pixelFormat == PixelFormat3.Format32bppRgb)
			{
				pixelFormat = PixelFormat3.Format32bppArgb;
			}
			sourceLock = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, pixelFormat);
			// The buffer size is row stride times height, so rows may carry padding; ReadPixel
			// therefore receives the stride rather than the pixel width.
			byte[] sourceBytes = new byte[sourceLock.ThirdIndex() * sourceLock.SecondIndex()];
			Marshal.Copy(sourceLock.Handle(), sourceBytes, 0, sourceBytes.Length);
			// The four transformed source corners give the bounding box of the placed image; Y is
			// negated, so the box is in a Y-down raster space.
			Point3D topLeft = MakeTransformedPoint(0.0, 0.0, transform);
			Point3D bottomLeft = MakeTransformedPoint(0.0, source.GetHeight(), transform);
			Point3D topRight = MakeTransformedPoint(source.GetWidth(), 0.0, transform);
			Point3D bottomRight = MakeTransformedPoint(source.GetWidth(), source.GetHeight(), transform);
			double minX = Math.Min(Math.Min(topLeft.X, bottomLeft.X), Math.Min(topRight.X, bottomRight.X));
			double minY = Math.Min(Math.Min(0.0 - topLeft.Y, 0.0 - bottomLeft.Y), Math.Min(0.0 - topRight.Y, 0.0 - bottomRight.Y));
			double maxX = Math.Max(Math.Max(topLeft.X, bottomLeft.X), Math.Max(topRight.X, bottomRight.X));
			double maxY = Math.Max(Math.Max(0.0 - topLeft.Y, 0.0 - bottomLeft.Y), Math.Max(0.0 - topRight.Y, 0.0 - bottomRight.Y));
			// The offsets move the box's minimum to the origin, so target pixel coordinates start
			// at zero.
			float offsetX = (float)(0.0 - minX);
			float offsetY = (float)(0.0 - minY);
			double extentX = maxX - minX;
			double extentY = maxY - minY;
			// The scales are the lengths of the transform's first two columns, i.e. how many
			// drawing units one source pixel spans along each axis. The smaller one becomes the
			// target pixel size, so the finer axis keeps full resolution. For example, an extent
			// of 200 with pixelSize 0.5 gives 400 target pixels.
			double scaleX = Math.Sqrt(transform.GetElements()[0, 0] * transform.GetElements()[0, 0] + transform.GetElements()[1, 0] * transform.GetElements()[1, 0] + transform.GetElements()[2, 0] * transform.GetElements()[2, 0]);
			double scaleY = Math.Sqrt(transform.GetElements()[0, 1] * transform.GetElements()[0, 1] + transform.GetElements()[1, 1] * transform.GetElements()[1, 1] + transform.GetElements()[2, 1] * transform.GetElements()[2, 1]);
			double pixelSize = Math.Min(scaleX, scaleY);
			int targetWidth = (int)(extentX / pixelSize);
			int targetHeight = (int)(extentY / pixelSize);
			// GLB and GLTF targets get power-of-two dimensions. The ratio records which fraction
			// holds the image, e.g. 300 becomes 512 with a ratio of about 0.586. Padded pixels map
			// outside the source and stay transparent.
			bool usePowerOfTwo = context.GetOptions2() != null && (context.GetOptions2().TargetFormat == FileFormat.GLB || context.GetOptions2().TargetFormat == FileFormat.GLTF) && targetWidth > 0 && targetHeight > 0;
			float ratioX = 1f;
			float ratioY = 1f;
			if (usePowerOfTwo)
			{
				int powerWidth = NextPowerOfTwo(targetWidth);
				int powerHeight = NextPowerOfTwo(targetHeight);
				ratioX = (float)targetWidth / (float)powerWidth;
				ratioY = (float)targetHeight / (float)powerHeight;
				targetWidth = powerWidth;
				targetHeight = powerHeight;
			}
			RasterImage3 target = null;
			IndexRecord2 targetLock = null;
			try
			{
				target = new RasterImage3(targetWidth, targetHeight);
				using (RenderBridge graphics = RenderBridge.FromHandle(target))
				{
					using (PathAdapter brush = new PathAdapter(Color2.GetTransparent()))
					{
						// Fills the new bitmap with transparent, so pixels that SamplePixel skips
						// stay transparent.
						graphics.Resize(brush, 0f, 0f, target.GetWidth(), target.GetHeight());
					}
				}
				targetLock = target.LockBits(new IntRectangle(0, 0, targetWidth, targetHeight), LockMode.WriteOnly, PixelFormat3.Format32bppArgb);
				byte[] targetBytes = new byte[targetLock.ThirdIndex() * targetLock.SecondIndex()];
				Marshal.Copy(targetLock.Handle(), targetBytes, 0, targetBytes.Length);
				List<Vector3D2> boundary = GetBoundaryEdges(entity);
				// The flip negates Y and applies the offsets, which puts the placed image into
				// target raster space. Only its X/Y rows are copied into planar, so the inverse
				// maps a 2D target point back to fractional source pixel coordinates without any Z
				// influence.
				Matrix4 flip = new Matrix4();
				flip.GetElements()[1, 1] = -1.0;
				flip.GetElements()[0, 3] = offsetX;
				flip.GetElements()[1, 3] = offsetY - 1f;
				Matrix4 placed = flip * transform;
				Matrix4 planar = new Matrix4();
				planar.GetElements()[0, 0] = placed.GetElements()[0, 0];
				planar.GetElements()[0, 1] = placed.GetElements()[0, 1];
				planar.GetElements()[0, 3] = placed.GetElements()[0, 3];
				planar.GetElements()[1, 0] = placed.GetElements()[1, 0];
				planar.GetElements()[1, 1] = placed.GetElements()[1, 1];
				planar.GetElements()[1, 3] = placed.GetElements()[1, 3];
				planar.GetElements()[2, 2] = 1.0;
				planar.GetElements()[3, 3] = 1.0;
				Matrix4 inverse = planar.Inverse();
				byte[] cutMask = null;
				if (boundary != null)
				{
					// One bit per source pixel, rounded up to whole bytes, with the index
					// y*width+x as SetBit and GetBit use it.
					cutMask = new byte[(int)Math.Ceiling(source.GetWidth() * source.GetHeight() / 8.0)];
					for (int row = 0; row < source.GetHeight(); row++)
					{
						// Each row is tested at its pixel centre. Crossings are taken in pairs as
						// enter/exit spans, and an odd trailing crossing is ignored by the i <
						// Count-1 bound.
						List<Vector3D2> crossings = HatchEntityConverter2.FindHorizontalCrossings(boundary, row + 0.5, 0.0, source.GetWidth(), context.GetCancellationToken());
						if (crossings.Count <= 0)
						{
							continue;
						}
						for (int i = 0; i < crossings.Count - 1; i += 2)
						{
							Vector3D2 start = crossings[i];
							Vector3D2 finish = crossings[i + 1];
							// Span ends are rounded to the nearest column; the end column is
							// exclusive.
							for (int column = (int)(start.GetX() + 0.5); column < (int)(finish.GetX() + 0.5); column++)
							{
								if (IsInsideMask(column, row, source.GetWidth(), source.GetHeight(), null))
								{
									SetBit(cutMask, column, row, source.GetWidth(), val: true);
								}
							}
						}
					}
				}
				BufferedItems palette = source.GetTransform();
				for (int destY = 0; destY < targetHeight; destY++)
				{
					// The loops walk the target in drawing units, destination index times
					// pixelSize, and the inverse matrix inside SamplePixel turns that into source
					// pixel coordinates.
					double sourceY = destY * pixelSize;
					for (int destX = 0; destX < targetWidth; destX++)
					{
						double sourceX = destX * pixelSize;
						SamplePixel(destX, destY, sourceX, sourceY, inverse, source.GetWidth(), source.GetHeight(), targetLock.ThirdIndex(), sourceLock.ThirdIndex(), bitsPerPixel, targetBytes, sourceBytes, cutMask, palette);
					}
				}
				// Writes the sampled buffer back into the locked bitmap before unlocking.
				// targetLock is cleared so that the inner finally does not unlock a second time.
				Marshal.Copy(targetBytes, 0, targetLock.Handle(), targetBytes.Length);
				target.UnlockBits(targetLock);
				targetLock = null;
				MemoryStream memoryStream = new MemoryStream();
				target.Write6(memoryStream, ImageFormatId.GetPng());
				FloatPoint rasterInfo = CreateRasterInfo(entity, context.GetTransform(), context, targetWidth, targetHeight, source.GetWidth(), source.GetHeight());
				// The texture is placed at the corner from the subclass, quantized by the
				// renderer's rasterization quality, and filled from the PNG bytes just written.
				BitmapTexture texture = BitmapTexture.LoadFromStream(PointQuantizer2.Quantize(ComputeBoundsCorner(entity, context, (FloatPoint)source.GetSize(), rasterInfo, targetWidth, targetHeight, transform, context.GetTransform(), offsetX, offsetY), context.GetRasterizationQuality()), rasterInfo, memoryStream);
				if (usePowerOfTwo)
				{
					// Stores the X and Y fill ratios as invariant-culture text in the texture's
					// extended data, so an exporter can tell the image area from the power-of-two
					// padding.
					string ratio = ratioX.ToString(CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923309886) + ratioY.ToString(CultureInfo.InvariantCulture);
					texture.GetExtendedData().SetValue(MeshExportVisitor.AuxiliaryKey, ratio);
				}
				return texture;
			}
			finally
			{
				if (target != null)
				{
					if (targetLock != null)
					{
						target.UnlockBits(targetLock);
					}
					target.Dispose();
				}
			}
		}
		catch
		{
			// Any exception in loading, locking, sampling or encoding is recorded as a failure on
			// the renderer, and the entity yields no texture.
			context.AddFailure(ResourceStrings2.GetString(-923309878), RenderErrorCode.EmbeddedImageFailed);
			return null;
		}
		finally
		{
			if (source != null)
			{
				if (sourceLock != null)
				{
					source.UnlockBits(sourceLock);
				}
				source.Dispose();
			}
		}
	}

	public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer context)
	{
		// Runs the full rasterization only to read the texture's origin and size. The two points
		// are the origin and the origin plus the size; a failed conversion yields an empty list.
		BitmapTexture texture = (BitmapTexture)Convert(entity, context, null);
		List<Vector3D2> list = new List<Vector3D2>();
		if (texture != null)
		{
			list.Add(texture.GetOrigin());
			FloatPoint size = texture.GetSize();
			list.Add(new Vector3D2(texture.GetOrigin().GetX() + size.GetX(), texture.GetOrigin().GetY() + size.GetY()));
		}
		return list;
	}

	/// <summary>
	/// Default per-entity transform used in Convert's placement matrix; subclasses override it to
	/// add their own placement.
	/// </summary>
	protected virtual Matrix4 GetEntityTransform(CadEntityBase dummy)
	{
		return new Matrix4();
	}

	/// <summary>
	/// Bit index y*width+x, split into byte and bit, e.g. width 10 at (3,2) gives index 23, which
	/// is byte 2, bit 7.
	/// </summary>
	protected static void SetBit(byte[] bytes, int x, int y, int width, bool val)
	{
		int num = (int)((double)(y * width + x) / 8.0);
		int num2 = (y * width + x) % 8;
		int num3 = 1 << num2;
		if (val)
		{
			bytes[num] = (byte)(num3 | bytes[num]);
			return;
		}
		num3 = ~num3;
		bytes[num] = (byte)(bytes[num] & num3);
	}

	protected static bool GetBit(byte[] bytes, int x, int y, int width)
	{
		int num = (int)((double)(y * width + x) / 8.0);
		int num2 = (y * width + x) % 8;
		return (1 << num2 & bytes[num]) > 0;
	}

	/// <summary>
	/// Offsets use sourceWidth as the row stride in bytes, and pixels are stored as B, G, R and
	/// optionally A. Eight-bit data indexes the palette, and 24-bit data gets alpha 255.
	/// </summary>
	protected static Color2 ReadPixel(byte[] imageData, int bpp, int sourceWidth, int x, int y, BufferedItems palette)
	{
		if (bpp == 1)
		{
			// A new BitArray is built from the whole buffer on every one-bit read.
			return ReadPixel(new BitArray(imageData), sourceWidth, x, y);
		}
		byte alpha = 255;
		int bytesPerPixel = bpp / 8;
		int offset = y * sourceWidth + x * bytesPerPixel;
		int index = 0;
		if (bpp == 8)
		{
			byte paletteIndex = imageData[offset];
			return palette.GetItems()[paletteIndex];
		}
		byte blue = imageData[offset + index++];
		byte green = imageData[offset + index++];
		byte red = imageData[offset + index++];
		if (bytesPerPixel == 4)
		{
			alpha = imageData[offset + index];
		}
		return Color2.FromArgb(alpha, red, green, blue);
	}

	protected static Color2 ReadPixel(BitArray imageData, int sourceWidth, int x, int y)
	{
		// The bit position is the row's stride in bytes times 8, plus x.
		int num = y * sourceWidth * 8 + x;
		if (imageData[num])
		{
			return Color2.GetWhite();
		}
		return Color2.GetBlack();
	}

	/// <summary>
	/// Here bpp is bytes per pixel and destWidth is the stride in bytes; Convert always passes 4
	/// for the ARGB target.
	/// </summary>
	protected static void WritePixel(byte[] destData, int bpp, int destWidth, int x, int y, Color2 value)
	{
		int offset = y * destWidth + x * bpp;
		int index = 0;
		destData[offset + index++] = value.GetB();
		destData[offset + index++] = value.GetG();
		destData[offset + index++] = value.GetR();
		if (bpp == 4)
		{
			destData[offset + index] = value.GetA();
		}
	}

	protected static void WritePixel(ref BitArray destData, int destWidth, int x, int y, Color2 value)
	{
		int num = y * destWidth * 8 + x;
		// Any colour other than exact black is stored as a set bit.
		destData[num] = value != Color2.GetBlack();
	}

	protected static void SamplePixel(int destX, int destY, double x, double y, Matrix4 matrix, int sourceWidth, int sourceHeight, int destStride, int sourceStride, int sourceBpp, byte[] destData, byte[] sourceData, byte[] cutMask, BufferedItems palette)
	{
		// The mapped point is in fractional source pixel coordinates. Points more than one pixel
		// outside the source are skipped entirely, which leaves the cleared transparent pixel.
		Point3D point3D = MakeTransformedPoint(x, y, matrix);
		if (point3D.X <= -1.0 || point3D.X >= (double)sourceWidth + 1.0 || point3D.Y <= -1.0 || point3D.Y >= (double)sourceHeight + 1.0)
		{
			return;
		}
		int left;
		int right;
		// Below zero the neighbours are -1 and 0, and -1 later reads as transparent. An exact
		// integer coordinate collapses both neighbours to one column or row.
		if (point3D.X < 0.0)
		{
			left = -1;
			right = 0;
		}
		else
		{
			left = (int)point3D.X;
			right = (int)point3D.X + 1;
			if (left == point3D.X)
			{
				right = left;
			}
		}
		int top;
		int bottom;
		if (point3D.Y < 0.0)
		{
			top = -1;
			bottom = 0;
		}
		else
		{
			top = (int)point3D.Y;
			bottom = (int)point3D.Y + 1;
			if (top == point3D.Y)
			{
				bottom = top;
			}
		}
		CornerSample[] corners = new CornerSample[4]
		{
			new CornerSample(new IntPoint(left, top)),
			new CornerSample(new IntPoint(left, bottom)),
			new CornerSample(new IntPoint(right, top)),
			new CornerSample(new IntPoint(right, bottom))
		};
		// After duplicates are removed, 1, 2 or 4 corners stay active. One active corner means the
		// point hit a pixel exactly, and that pixel is copied without reading any neighbours.
		int activeCount = 4;
		for (int i = 0; i < corners.Length; i++)
		{
			if (!corners[i].IsActive)
			{
				continue;
			}
			for (int j = i + 1; j < corners.Length; j++)
			{
				if (corners[j].IsActive && corners[j].Corner.Equals(corners[i].Corner))
				{
					corners[j].IsActive = false;
					activeCount--;
				}
			}
		}
		double[] accumulated = new double[4];
		bool blend = false;
		if (activeCount != 1)
		{
			// Corners outside the source or outside the clip mask count as transparent, so edges
			// fade out when blended.
			Color2 firstColor = IsInsideMask(corners[0].Corner.GetX(), corners[0].Corner.GetY(), sourceWidth, sourceHeight, cutMask) ? ReadPixel(sourceData, sourceBpp, sourceStride, corners[0].Corner.GetX(), corners[0].Corner.GetY(), palette) : Color2.GetTransparent();
			corners[0].CornerColor = firstColor;
			for (int k = 1; k < corners.Length; k++)
			{
				if (!corners[k].IsActive)
				{
					continue;
				}
				Color2 color = IsInsideMask(corners[k].Corner.GetX(), corners[k].Corner.GetY(), sourceWidth, sourceHeight, cutMask) ? ReadPixel(sourceData, sourceBpp, sourceStride, corners[k].Corner.GetX(), corners[k].Corner.GetY(), palette) : Color2.GetTransparent();
				// Blending happens only when the active corners differ; uniform neighbourhoods
				// reuse the first corner's colour.
				if (!blend && color != firstColor)
				{
					blend = true;
				}
				corners[k].CornerColor = color;
			}
		}
		Color2 value;
		if (blend)
		{
			for (int m = 0; m < corners.Length; m++)
			{
				if (corners[m].IsActive)
				{
					IntPoint corner = corners[m].Corner;
					// Bilinear weights: for (2.25, 5.5) the corners (2,5), (2,6), (3,5) and (3,6)
					// get 0.375, 0.375, 0.125 and 0.125, which sum to 1. With collapsed corners
					// the remaining weights still sum to 1.
					double weight = (1.0 - Math.Abs(corner.GetX() - point3D.X)) * (1.0 - Math.Abs(corner.GetY() - point3D.Y));
					// Channels, alpha included, are converted to linear light before weighting and
					// back to sRGB afterwards, so blends are not darkened by gamma.
					double[] components = ToLinearComponents(corners[m].CornerColor);
					for (int c = 0; c < 4; c++)
					{
						accumulated[c] += components[c] * weight;
					}
				}
			}
			value = FromLinearComponents(accumulated);
		}
		else
		{
			value = IsInsideMask(corners[0].Corner.GetX(), corners[0].Corner.GetY(), sourceWidth, sourceHeight, cutMask) ? ReadPixel(sourceData, sourceBpp, sourceStride, corners[0].Corner.GetX(), corners[0].Corner.GetY(), palette) : Color2.GetTransparent();
		}
		WritePixel(destData, 4, destStride, destX, destY, value);
	}

	/// <summary>
	/// A null cutMask means no clipping; coordinates outside the source are always rejected.
	/// </summary>
	protected static bool IsInsideMask(int x, int y, int width, int height, byte[] cutMask)
	{
		if (x < 0 || y < 0 || x >= width || y >= height)
		{
			return false;
		}
		return cutMask == null || GetBit(cutMask, x, y, width);
	}

	private static double[] ToLinearComponents(Color2 c)
	{
		return new double[4]
		{
			SrgbToLinear(c.GetA()),
			SrgbToLinear(c.GetR()),
			SrgbToLinear(c.GetG()),
			SrgbToLinear(c.GetB())
		};
	}

	private static Color2 FromLinearComponents(double[] c)
	{
		byte alpha = LinearToSrgb(c[0]);
		byte red = LinearToSrgb(c[1]);
		byte green = LinearToSrgb(c[2]);
		byte blue = LinearToSrgb(c[3]);
		return Color2.FromArgb(alpha, red, green, blue);
	}

	/// <summary>
	/// Standard sRGB decoding: a linear segment below the threshold and the 2.4 power curve above
	/// it.
	/// </summary>
	private static double SrgbToLinear(byte b)
	{
		double num = (double)(int)b / 255.0;
		if (num <= 0.0404482362771082)
		{
			return num / 12.92;
		}
		return Math.Pow((num + 0.055) / 1.055, 2.4);
	}

	/// <summary>
	/// Inverse of SrgbToLinear, rounded to the nearest byte with ties to even.
	/// </summary>
	private static byte LinearToSrgb(double d)
	{
		double value;
		if (d <= 0.00313066844250063)
		{
			value = d * 12.92;
		}
		else
		{
			value = Math.Pow(d, 1.0 / 2.4) * 1.055 - 0.055;
		}
		return (byte)Math.Round(value * 255.0, MidpointRounding.ToEven);
	}

	/// <summary>
	/// Transforms the four corners of a w by h rectangle placed at rect. If the transformed bottom
	/// edge is almost horizontal or vertical, or the left edge is almost vertical, the top-left of
	/// those corners is returned. Otherwise four points lying half the other dimension beyond each
	/// side's midpoint are tested instead.
	/// </summary>
	protected static Point3D ComputeBoundsCorner(Cad3DPoint rect, double w, double h, Matrix4 matrix)
	{
		Point3D point3D = TransformCorner(0.0, 0.0, rect, matrix);
		Point3D point3D2 = TransformCorner(w, 0.0, rect, matrix);
		Point3D point3D3 = TransformCorner(0.0, h, rect, matrix);
		Point3D point3D4 = TransformCorner(w, h, rect, matrix);
		if (Math.Abs(point3D.X - point3D2.X) < 9.999999747378752E-05 || Math.Abs(point3D.Y - point3D2.Y) < 9.999999747378752E-05 || Math.Abs(point3D.X - point3D3.X) < 9.999999747378752E-05)
		{
			return FindTopLeft(new List<Point3D> { point3D, point3D2, point3D3, point3D4 });
		}
		Point3D item = TransformCorner(w + h / 2.0, h / 2.0, rect, matrix);
		Point3D item2 = TransformCorner((0.0 - h) / 2.0, h / 2.0, rect, matrix);
		Point3D item3 = TransformCorner(w / 2.0, h + w / 2.0, rect, matrix);
		Point3D item4 = TransformCorner(w / 2.0, (0.0 - w) / 2.0, rect, matrix);
		return FindTopLeft(new List<Point3D> { item, item2, item3, item4 });
	}

	private static Point3D TransformCorner(double x, double y, Cad3DPoint rect, Matrix4 matrix)
	{
		// Coordinates are rounded to float precision before the matrix is applied.
		double pointX = (float)(x + rect.X);
		Point3D point3D = new Point3D(pointX, (float)(y + rect.Y), (float)rect.Z, 1.0);
		point3D.Transform(matrix);
		return point3D;
	}

	private static Point3D FindTopLeft(List<Point3D> points)
	{
		Point3D result = points[0];
		for (int i = 1; i < points.Count; i++)
		{
			// A candidate replaces the current choice when it is more than 0.1 further left or
			// more than 0.1 higher (larger Y). The result can therefore depend on the order of the
			// points.
			if (points[i].X + 0.1 < result.X || 0.0 - points[i].Y + 0.1 < 0.0 - result.Y)
			{
				result = points[i];
			}
		}
		return result;
	}

	protected static Point3D MakeTransformedPoint(double x, double y, Matrix4 matrix)
	{
		Point3D point3D = new Point3D(x, y, 0.0, 1.0);
		point3D.Transform(matrix);
		return point3D;
	}
}
