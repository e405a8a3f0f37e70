/// <summary>
/// Holds assorted drawing and record-handling helpers for a layered image model. A disposable scope
/// captures a canvas layer when it is built and puts it back just before releasing the canvas.
/// Small readers and serializers pull fields from binary streams into wrapper objects, each
/// replacing the ref argument it was given. A bounding-box header keeps four edges and a resolution
/// as big-endian floats at fixed offsets. A horizontal predictor turns 16-bit sample differences
/// into running sums that carry over between calls until a row restarts. An item transformer
/// rotates, resizes and scales every child layer, then updates the image header to match.
/// </summary>
internal sealed class CanvasScope : System.IDisposable
{
	/// <summary>
	/// Set by ReleaseResources so that a second Dispose does not run ReleaseCanvas again.
	/// </summary>
	private bool disposed;

	private RenderBridge canvas;

	/// <summary>
	/// Layer captured from the bridge at construction; only ReleaseCanvas reapplies it.
	/// </summary>
	private readonly ColorMatrix3 savedLayer;

	public CanvasScope(Canvas2 graphics)
	{
		canvas = RenderBridge.FromHandle(graphics);
		savedLayer = canvas.GetLayer();
	}

	public void Dispose()
	{
		ReleaseResources(disposing: true);
		System.GC.SuppressFinalize(this);
	}

	protected void ReleaseResources(bool disposing)
	{
		if (!disposed)
		{
			// ReleaseCanvas also checks canvas for null, so calling it directly before Dispose
			// leaves nothing for Dispose to do.
			ReleaseCanvas();
			disposed = true;
		}
	}

	public void ReleaseCanvas()
	{
		if (canvas != null)
		{
			// The saved layer goes back while the bridge is still alive; after Dispose it is
			// nulled, so methods that use canvas throw NullReferenceException once it has been
			// released.
			canvas.SetLayer(savedLayer);
			canvas.Dispose();
			canvas = null;
		}
	}

	public void ResetState()
	{
		RestoreSavedState();
	}

	public void SetRenderMode()
	{
		canvas.SetStyle(Image2.HighQuality);
	}

	public void RestoreSavedState()
	{
		// This sets the None layer, not savedLayer; the captured layer comes back only when the
		// scope is released.
		canvas.SetLayer(ColorMatrix3.None);
	}

	public void SetQuality()
	{
		canvas.SetBounds(Clip.HighQualityBicubic);
	}

	public void ScaleBy(float maxSize)
	{
		// The same factor is passed for both axes, so scaling is uniform.
		canvas.Zoom(maxSize, maxSize);
	}

	public void DrawBitmap(ArgbColor3 graphicsObject, float minimumScale, float maximumScale, float lineWeight, float fontSize)
	{
		// The using declaration disposes the adapter when the method returns, after Resize has
		// used it; the origin passed is fixed at (0, 0).
		using var renderer = new PathAdapter(graphicsObject.ToNativeColor());
		canvas.Resize(renderer, 0f, 0f, lineWeight, fontSize);
	}

	public RenderBridge GetCanvas()
	{
		return canvas;
	}
}
internal sealed class ImageHeaderLoader : RecordReaderBase
{
	/// <summary>
	/// BinaryReader reads little-endian, so the two Int16 values take four bytes. The reader is not
	/// disposed, which leaves the caller's stream open.
	/// </summary>
	internal override bool ReadFrom(ref ShapeRecord5 image, System.IO.Stream stream)
	{
		ShortValuePair pair = new ShortValuePair(image);
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
		pair.SetFirstValue(binaryReader.ReadInt16());
		pair.SetSecondValue(binaryReader.ReadInt16());
		image = pair;
		return true;
	}
}
internal sealed class CacheKey : CacheKeyBase
{
	private uint id;

	private DibColorUsage palette;

	private uint offset;

	private uint length;

	private uint stride;

	private uint checksum;

	private ImageBlock profile;

	internal uint GetId()
	{
		return id;
	}

	internal void SetId(uint value)
	{
		id = value;
	}

	internal DibColorUsage GetPalette()
	{
		return palette;
	}

	internal void SetPalette(DibColorUsage value)
	{
		palette = value;
	}

