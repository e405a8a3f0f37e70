/*
 * Prepares one image for a binary record and writes it through a BinaryRecordWriter. LoadImage
 * must run first: it stores the display size, and PrepareImage settles the JPEG bytes, pixel width
 * and height and colour model that the three Write methods emit. Input that is not JPEG, or any
 * input with a positive crop offset, is re-encoded as JPEG at quality 90, while JPEG input without
 * one is passed on unchanged. Each attribute is written as its value followed by its marker.
 */
using System.Drawing;
using System.IO;

internal sealed class ImageRecordEncoder
{
	private readonly BinaryRecordWriter writer;

	private byte[] imageData;

	private int width;

	private int height;

	private ImageColorModel colorModel;

	private SizeF size;

	internal ImageRecordEncoder(BinaryRecordWriter writer)
	{
		this.writer = writer;
	}

	internal void LoadImage(byte[] data, RelativeBounds bounds, SizeF size)
	{
		this.size = size;
		PrepareImage(data, bounds);
	}

	internal void WriteImageAttributes()
	{
		GetWriter().WriteTaggedByte(0);
		GetWriter().WriteEnumValue(RecordMarker.ImageType);
		GetWriter().WriteTaggedByte(2);
		GetWriter().WriteEnumValue(RecordMarker.Compression);
		// Width and height are cast to ushort, so sizes above 65535 wrap: 70000 is written as
		// 4464.
		GetWriter().WriteUShort((ushort)width);
		GetWriter().WriteEnumValue(RecordMarker.Width);
		GetWriter().WriteUShort((ushort)height);
		GetWriter().WriteEnumValue(RecordMarker.Height);
		GetWriter().WriteUnsignedSize(size);
		GetWriter().WriteEnumValue(RecordMarker.DisplaySize);
	}

	internal void WriteColorInfo()
	{
		GetWriter().WriteTaggedByte((byte)colorModel);
		GetWriter().WriteEnumValue(RecordMarker.ColorSpace);
		GetWriter().WriteUShort(0);
		GetWriter().WriteEnumValue(RecordMarker.Reserved);
		GetWriter().WriteUShort((ushort)height);
		GetWriter().WriteEnumValue(RecordMarker.RowCount);
	}

	internal void WriteImageData()
	{
		GetWriter().WriteRawByteArray(imageData);
	}

	private void PrepareImage(byte[] data, RelativeBounds bounds)
	{
		RasterMetrics metrics = ImageDecoder.GetMetrics(data);
		bool isJpeg = ImageDecoder.DetectKind(data) == ImageKind.Jpeg;
		// JPEG bytes are kept as they are; otherwise the array is filled by the re-encoding below.
		imageData = (isJpeg ? data : null);
		bool hasBounds = bounds != null && bounds.HasPositiveOffset();
		width = metrics.GetWidth();
		height = metrics.GetHeight();
		// Example: a PNG, or a JPEG with a positive crop offset, is drawn to a canvas and saved as
		// JPEG, while a plain JPEG keeps its bytes and its metric dimensions.
		if (!isJpeg || hasBounds)
		{
			using BitmapCanvas canvas = (hasBounds ? bounds.ApplyToBytes(data) : new BitmapCanvas(data));
			using MemoryStream memoryStream = new MemoryStream();
			canvas.SaveAsJpeg(memoryStream, 90);
			imageData = memoryStream.ToArray();
			// Dimensions come from the canvas after any cropping, replacing the values read from
			// the metrics.
			width = canvas.GetWidth();
			height = canvas.GetHeight();
		}
		// Every image is tagged with this colour model, whatever its source format.
		colorModel = ImageColorModel.AdobeCmyk;
	}

	protected BinaryRecordWriter GetWriter()
	{
		return writer;
	}
}
