/*
 * Holds small helper types used by the drawing layer: an event payload carrying a count, a record
 * that lays out a ushort array after a 4-byte header, a table entry that reads child tables from
 * offsets, a glyph lookup that builds one glyph per id, and a static helper for clipping,
 * transforms, texture brushes and image loading. Each RenderingHelper entry point checks
 * ShouldUseClipFallback or UsesFallbackRendering first. It then either calls Graphics directly or
 * takes a private workaround path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Text;
internal sealed class CountEventArgs : System.EventArgs
{
	// Fields
	public readonly int Count;
	public readonly bool IsPositive;
	// Constructors
	public CountEventArgs(int count)
	{
		this.Count = count;
		// Set once at construction: zero and negative counts both give false.
		this.IsPositive = count > 0;
	}
}
[MarkerAttribute3] internal sealed class Placeholder5
{
	// Constructors
	public Placeholder5 ()
	{
	}
}
internal sealed class ShortArrayRecord : BlockSerializerBase
{
	// Fields
	private ushort[] values;
	// Constructors
	public ShortArrayRecord()
	{
	}
	// Methods
	public ushort[] GetValues()
	{
		return values;
	}
	public void SetValues(ushort[] newValues)
	{
		values = newValues;
	}
	protected override byte[] Serialize()
	{
		// The first 4 bytes hold a fixed 32-bit tag and each value takes 2 bytes, so three values
		// give a 10-byte buffer with values at offsets 4, 6 and 8. Throws if SetValues was never
		// called, since values is then null.
		byte[] buffer = new byte[4 + values.Length * 2];
		ByteWriter.d(1749635924u, buffer, 0);
		int offset = 4;
		for (int index = 0; index < values.Length; index++)
		{
			ByteWriter.d(values[index], buffer, offset);
			offset += 2;
		}
		return buffer;
	}
}
internal sealed class ItemCollection2 : BinaryTableEntry
{
	// Fields
	private System.Collections.Generic.List<Ok> items = new System.Collections.Generic.List<Ok>();
	// Constructors
	internal ItemCollection2(long tableOffset)
		: base(tableOffset)
	{
	}
	// Methods
	public int GetTableLength()
	{
		return items.Count;
	}
	
	public Ok this[int index]
	{
		get
		{
			return items[index];
		}
	}
	public Ok[] GetItems()
	{
		return items.ToArray();
	}
	internal override void ReadFrom(TableReader reader)
	{
		// The offsets read next are relative to tableLength, so each child table starts at
		// tableLength plus its offset.
		reader.d((long)tableLength);
		System.Collections.Generic.List<ushort> offsets = BinaryTableEntry.ReadUInt16List(reader);
		for (int index = 0; index < offsets.Count; index++)
		{
			// Children are added in the order their offsets were read, which is the order the
			// indexer returns them.
			items.Add(BinaryTableEntry.ReadTable<Ok>(new Ok(tableLength + offsets[index]), reader));
		}
	}
}
internal sealed class ElementFactory : IGlyphLookup
{
	// Constructors
	public ElementFactory ()
	{
	}
	// Methods
	public Glyph GetGlyph(ushort glyphId)
	{
		// Builds a fresh glyph on every call; nothing is cached per id.
		return new bv(glyphId);
	}
}
internal static class RenderingHelper
{
	// Methods
	public static bool UsesFallbackRendering()
	{
		// True on Linux and macOS; image drawing is routed through DrawImageScaled there.
		return DefaultValues2.Default() == PlatformKind.Linux || DefaultValues2.Default() == PlatformKind.MacOS;
	}
	public static bool IsFallbackDisabled()
	{
		return false;
	}
	public static bool ShouldUseClipFallback()
	{
		// The clip, brush and loading workarounds run only when both conditions hold.
		return UsesFallbackRendering() && IsFallbackDisabled();
	}
	public static void ApplyClip(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Region region)
	{
		if (!ShouldUseClipFallback())
		{
			graphics.IntersectClip(region);
			return;
		}
		RenderingHelper.IntersectClipSafe(graphics, region);
	}
	public static void DrawImageWithAttributes(Aspose.Drawing.Image image, Aspose.Drawing.PointF[] points, Aspose.Drawing.RectangleF sourceRect, Aspose.Drawing.GraphicsUnit unit, Aspose.Drawing.Imaging.ImageAttributes attributes, Aspose.Drawing.Graphics graphics)
	{
		if (RenderingHelper.UsesFallbackRendering())
		{
			RenderingHelper.DrawImageScaled(image, points, sourceRect, unit, attributes, graphics);
			return;
		}
		graphics.DrawImage(image, points, sourceRect, unit, attributes);
	}
	/// <summary>
	/// Returns false when it calls Graphics directly and true when it takes the fallback, so
	/// callers can tell which path ran.
	/// </summary>
	public static bool ApplyClipWithTransform(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Region region, Aspose.Drawing.Drawing2D.Matrix matrix, bool setClip)
	{
		if (!RenderingHelper.ShouldUseClipFallback())
		{
			// The transform is cleared to identity while the clip is assigned, so the region is
			// taken in untransformed coordinates. The saved transform is then restored and matrix
			// is multiplied onto it.
			Aspose.Drawing.Drawing2D.Matrix transform = graphics.Transform;
			graphics.ResetTransform();
			if (setClip)
			{
				graphics.Clip = region.Clone();
			}
			graphics.Transform = transform;
			graphics.MultiplyTransform(matrix);
			return false;
		}
		RenderingHelper.ApplyTransformedClip(graphics, region, matrix);
		return true;
	}
	public static Aspose.Drawing.Region IntersectRegion(Aspose.Drawing.Region region, Aspose.Drawing.Region other)
	{
		try
		{
			region.Intersect(other);
		}
		catch (System.Exception)
		{
			// If Intersect throws, the result is other alone and the first region is discarded.
			region = other;
		}
		return region;
	}
	public static Aspose.Drawing.Region ToTransformedRegion(Aspose.Drawing.Drawing2D.GraphicsPath path, Aspose.Drawing.Drawing2D.Matrix matrix)
	{
		if (!ShouldUseClipFallback())
		{
			Aspose.Drawing.Region region = new Aspose.Drawing.Region(path);
			region.Transform(matrix);
			return region;
		}
		return RenderingHelper.FlattenToRegion(path, matrix);
	}
	private static void ApplyTransformedClip(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Region region, Aspose.Drawing.Drawing2D.Matrix matrix)
	{
		Aspose.Drawing.Drawing2D.Matrix original = graphics.Transform;
		graphics.MultiplyTransform(matrix);
		// inverse undoes the combined transform. The clip, given in device terms via GetBounds, is
		// mapped back into the coordinate space now in effect.
		Aspose.Drawing.Drawing2D.Matrix inverse = original;
		inverse.Multiply(matrix);
		inverse.Invert();
		try
		{
			// Only the bounding rectangle of region is kept, so the resulting clip is always
			// rectangular.
			Aspose.Drawing.Region clip = new Aspose.Drawing.Region(region.GetBounds(graphics));
			clip.Transform(inverse);
			graphics.Clip = clip;
		}
		catch (System.Exception)
		{
		}
	}
	private static void IntersectClipSafe(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Region region)
	{
		// An infinite region would not narrow the clip, so it is skipped.
		if (!region.IsInfinite(graphics))
		{
			try
			{
				graphics.IntersectClip(region);
			}
			catch (System.Exception)
			{
				// If intersecting throws, the clip is replaced by region instead of combined with
				// it.
				graphics.Clip = region;
			}
		}
	}
	private static Aspose.Drawing.Region FlattenToRegion(Aspose.Drawing.Drawing2D.GraphicsPath path, Aspose.Drawing.Drawing2D.Matrix matrix)
	{
		// Flattens the caller's path in place, then rebuilds the path from the transformed points
		// with the original point types.
		path.Flatten();
		Aspose.Drawing.PointF[] points = path.PathPoints;
		matrix.TransformPoints(points);
		return new Aspose.Drawing.Region(new Aspose.Drawing.Drawing2D.GraphicsPath(points, path.PathTypes));
	}
	public static void DrawImageScaled(Aspose.Drawing.Image image, Aspose.Drawing.PointF[] points, Aspose.Drawing.RectangleF sourceRect, Aspose.Drawing.GraphicsUnit unit, Aspose.Drawing.Imaging.ImageAttributes attributes, Aspose.Drawing.Graphics graphics)
	{
		Aspose.Drawing.GraphicsUnit pageUnit = graphics.PageUnit;
		if (graphics.PageUnit == Aspose.Drawing.GraphicsUnit.Point)
		{
			// 4/3 converts points to pixels at 96 pixels per 72-point inch. The caller's points
			// array is modified in place.
			Aspose.Drawing.Drawing2D.Matrix pointToPixel = new Aspose.Drawing.Drawing2D.Matrix(1.3333334f, 0f, 0f, 1.3333334f, 0f, 0f);
			pointToPixel.TransformPoints(points);
			graphics.PageUnit = Aspose.Drawing.GraphicsUnit.Pixel;
		}
		Aspose.Drawing.Drawing2D.Matrix world = graphics.Transform;
		world.TransformPoints(points);
		// Points already carry the world transform, so it is cleared for the draw and restored
		// afterwards along with the page unit.
		graphics.ResetTransform();
		graphics.DrawImage(image, points, sourceRect, unit, attributes);
		graphics.Transform = world;
		graphics.PageUnit = pageUnit;
	}
	public static void ResetBitmapWithTexture(Aspose.Drawing.Bitmap bitmap)
	{
		if (!ImagingHelpers.IsSecondMode || !ImagingHelpers.IsNotFirstMode)
		{
			return;
		}
		using (Aspose.Drawing.Graphics graphics = Aspose.Drawing.Graphics.FromImage(bitmap))
		{
			Aspose.Drawing.Rectangle bounds = new Aspose.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
			Aspose.Drawing.TextureBrush brush = new Aspose.Drawing.TextureBrush(bitmap, bounds);
			try
			{
				// The bitmap is cleared to transparent and then repainted from a brush built on
				// its own contents.
				graphics.Clear(Aspose.Drawing.Color.FromArgb(0, 0, 0, 0));
				graphics.FillRectangle(brush, bounds);
			}
			finally
			{
				brush.Dispose();
			}
		}
	}
	public static Aspose.Drawing.TextureBrush CreateTextureBrush(Aspose.Drawing.Image image, Aspose.Drawing.Drawing2D.WrapMode wrapMode, Aspose.Drawing.Rectangle rectangle, bool useWrapMode)
	{
		if (!RenderingHelper.ShouldUseClipFallback())
		{
			// Only the rectangle's size is used; the brush region always starts at 0,0.
			return new Aspose.Drawing.TextureBrush(image, wrapMode, new Aspose.Drawing.Rectangle(0, 0, rectangle.Width, rectangle.Height));
		}
		Aspose.Drawing.Bitmap copy = new Aspose.Drawing.Bitmap(image.Width, image.Height);
		try
		{
			using (Aspose.Drawing.Graphics graphics = Aspose.Drawing.Graphics.FromImage(copy))
			{
				Aspose.Drawing.Rectangle bounds = new Aspose.Drawing.Rectangle(0, 0, image.Width, image.Height);
				using (Aspose.Drawing.TextureBrush brush = useWrapMode ? new Aspose.Drawing.TextureBrush(image, wrapMode, bounds) : new Aspose.Drawing.TextureBrush(image, bounds))
				{
					graphics.FillRectangle(brush, bounds);
				}
			}
			// The image is first drawn into a same-sized bitmap, and the brush is built from that
			// copy.
			return new Aspose.Drawing.TextureBrush(copy, wrapMode, new Aspose.Drawing.Rectangle(0, 0, rectangle.Width, rectangle.Height));
		}
		finally
		{
			copy.Dispose();
		}
	}
	public static Aspose.Drawing.TextureBrush CreateTextureBrushCopy(Aspose.Drawing.Image image)
	{
		if (!ShouldUseClipFallback())
		{
			return new Aspose.Drawing.TextureBrush(image);
		}
		Aspose.Drawing.Bitmap copy = new Aspose.Drawing.Bitmap(image.Width, image.Height);
		try
		{
			using (Aspose.Drawing.Graphics graphics = Aspose.Drawing.Graphics.FromImage(copy))
			{
				Aspose.Drawing.Rectangle bounds = new Aspose.Drawing.Rectangle(0, 0, image.Width, image.Height);
				Aspose.Drawing.TextureBrush brush = new Aspose.Drawing.TextureBrush(image, bounds);
				try
				{
					graphics.FillRectangle(brush, bounds);
				}
				finally
				{
					brush.Dispose();
				}
			}
			return new Aspose.Drawing.TextureBrush(copy);
		}
		finally
		{
			copy.Dispose();
		}
	}
	public static void SetClipPath(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Region region, Aspose.Drawing.Drawing2D.GraphicsPath path, Aspose.Drawing.Drawing2D.CombineMode combineMode)
	{
		if (RenderingHelper.ShouldUseClipFallback() && path != null)
		{
			// The path is cloned so that flattening does not change the caller's path.
			path = path.Clone() as GraphicsPath;
			path.Flatten();
			// A flattened path with four points is clipped by its bounding rectangle rather than
			// as a path.
			if (path.PointCount == 4)
			{
				graphics.SetClip(path.GetBounds(), combineMode);
				return;
			}
			graphics.SetClip(path, combineMode);
			return;
		}
		graphics.SetClip(region, combineMode);
	}
	public static void MultiplyTransformSafe(Aspose.Drawing.Graphics graphics, Aspose.Drawing.Drawing2D.Matrix matrix, Aspose.Drawing.Drawing2D.MatrixOrder order)
	{
		// With a finite clip, the order argument is ignored and matrix is always prepended.
		if (RenderingHelper.ShouldUseClipFallback() && !graphics.Clip.IsInfinite(graphics))
		{
			Aspose.Drawing.Drawing2D.Matrix transform = graphics.Transform;
			graphics.ResetTransform();
			transform.Multiply(matrix, Aspose.Drawing.Drawing2D.MatrixOrder.Prepend);
			graphics.Transform = transform;
			return;
		}
		graphics.MultiplyTransform(matrix, order);
	}
	public static Aspose.Drawing.Image LoadImage(System.IO.Stream stream)
	{
		if (ShouldUseClipFallback())
		{
			// The whole stream is read into memory so the format can be checked before the image
			// is built.
			byte[] data = CommonHelpers.ReadAllBytesFromStream(stream);
			if (Im.iub(data) == Km.Tiff && ShouldUseClipFallback())
			{
				return RenderingHelper.LoadBitmap(data);
			}
		}
		return Aspose.Drawing.Image.FromStream(stream);
	}
	private static Aspose.Drawing.Bitmap LoadBitmap(byte[] data)
	{
		return (Aspose.Drawing.Bitmap)Aspose.Drawing.Image.FromStream(new System.IO.MemoryStream(data));
	}
	public static Aspose.Drawing.Drawing2D.Matrix GetScaleToFitMatrix(Aspose.Drawing.Region region, Aspose.Drawing.Graphics graphics)
	{
		Aspose.Drawing.Drawing2D.Matrix scale = new Aspose.Drawing.Drawing2D.Matrix();
		if (!ShouldUseClipFallback())
		{
			return scale;
		}
		Aspose.Drawing.Region scaled;
		// Scale is halved on each pass, cumulatively: 0.5, then 0.25, and so on.
		float factor = 0.5f;
		scaled = region.Clone();
		Aspose.Drawing.Drawing2D.Matrix result;
		while (true)
		{
			try
			{
				Aspose.Drawing.RectangleF bounds = scaled.GetBounds(graphics);
				// Stops once bounds area times 4 bytes is under 8,388,608. For example, a 4000 by
				// 2000 region gives 32,000,000, so scaling runs. At 0.5 it is 2000 by 1000, giving
				// 8,000,000, and a 0.5 scale is returned.
				if (bounds.Width * bounds.Height * 4f < 8.388608e+06f)
				{
					result = scale;
					break;
				}
			}
			catch (System.Exception)
			{
			}
			// Also reached when GetBounds throws, so a failure leads to one more halving.
			scale.Scale(factor, factor);
			scaled = region.Clone();
			scaled.Transform(scale);
		}
		return result;
	}
}