	internal uint GetOffset()
	{
		return offset;
	}

	internal void SetOffset(uint value)
	{
		offset = value;
	}

	internal uint GetLength()
	{
		return length;
	}

	internal void SetLength(uint value)
	{
		length = value;
	}

	internal uint GetStride()
	{
		return stride;
	}

	internal void SetStride(uint value)
	{
		stride = value;
	}

	internal uint GetChecksum()
	{
		return checksum;
	}

	internal void SetChecksum(uint value)
	{
		checksum = value;
	}

	internal ImageBlock GetProfile()
	{
		return profile;
	}

	internal void SetProfile(ImageBlock value)
	{
		profile = value;
	}

	protected bool IsSameKey(CacheKey other)
	{
		// Base fields are compared first; object.Equals treats two null profiles as equal and a
		// single null as unequal.
		if (IsSameAs(other) && id == other.id && palette == other.palette && offset == other.offset && length == other.length && stride == other.stride && checksum == other.checksum)
		{
			return object.Equals(profile, other.profile);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Requiring the exact runtime type lets the cast below succeed.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsSameKey((CacheKey)obj);
	}

	public override int GetHashCode()
	{
		// Multiply-by-397 then XOR folds each field in turn, with uint values reinterpreted as int
		// bits. Example with a base hash of 0 and id 1: 0*397^1 = 1, then 1*397 = 397 is XORed
		// with palette. A null profile adds 0, consistent with Equals treating two nulls as equal.
		return ((((((base.GetHashCode() * 397 ^ (int)id) * 397 ^ (int)(uint)palette) * 397 ^ (int)offset) * 397 ^ (int)length) * 397 ^ (int)stride) * 397 ^ (int)checksum) * 397 ^ ((profile != null) ? profile.GetHashCode() : 0);
	}
}
internal sealed class ImageWrapLoader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey image, System.IO.Stream stream)
	{
		// Consumes no bytes from the stream; the frame is only wrapped.
		ImageWrapper wrapper = new ImageWrapper(image);
		image = wrapper;
		return true;
	}
}
internal sealed class MetadataWriter : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 value, RenderBridge graphics, DeviceContext2 formatProvider)
	{
		// The cast throws InvalidCastException if value is not a LevelRecord. Nothing is drawn:
		// the record only sets the raster operation and an empty result is returned.
		LevelRecord record = (LevelRecord)(object)value;
		formatProvider.SetRasterOperation(record.GetData());
		return RenderResult2.CreateEmpty();
	}
}
internal static class PathDataSerializer
{
	public static SampleBuffer7 ReadPathData(System.IO.BinaryReader binaryReader)
	{
		SampleBuffer7 buffer = new SampleBuffer7();
		// One count serves both arrays, so the layout is count, then count values, then count
		// samples.
		int count = binaryReader.ReadInt32();
		buffer.SetValues(BinaryHelpers.ReadSingleArray(count, binaryReader));
		buffer.SetSamples(BinaryHelpers.ReadSingleArray(count, binaryReader));
		return buffer;
	}

	public static void WritePathData(SampleBuffer7 value, System.IO.BinaryWriter binaryWriter)
	{
		// The shared count is written first, matching what ReadPathData expects before the
		// arrays.
		binaryWriter.Write(value.GetValues().Length);
		// The count comes from the values array, so the samples array must have the same length or
		// ReadPathData will misalign on the next read.
		BinaryHelpers.WriteSingleArray(value.GetValues(), binaryWriter);
		BinaryHelpers.WriteSingleArray(value.GetSamples(), binaryWriter);
	}
}
internal sealed class TypedObjectCodec : HeaderCodec
{
	public override bool Read(ref CadEntityFlags value, System.IO.BinaryReader binaryReader, DecoderTables3 state)
	{
		// Reads no bytes; the value is only wrapped in a FontHeightField.
		FontHeightField field = new FontHeightField(value);
		value = field;
		return true;
	}

	public override void Write(CadEntityFlags value, System.IO.BinaryWriter binaryWriter, ResourceHolder7 state)
	{
	}
}
[StringValue]
internal sealed class BitmapHeader2 : SerializableBlock
{
	private ZenviNor.RectangleF bounds;

