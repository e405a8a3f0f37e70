/*
 * Holds one image as encoded bytes, along with its placement (origin and size), palette, mask,
 * layer, flags, label and link target, and derives new textures from it. The constructors that
 * take bytes pass them through ImageBuffer.NormalizeBmpBytes, and SetPixels does the same for BMP
 * output. Recalculate widens a caller's min/max box by the transformed placement. WithAlphaMask
 * and SetPixels rasterize pixels and then re-encode them. ConvertForTarget returns common raster
 * formats unchanged, sends wmf and emf to RenderVector, and swaps every other format for resource
 * bytes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

[Serializable]
internal sealed class BitmapTexture : NodeBase5, IValueHolder3
{
	private byte[] pixelData;

	private Margins4 palette;

	private LinkTarget linkTarget;

	private ColorRange mask;

	private CompressionMode5 layer;

	private ImageFormat2 flags;

	private string label;

	/// <summary>
	/// Chains to the palette constructor with a null palette, so the data is normalized here too,
	/// and then marks the texture as SourceCopy.
	/// </summary>
	public BitmapTexture(Vector3D2 origin, FloatPoint size, byte[] data)
		: this(origin, size, data, null)
	{
		SetFlags(ImageFormat2.SourceCopy);
	}

	private Vector3D2 origin = Vector3D2.Zero;

	private FloatPoint size = FloatPoint.Empty;

	/// <summary>
	/// Leaves pixelData, mask and the other fields at their defaults, so GetPixelData returns null
	/// until data is set.
	/// </summary>
	public BitmapTexture(Vector3D2 origin, FloatPoint size)
	{
		this.origin = origin;
		this.size = size;
		palette = null;
	}

	public BitmapTexture(Vector3D2 origin, FloatPoint size, byte[] data, Margins4 palette, ColorRange mask)
		: this(origin, size, data, palette)
	{
		this.mask = mask;
	}

	public BitmapTexture(Vector3D2 origin, FloatPoint size, byte[] data, Margins4 palette)
	{
		this.origin = origin;
		this.size = size;
		this.palette = palette;
		pixelData = ImageBuffer.NormalizeBmpBytes(data);
	}

	public Vector3D2 GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(Vector3D2 value)
	{
		origin = value;
	}

	public FloatPoint GetSize()
	{
		return size;
	}

	public void SetSize(FloatPoint value)
	{
		size = value;
	}

	public FloatRect BuildPlacement()
	{
		return new FloatRect(origin.ToPointF(), size);
	}

	public byte[] GetPixelData()
	{
		return pixelData;
	}

	/// <summary>
	/// Stores the array exactly as given, without the normalization the constructors apply.
	/// </summary>
	public void SetPixelData(byte[] value)
	{
		pixelData = value;
	}

	public ImageFormat DetectFormat()
	{
		return ImageFormatDetector.DetectFormat(pixelData);
	}

	public Margins4 GetPalette()
	{
		return palette;
	}

	public void SetPalette(Margins4 value)
	{
		palette = value;
	}

	public LinkTarget GetValue()
	{
		return linkTarget;
	}

	public void SetValue(LinkTarget value)
	{
		linkTarget = value;
	}

	public ColorRange GetMask()
	{
		return mask;
	}

	public void SetMask(ColorRange value)
	{
		mask = value;
	}

	public CompressionMode5 GetLayer()
	{
		return layer;
	}

	public void SetLayer(CompressionMode5 value)
	{
		layer = value;
	}

	public ImageFormat2 GetFlags()
	{
		return flags;
	}

	public void SetFlags(ImageFormat2 value)
	{
		flags = value;
	}

	public string GetLabel8()
	{
		return label;
	}

	public void SetLabel5(string value)
	{
		label = value;
	}

	/// <summary>
	/// Only the origin and the opposite corner are transformed. For example, origin (1,2) with size
	/// (3,4) gives corners (1,2) and (4,6), and min/max absorb their transformed X and Y. A null
	/// transform is replaced by a new Transform2.
	/// </summary>
	internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 transform, bool flag = false)
	{
		base.Recalculate(ref min, ref max, transform);
		if (transform == null)
		{
			transform = new Transform2();
		}
		Vector3D2[] corners = new Vector3D2[2]
		{
			new Vector3D2(GetOrigin().GetX(), GetOrigin().GetY()),
			new Vector3D2(GetOrigin().GetX() + GetSize().GetX(), GetOrigin().GetY() + GetSize().GetY())
		};
		foreach (Vector3D2 corner in corners)
		{
			min.SetX(Math.Min(min.GetX(), transform.TransformPoint(corner).GetX()));
			min.SetY(Math.Min(min.GetY(), transform.TransformPoint(corner).GetY()));
			max.SetX(Math.Max(max.GetX(), transform.TransformPoint(corner).GetX()));
			max.SetY(Math.Max(max.GetY(), transform.TransformPoint(corner).GetY()));
		}
	}

	/// <summary>
	/// The shallow copy shares its fields with the source, but pixel data and palette are
	/// reassigned on the copy, so the source keeps its own.
	/// </summary>
	public static BitmapTexture CloneWithoutPalette(BitmapTexture source)
	{
		BitmapTexture copy = source.ShallowCopy();
		copy.SetPixelData(BinaryUtil.ReadResourceBytes());
		copy.SetPalette(null);
		return copy;
	}

	/// <summary>
	/// The brush is painted over an image of the source's size. The alpha of each pixel is then
	/// cleared from the first of every three source bytes. With invert, a nonzero byte clears the
	/// alpha; without it, a zero byte does. The result is a PNG texture that keeps only origin,
	/// size, palette and mask.
	/// </summary>
	public static BitmapTexture WithAlphaMask(BitmapTexture source, Brush3 brush, bool invert)
	{
		ImageBuffer buffer = new ImageBuffer(source.pixelData);
		buffer.ApplyImageAttributes();
		using RasterImage3 image = new RasterImage3(buffer.GetWidth(), buffer.GetHeight(), PixelFormat3.Format32bppPArgb);
		using RenderBridge bridge = RenderBridge.FromHandle(image);
		ShapeGroup shape = ShapeGroup.FromBounds(new FloatRect(Vector3D2.Zero.ToPointF(), new FloatPoint(buffer.GetWidth(), buffer.GetHeight())));
		shape.SetBrush(brush);
		using (BitmapRenderVisitor visitor = new BitmapRenderVisitor())
		{
			visitor.RenderWith(shape, new RenderContext2(image, bridge));
		}
		IndexRecord2 locked = image.LockBits(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()), LockMode.ReadWrite, PixelFormat3.Format32bppPArgb);
		int length = locked.ThirdIndex() * locked.SecondIndex();
		byte[] pixels = new byte[length];
		Marshal.Copy(locked.Handle(), pixels, 0, length);
		byte[] sourceBytes = buffer.LockPixels(false, false).GetBytes();
		// Starts at the alpha byte of the first 32-bit pixel and advances 4 bytes per pixel, while
		// the source index advances 3.
		int alphaIndex = 3;
		int i;
		int j;
		if (invert)
		{
			for (i = 0; i < sourceBytes.Length; i += 3)
			{
				if (sourceBytes[i] != 0)
				{
					pixels[alphaIndex] = 0;
				}
				alphaIndex += 4;
			}
		}
		else
		{
			for (j = 0; j < sourceBytes.Length; j += 3)
			{
				if (sourceBytes[j] == 0)
				{
					pixels[alphaIndex] = 0;
				}
				alphaIndex += 4;
			}
		}
		// The edited bytes must be copied back before UnlockBits, or the alpha changes never reach
		// the image written as PNG.
		Marshal.Copy(pixels, 0, locked.Handle(), length);
		image.UnlockBits(locked);
		using MemoryStream memoryStream = new MemoryStream();
		image.Write6(memoryStream, ImageFormatId.GetPng());
		return new BitmapTexture(source.GetOrigin(), source.GetSize(), memoryStream.ToArray(), source.GetPalette(), source.GetMask());
	}

	/// <summary>
	/// Uses the three-argument constructor, so loaded files are normalized and flagged SourceCopy.
	/// </summary>
	public static BitmapTexture LoadFromFile(Vector3D2 origin, FloatPoint size, string path)
	{
		using FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
		byte[] data = BinaryUtil.ReadStreamBytes(fileStream);
		return new BitmapTexture(origin, size, data);
	}

	/// <summary>
	/// Also switches the layer to Jpeg before encoding as JPEG.
	/// </summary>
	public void SetPixels(int[] pixels, IntRectangle area)
	{
		SetLayer(CompressionMode5.Jpeg);
		SetPixels(pixels, area, ImageFormatId.GetJpeg());
	}

	/// <summary>
	/// Only the area's width and height size the new image, and the pixels land at (0,0). Only BMP
	/// output is normalized; other formats are stored as encoded.
	/// </summary>
	public void SetPixels(int[] pixels, IntRectangle area, ImageFormatId format)
	{
		int width = area.GetWidth();
		int height = area.GetHeight();
		using RasterImage3 image = new RasterImage3(width, height);
		WritePixels(image, pixels, new IntRectangle(0, 0, width, height));
		using MemoryStream memoryStream = new MemoryStream();
		image.Write6(memoryStream, format);
		pixelData = memoryStream.ToArray();
		if (format.Equals(ImageFormatId.GetBmp()))
		{
			pixelData = ImageBuffer.NormalizeBmpBytes(pixelData);
		}
	}

	/// <summary>
	/// A disabled texture is skipped entirely.
	/// </summary>
	internal override void Visit(VisualNode visitor)
	{
		if (IsEnabled())
		{
			visitor.SetParent(this);
		}
	}

	/// <summary>
	/// Expects the pixels to be row-major with the area's width. For example, with area X=2, Y=1
	/// and width 3, image pixel (column 4, row 2) reads index (2-1)*3+4-2 = 5. ReadWrite is chosen
	/// for 24bpp, or for 1bpp or 4bpp areas whose start or inner end is off a 32- or 8-pixel
	/// boundary, so bytes shared with pixels outside the area are read first.
	/// </summary>
	internal static void WritePixels(RasterImage3 image, int[] pixels, IntRectangle area)
	{
		LockMode mode = LockMode.WriteOnly;
		if (image.GetHandle() == PixelFormat3.Format24bppRgb || (image.GetHandle() == PixelFormat3.Format1bppIndexed && (area.GetX() % 32 != 0 || (area.GetRight() % 32 != 0 && area.GetRight() < image.GetWidth()))) || (image.GetHandle() == PixelFormat3.Format4bppIndexed && (area.GetX() % 8 != 0 || (area.GetRight() % 8 != 0 && area.GetRight() < image.GetWidth()))))
		{
			mode = LockMode.ReadWrite;
		}
		IndexRecord2 locked = image.LockBits(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()), mode, image.GetHandle());
		try
		{
			unsafe
			{
				byte* ptr = (byte*)((IntPtr)locked.Handle()).ToPointer();
				for (int row = area.GetY(); row < area.GetBottom(); row++)
				{
					for (int column = area.GetX(); column < area.GetRight(); column++)
					{
						*(int*)(ptr + column * 4 + row * locked.ThirdIndex()) = pixels[(row - area.GetY()) * area.GetWidth() + column - area.GetX()];
					}
				}
			}
		}
		finally
		{
			// Unlocking in finally releases the lock even if indexing the pixels throws.
			image.UnlockBits(locked);
		}
	}

	/// <summary>
	/// The stream is closed even when reading or construction throws.
	/// </summary>
	public static BitmapTexture LoadFromStream(Vector3D2 origin, FloatPoint size, MemoryStream stream)
	{
		try
		{
			byte[] data = BinaryUtil.ReadStreamBytes(stream);
			return new BitmapTexture(origin, size, data);
		}
		finally
		{
			stream.Close();
		}
	}

	internal BitmapTexture ConvertForTarget(VisualNode visitor, TileRenderer7 renderer, bool limitScale, bool rasterize)
	{
		switch (DetectFormat())
		{
		case ImageFormat.unknown:
		case ImageFormat.jpeg:
		case ImageFormat.gif:
		case ImageFormat.png:
		case ImageFormat.bmp:
		case ImageFormat.tiff:
			return this;
		case ImageFormat.wmf:
		case ImageFormat.emf:
			return RenderVector(rasterize, renderer, limitScale, visitor);
		default:
			// Any format not listed above is replaced by a palette-free copy.
			return CloneWithoutPalette(this);
		}
	}

	/// <summary>
	/// Shrinks the geometry by the factor and prepends the inverse scale to the node's transform.
	/// For example, an extent of 65532 gives factor 0.5, so the geometry is halved and the
	/// transform scales by 2.
	/// </summary>
	private static void LimitScale(VisitableNode2 node)
	{
		float factor = ComputeScaleFactor(node);
		// Written as a negated comparison, so a NaN factor also counts as needing scaling.
		if (!(factor >= 1f))
		{
			ScaleVisitor scaler = new ScaleVisitor();
			scaler.SetApplied(true);
			scaler.ApplyScale(node, factor);
			if (node.GetCurrent() == null)
			{
				node.SetCurrent(new Transform2());
			}
			node.GetCurrent().Scale(1f / factor, 1f / factor, MatrixOrder.Prepend);
		}
	}

	/// <summary>
	/// Returns 1 when no bounds were found or the largest absolute bound is below 32767; otherwise
	/// it returns 32766/extent, which maps that bound just under the limit.
	/// </summary>
	private static float ComputeScaleFactor(VisitableNode2 node)
	{
		BoundsVisitor bounds = new BoundsVisitor();
		bounds.Initialize(node);
		if (!bounds.IsInitialized())
		{
			return 1f;
		}
		float extent = Math.Max(Math.Abs(bounds.GetMaxValue()), Math.Abs(bounds.GetMinValue()));
		if (extent < 32767f)
		{
			return 1f;
		}
		return 32766f / extent;
	}

	/// <summary>
	/// Returns null in three cases: when rendering throws, and when the rendered node has been
	/// handed to the visitor instead of returned. Rendering falls back to a PNG copy if the state
	/// flag comes back set.
	/// </summary>
	private BitmapTexture RenderVector(bool rasterize, TileRenderer7 renderer, bool limitScale, VisualNode visitor)
	{
		if (rasterize)
		{
			return RenderAsPng();
		}
		BoolState state = new BoolState();
		VisitableNode2 rendered;
		try
		{
			rendered = renderer.Render(this, state);
			if (limitScale)
			{
				LimitScale(rendered);
			}
		}
		catch (Exception)
		{
			return null;
		}
		if (state.GetFlag())
		{
			return RenderAsPng();
		}
		rendered.Visit(visitor);
		return null;
	}

	/// <summary>
	/// Any conversion failure yields null, and this texture is left unchanged.
	/// </summary>
	private BitmapTexture RenderAsPng()
	{
		try
		{
			BitmapTexture copy = ShallowCopy();
			copy.SetPixelData(ImageFormatDetector.RenderToPng(GetPixelData()));
			return copy;
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// MemberwiseClone shares the pixel array and all reference fields with the original.
	/// </summary>
	private BitmapTexture ShallowCopy()
	{
		return (BitmapTexture)MemberwiseClone();
	}
}