	private float resolution;

	/// <summary>
	/// Reports this block as the bounding-box kind.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override BlockKind3 get_Data()
	{
		return BlockKind3.BoundingBox;
	}

	public BitmapHeader2(byte[] allBytes)
	{
		// Keeps the raw bytes as the payload and decodes the edges and resolution from them; the
		// array must hold at least 22 bytes, since the last float starts at offset 18.
		payload = allBytes;
		SetBounds(ReadBounds(allBytes));
		SetResolution(ReadResolution(allBytes));
	}

	public ZenviNor.RectangleF GetBounds()
	{
		return bounds;
	}

	public void SetBounds(ZenviNor.RectangleF value)
	{
		bounds = value;
	}

	public float GetResolution()
	{
		return resolution;
	}

	public void SetResolution(float value)
	{
		resolution = value;
	}

	internal override byte[] GetPayloadBytes()
	{
		// The new buffer starts zeroed; only the marker at index 1 and bytes 2 to 21 are filled
		// in, so byte 0 stays zero.
		byte[] buffer = new byte[GetHeaderSize()];
		WriteMarker(buffer);
		WriteBounds(GetBounds(), buffer);
		WriteResolution(GetResolution(), buffer);
		return buffer;
	}

	private static ZenviNor.RectangleF ReadBounds(byte[] allBytes)
	{
		float top = BigEndianConverter.ReadSingleBigEndian(allBytes, 2);
		float left = BigEndianConverter.ReadSingleBigEndian(allBytes, 6);
		float bottom = BigEndianConverter.ReadSingleBigEndian(allBytes, 10);
		float right = BigEndianConverter.ReadSingleBigEndian(allBytes, 14);
		// The stored order is top, left, bottom, right. Height is bottom minus top, so a larger
		// bottom means a positive height. Example: top 2 and bottom 10 give a height of 8.
		return new ZenviNor.RectangleF(left, top, right - left, bottom - top);
	}

	private static void WriteBounds(ZenviNor.RectangleF value, byte[] allBytes)
	{
		// Writes edges rather than sizes, in the same top, left, bottom, right order that
		// ReadBounds reads, and ReadBounds turns them back into width and height by subtraction.
		BigEndianConverter.WriteSingleBigEndian(value.Y, allBytes, 2);
		BigEndianConverter.WriteSingleBigEndian(value.X, allBytes, 6);
		BigEndianConverter.WriteSingleBigEndian(value.Bottom, allBytes, 10);
		BigEndianConverter.WriteSingleBigEndian(value.Right, allBytes, 14);
	}

	private static float ReadResolution(byte[] allBytes)
	{
		// Resolution follows the four edges, at offset 18.
		return BigEndianConverter.ReadSingleBigEndian(allBytes, 18);
	}

	private static void WriteResolution(float value, byte[] allBytes)
	{
		BigEndianConverter.WriteSingleBigEndian(value, allBytes, 18);
	}

	private static void WriteMarker(byte[] buffer)
	{
		// Index 1 gets the fixed marker value, and index 0 is left zero.
		buffer[1] = 7;
	}
}
internal sealed class FillSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader binaryReader, DecoderTables3 state)
	{
		PositionHolder holder = new PositionHolder(value);
		holder.SetPosition(ArrayIo2.ReadPoint(binaryReader));
		value = holder;
		return true;
	}

	public override void Write(ImageWrapper2 value, System.IO.BinaryWriter binaryWriter, ResourceHolder7 state)
	{
		// The as-cast yields null for any other wrapper type, so GetPosition would then throw
		// NullReferenceException.
		PositionHolder holder = value as PositionHolder;
		ArrayIo2.WritePoint(binaryWriter, holder.GetPosition());
	}
}
internal sealed class ImageFormatSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader binaryReader, DecoderTables3 state)
	{
		ImageFormatData data = new ImageFormatData(value);
		data.SetKind((DataKind)binaryReader.ReadInt32());
		data.SetDataLength(binaryReader.ReadInt32());
		// BinaryReader.ReadBytes returns a shorter array if the stream ends early and throws on a
		// negative length.
		data.SetData(binaryReader.ReadBytes(data.GetDataLength()));
		value = data;
		return true;
	}

	public override void Write(ImageWrapper2 value, System.IO.BinaryWriter binaryWriter, ResourceHolder7 state)
	{
		// Writes no bytes; it only records the unsupported codec kind in the shared state.
		state.ImageResource = CodecKind.Unsupported;
	}
}
[StringValue]
internal sealed partial class ClippedCopyFilter : IRegionFiller
{
	/// <summary>
	/// Keeps its default value when the one-argument constructor is used.
	/// </summary>
	private ZenviNor.Rectangle resultBounds;

	public ClippedCopyFilter(PaletteImage interpolation, ZenviNor.Rectangle resultRectangle)
	{
		source = interpolation;
		resultBounds = resultRectangle;
	}

	public ClippedCopyFilter(PaletteImage interpolation)
	{
		source = interpolation;
	}

	public void FillRegion(ZenviNor.Rectangle sourceRectangle, int[] sourceArgb32PArgbValues, ZenviNor.Point leftTop, ZenviNor.Point rightBottom)
	{
		// The clipped path runs only when resultBounds is set and strictly smaller than the source
		// in both dimensions. Example: for a 100x100 source, 50x50 takes the clipped path, while
		// 100x50 falls through to the full copy.
		if (!resultBounds.IsEmpty && resultBounds.Width < sourceRectangle.Width && resultBounds.Height < sourceRectangle.Height)
		{
			try
			{
				// The intersection is copied out, filled by the source, then copied back over the
				// caller's buffer. The buffer is sized from resultBounds, which is never smaller
				// than the intersection.
				ZenviNor.Rectangle region = ZenviNor.Rectangle.Intersect(sourceRectangle, resultBounds);
				int[] regionPixels = new int[resultBounds.Width * resultBounds.Height];
				PixelCompositor.CopyRegion(sourceArgb32PArgbValues, sourceRectangle, regionPixels, region);
				ZenviNor.Point regionLeftTop = new ZenviNor.Point(region.Left, region.Top);
				ZenviNor.Point regionRightBottom = new ZenviNor.Point(region.Right, region.Bottom);
				source.CopyPixels(region, regionPixels, regionLeftTop, regionRightBottom);
				PixelCompositor.CopyOverlap(sourceArgb32PArgbValues, sourceRectangle, regionPixels, region);
				return;
			}
			catch (System.OutOfMemoryException)
			{
				// If the temporary buffer cannot be allocated, the whole rectangle is copied
				// directly instead.
				source.CopyPixels(sourceRectangle, sourceArgb32PArgbValues, leftTop, rightBottom);
				return;
			}
		}
		source.CopyPixels(sourceRectangle, sourceArgb32PArgbValues, leftTop, rightBottom);
	}
}
internal sealed class HorizontalPredictor : RasterRowWriter
{
	private readonly int bytesPerPixel;

	private readonly int samplesPerPixel;

	/// <summary>
	/// Running sum per sample, carried from one call to the next so that a row split across calls
	/// keeps accumulating; OnRowStart clears it.
	/// </summary>
	private readonly int[] previousValues;

	private readonly bool isLittleEndian;

	public HorizontalPredictor(int bitsPerPixel, int width, int height, ZenviNor.Rectangle imageSize, ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder byteOrder)
		: base(bitsPerPixel, width, height, imageSize)
	{
		// Samples are taken as 16 bits. Example: 48 bits gives 6 bytes per pixel and 3 samples.
		bytesPerPixel = bitsPerPixel / 8;
		isLittleEndian = byteOrder == ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
		samplesPerPixel = bytesPerPixel / 2;
		previousValues = new int[samplesPerPixel];
	}

	protected override void WritePixels(ref int currentRow, System.Collections.Generic.IList<byte> colorDataBuffer, int startInd, int step, int numRows)
	{
		int[] sums = new int[samplesPerPixel];
		System.Array.Copy(previousValues, sums, samplesPerPixel);
		int row;
		short delta;
		if (isLittleEndian)
		{
			for (row = 0; row < numRows; row++)
			{
				for (int i = 0; i < samplesPerPixel; i++)
				{
					// In little-endian order the low byte comes first. The short cast makes the
					// delta signed, so bytes FF FF give -1.
					delta = (short)((colorDataBuffer[startInd + 2 * i + 1] << 8) | colorDataBuffer[startInd + 2 * i]);
					// Masking keeps the sum within 16 bits. Example: 0 + (-1) = -1, and -1 &
					// 0xFFFF = 65535, which is written back as the decoded sample.
					sums[i] = (sums[i] + delta) & 0xFFFF;
					colorDataBuffer[startInd + 2 * i + 1] = (byte)(sums[i] >> 8);
					colorDataBuffer[startInd + 2 * i] = (byte)sums[i];
				}
				// Each pass of the outer loop moves startInd on by one pixel, so numRows counts
				// pixels here.
				startInd += bytesPerPixel;
			}
		}
		else
		{
			for (int j = 0; j < numRows; j++)
			{
				for (int k = 0; k < samplesPerPixel; k++)
				{
					delta = (short)((colorDataBuffer[startInd + 2 * k] << 8) | colorDataBuffer[startInd + 2 * k + 1]);
					sums[k] = (sums[k] + delta) & 0xFFFF;
					colorDataBuffer[startInd + 2 * k] = (byte)(sums[k] >> 8);
					colorDataBuffer[startInd + 2 * k + 1] = (byte)sums[k];
				}
				startInd += bytesPerPixel;
			}
		}
		currentRow += numRows;
		// Saving the sums lets the next call continue from the last decoded pixel.
		System.Array.Copy(sums, previousValues, samplesPerPixel);
	}

	protected override void OnRowStart()
	{
		System.Array.Clear(previousValues, 0, previousValues.Length);
	}

	protected override void OnFill(System.Collections.Generic.IList<byte> rowDataBuffer, int startInd, int step, int numRows)
	{
		// Accumulates the same running sums as WritePixels but leaves the buffer unchanged, only
		// advancing previousValues.
		int[] sums = new int[samplesPerPixel];
		System.Array.Copy(previousValues, sums, samplesPerPixel);
		int row;
		short delta;
		if (isLittleEndian)
		{
			for (row = 0; row < numRows; row++)
			{
				for (int i = 0; i < samplesPerPixel; i++)
				{
					delta = (short)((rowDataBuffer[startInd + 2 * i + 1] << 8) | rowDataBuffer[startInd + 2 * i]);
					sums[i] = (sums[i] + delta) & 0xFFFF;
				}
				startInd += bytesPerPixel;
			}
		}
		else
		{
			for (int j = 0; j < numRows; j++)
			{
				for (int k = 0; k < samplesPerPixel; k++)
				{
					delta = (short)((rowDataBuffer[startInd + 2 * k] << 8) | rowDataBuffer[startInd + 2 * k + 1]);
					sums[k] = (sums[k] + delta) & 0xFFFF;
				}
				startInd += bytesPerPixel;
			}
		}
		System.Array.Copy(sums, previousValues, samplesPerPixel);
	}
}
internal sealed class BorderMargins : CounterBase
{
	private int left;

	private int top;

	private int right;

	private int bottom;

	public int GetLeft()
	{
		return left;
	}

	public void SetLeft(int value)
	{
		left = value;
	}

	public int GetTop()
	{
		return top;
	}

	public void SetTop(int value)
	{
		top = value;
	}

	public int GetRight()
	{
		return right;
	}

	public void SetRight(int value)
	{
		right = value;
	}

	public int GetBottom()
	{
		return bottom;
	}

	public void SetBottom(int value)
	{
		bottom = value;
	}
}
[StringValue]
internal sealed partial class ItemTransformer : ImageOperation2
{
	public ItemTransformer(PsdImage2 obj)
	{
		image = obj;
	}

	public void Rotate(ZenviNor.RotateFlipType rotateFlipType)
	{
		// Both types leave the image unchanged (a 180° turn with both flips is an identity), so
		// nothing is done.
		if (rotateFlipType == ZenviNor.RotateFlipType.RotateNoneFlipNone || rotateFlipType == ZenviNor.RotateFlipType.Rotate180FlipXY)
		{
			return;
		}
		System.Collections.Generic.List<ImageSource> list = new System.Collections.Generic.List<ImageSource>(image.GetChildren());
		// With no child layers, the image applies the rotate-flip itself and the header is not
		// touched here.
		if (list.Count == 0)
		{
			image.ApplyRotateFlip(rotateFlipType);
			return;
		}
		foreach (ImageSource item in list)
		{
			// The destination depends only on the image and the flip type, so every child gets the
			// same one.
			ZenviNor.Point dest = PointTransform.RotateFlipPoint(image.GetDpiX(), image.GetDpiY(), rotateFlipType);
			TransformableLayer.ApplyRotateFlip(item, rotateFlipType, ZenviNor.Point.Empty, dest);
			TransformableLayer.RotateTransform(item, rotateFlipType, PointD.GetZero(), new PointD(dest));
		}
		RotateResources(rotateFlipType);
		// Quarter turns swap the header dimensions. Example: 100x40 becomes 40x100.
		if (IsQuarterTurn(rotateFlipType))
		{
			int value = image.GetHeader().GetWidth();
			image.GetHeader().SetWidth(image.GetHeader().GetHeight());
			image.GetHeader().SetHeight(value);
		}
	}

	public void Resize(int width, int height, ImageTransform graphicsUnit)
	{
		// The factors are DpiX or DpiY divided by the target size. Example: DpiX 200 and width 100
		// give w = 2.0.
		double w = (double)image.GetDpiX() / (double)width;
		double h = (double)image.GetDpiY() / (double)height;
		ResizeCore(width, height, w, h, graphicsUnit);
	}

	public void Resize(double w, double h, ImageTransform graphicsUnit)
	{
		// This is the inverse with rounding. Example: 200 / 2.0 gives a width of 100.
		int width = (int)System.Math.Round((double)image.GetDpiX() / w);
		int height = (int)System.Math.Round((double)image.GetDpiY() / h);
		ResizeCore(width, height, w, h, graphicsUnit);
	}

	public void Fill(float mul, bool useTextCenter, ZenviNor.Color color)
	{
		foreach (ImageSource item in image.GetChildren())
		{
			ZenviNor.Rectangle size = item.GetRectangle();
			PointD offset = default(PointD);
			// The center is taken from the rectangle before clipping and stroking change the item.
			PointD center = new PointD((double)size.Left + (double)size.Width / 2.0, (double)size.Top + (double)size.Height / 2.0);
			TransformableLayer.ClipToRegion(item, image.GetClipRectangle());
			item.DrawStrokeInternal(mul, useTextCenter, color, false);
			TransformableLayer.ResetOrigin(item, color);
			if (useTextCenter)
			{
				// With useTextCenter, the offset is how far the point (X + DpiX/2, Y + DpiY/2)
				// lies from the rectangle center; otherwise it stays zero.
				offset = new PointD(item.GetX() + (double)item.GetDpiX() / 2.0, item.GetY() + (double)item.GetDpiY() / 2.0) - center;
			}
			TransformableLayer.ScaleTransform(item, mul, center, offset);
		}
	}

	public void Crop(ZenviNor.Rectangle space)
	{
	}

	internal static void OffsetItem(ImageSource graphicsObject, ZenviNor.Point vector)
	{
		// Only PsdImage items move; any other item is left unchanged. The vector is subtracted
		// from both transforms.
		PsdImage psdImage = graphicsObject as PsdImage;
		if (psdImage != null)
		{
			psdImage.SetTransform(psdImage.GetTransform() - (ZenviNor.PointF)vector);
			psdImage.SetSourceTransform(psdImage.GetSourceTransform() - (ZenviNor.PointF)vector);
			psdImage.SaveQuietly();
		}
	}

	private static ZenviNor.Rectangle ScaleBounds(ImageRotateFlipper cropArea, ZenviNor.Rectangle size, double w, double h)
	{
		cropArea.SetSourceBounds(size);
		cropArea.Resize(w, h, ImageTransform.None);
		ZenviNor.Rectangle rectangle = cropArea.GetResultBounds();
		// Width and height are clamped to at least 1, so a layer that scales down to zero keeps a
		// one-pixel size.
		return new ZenviNor.Rectangle(rectangle.Left, rectangle.Top, System.Math.Max(1, rectangle.Width), System.Math.Max(1, rectangle.Height));
	}

	private static bool IsQuarterTurn(ZenviNor.RotateFlipType rotateFlipType)
	{
		return rotateFlipType switch
		{
			ZenviNor.RotateFlipType.RotateNoneFlipNone => false, 
			ZenviNor.RotateFlipType.Rotate180FlipNone => false, 
			ZenviNor.RotateFlipType.RotateNoneFlipX => false, 
			ZenviNor.RotateFlipType.Rotate180FlipX => false, 
			ZenviNor.RotateFlipType.RotateNoneFlipY => false, 
			ZenviNor.RotateFlipType.Rotate180FlipY => false, 
			ZenviNor.RotateFlipType.RotateNoneFlipXY => false, 
			ZenviNor.RotateFlipType.Rotate180FlipXY => false, 
			ZenviNor.RotateFlipType.Rotate90FlipNone => true, 
			ZenviNor.RotateFlipType.Rotate270FlipNone => true, 
			ZenviNor.RotateFlipType.Rotate90FlipX => true, 
			ZenviNor.RotateFlipType.Rotate270FlipX => true, 
			ZenviNor.RotateFlipType.Rotate90FlipY => true, 
			ZenviNor.RotateFlipType.Rotate270FlipY => true, 
			ZenviNor.RotateFlipType.Rotate90FlipXY => true, 
			ZenviNor.RotateFlipType.Rotate270FlipXY => true, 
			_ => throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923416678)), 
		};
	}

	private void RotateResources(ZenviNor.RotateFlipType rotateFlipType)
	{
		foreach (BinaryRecord item in image.GetResourceBlocks())
		{
			// Only resource blocks that are IItemContainer are rotated; the others are skipped.
			if (item is IItemContainer target)
			{
				ImageTransformer transformer = new ImageTransformer(target, image.GetDpiX(), image.GetDpiY());
				transformer.Rotate(rotateFlipType);
			}
		}
	}

	private void ResizeCore(int width, int height, double w, double h, ImageTransform graphicsUnit)
	{
		// The whole resize runs under the image's exclusive-operation lock.
		lock (image.SyncExclusiveOperation)
		{
			ImageSource[] children = image.GetChildren();
			// One flipper is reused for every child; ScaleBounds resets its source bounds each
			// time.
			ImageRotateFlipper cropArea = new ImageRotateFlipper((int)System.Math.Round((double)image.GetDpiX() / 2.0), (int)System.Math.Round((double)image.GetDpiY() / 2.0));
			if (children.Length != 0)
			{
				for (int i = 0; i < children.Length; i++)
				{
					ImageSource graphicsObject = children[i];
					// Group layers never take the clip path, even when their clip rectangle is not
					// empty.
					bool hasClip = !graphicsObject.GetClipRectangle().IsEmpty && !(graphicsObject is GroupLayer);
					TransformableLayer layer = graphicsObject.GetInnerImage() as TransformableLayer;
					ZenviNor.Rectangle size = graphicsObject.GetRectangle();
					ZenviNor.Rectangle scaledSize = ScaleBounds(cropArea, size, w, h);
					if (hasClip && layer != null)
					{
						// The inner layer gets the scaled bounds before DrawScaled runs.
						layer.SetBounds(scaledSize);
					}
					graphicsObject.DrawScaled(w, h, graphicsUnit);
					// If DrawScaled left a clipped child at different bounds, they are forced back
					// to the precomputed scaled rectangle.
					if (hasClip && graphicsObject.GetRectangle() != scaledSize)
					{
						graphicsObject.SetRectangle(scaledSize);
					}
				}
				// The header and a fresh renderer are set only after every child has been scaled.
				image.GetHeader().SetWidth(width);
				image.GetHeader().SetHeight(height);
				PixelBlender.DocumentRenderer renderer = new PixelBlender.DocumentRenderer(image);
				image.AttachDataSource(renderer);
			}
			else
			{
				// With no child layers, the whole image is resampled as a single block.
				ImageResampler3.DrawBlock(image, width, height, graphicsUnit);
			}
		}
	}
}
