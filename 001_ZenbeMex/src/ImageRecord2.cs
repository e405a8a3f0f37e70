/*
 * Parses an image record. OnCreated reads the bounds, clip box, opacity, format, transform and
 * data offset and length, then remembers the stream position. GetPixels later seeks back there and
 * decodes the data through the DIB or ReadPng path into a Bitmap2. It applies the stored opacity
 * and caches the re-encoded bytes.
 */
using System;
using System.Drawing;
using System.IO;
internal sealed class ImageRecord2 : RecordParser4
{

	public ImageRecord2()
	{
	}

	protected override void OnCreated()
	{
		// Fields must be read in exactly this order. Unnamed reads only advance the stream past
		// values this record does not keep, and clip width and height come after the data offset
		// and length.
		base.GetParameters().bgwt();
		int left = base.GetParameters().ReadInt32();
		int top = base.GetParameters().ReadInt32();
		int width = base.GetParameters().ReadInt32();
		int height = base.GetParameters().ReadInt32();
		base.GetParameters().ReadByte();
		base.GetParameters().ReadByte();
		this.opacity = base.GetParameters().ReadByte();
		this.format = (kgd)base.GetParameters().ReadByte();
		int clipLeft = base.GetParameters().ReadInt32();
		int clipTop = base.GetParameters().ReadInt32();
		this.SetTransform(base.GetParameters().bgxb());
		base.GetParameters().bgwv();
		base.GetParameters().ReadInt32();
		base.GetParameters().ReadInt32();
		this.dataOffset = base.GetParameters().ReadInt32();
		base.GetParameters().ReadInt32();
		this.dataLength = base.GetParameters().ReadInt32();
		int clipWidth = base.GetParameters().ReadInt32();
		int clipHeight = base.GetParameters().ReadInt32();
		this.SetClipBounds(new RectangleF((float)clipLeft, (float)clipTop, (float)clipWidth, (float)clipHeight));
		this.SetBounds(new RectangleF((float)left, (float)top, (float)width, (float)height));
		// LoadPixels seeks back to this position, so the stream may be read elsewhere in between.
		this.dataPosition = base.GetParameters().BaseStream.Position;
	}

	public byte[] GetPixels()
	{
		// The flag, not a null check, marks the load as done, so a null result is cached as well
		// and never re-read.
		if (!this.pixelsLoaded)
		{
			this.pixels = this.LoadPixels();
			this.pixelsLoaded = true;
		}
		return this.pixels;
	}

	private byte[] LoadPixels()
	{
		base.GetParameters().BaseStream.Position = this.dataPosition;
		byte[] result;
		using (Bitmap2 bitmap = this.ReadBitmap())
		{
			if (bitmap == null)
			{
				result = null;
			}
			else
			{
				// An opacity of 255 skips the colour-matrix pass.
				if (this.opacity != 255)
				{
					ImageRecord2.ApplyOpacity(bitmap, this.opacity);
				}
				using (MemoryStream memoryStream = new MemoryStream())
				{
					bitmap.cvge(memoryStream);
					result = memoryStream.ToArray();
				}
			}
		}
		return result;
	}

	private Bitmap2 ReadBitmap()
	{
		// Every format other than Dib goes through ReadPng.
		if (this.format != kgd.Dib)
		{
			return this.ReadPng();
		}
		return this.ReadDib();
	}

	private Bitmap2 ReadDib()
	{
		// start is taken before the header, so dataOffset is measured from the header's first
		// byte.
		int start = (int)base.GetParameters().BaseStream.Position;
		ShapeRecord header = DrawingRecord2.ReadRecord(base.GetParameters());
		bool flag = ImageRecord2.IsSupportedDib(header, this.dataLength);
		Bitmap2 result;
		if (!flag)
		{
			result = null;
		}
		else
		{
			base.GetParameters().BaseStream.Position = (long)(start + this.dataOffset);
			// A positive GetTop means the rows are stored bottom-up and are written from the last
			// row upward. Its absolute value is the row count.
			bool flipped = header.GetTop() > 0;
			int rows = Math.Abs(header.GetTop());
			Bitmap2 bitmap = new Bitmap2(header.GetLeft(), rows);
			PixelBuffer buffer = bitmap.cvgm();
			int row = 0;
			while (row < rows)
			{
				int column = 0;
				while (column < header.GetLeft())
				{
					byte blue = base.GetParameters().ReadByte();
					byte green = base.GetParameters().ReadByte();
					byte red = base.GetParameters().ReadByte();
					byte alpha = base.GetParameters().ReadByte();
					// Colours are divided back out by alpha. Alpha 0 leaves them unchanged and
					// avoids a division by zero.
					if (alpha > 0)
					{
						float factor = (float)alpha / 255f;
						blue = ImageRecord2.Unpremultiply(blue, factor);
						green = ImageRecord2.Unpremultiply(green, factor);
						red = ImageRecord2.Unpremultiply(red, factor);
					}
					// With 3 rows flipped, input row 0 lands in output row 2. The index is the
					// output row times the width plus the column.
					int index = (flipped ? (rows - row - 1) : row) * header.GetLeft() + column;
					buffer.dmjf(index, alpha, red, green, blue);
					column++;
				}
				row++;
			}
			buffer.dmjf();
			result = bitmap;
		}
		return result;
	}

	private static byte Unpremultiply(byte sourceCS, float opacity)
	{
		// For example, blue 64 with alpha 128 gives factor 0.502 and a result of 127. Results
		// above 255 are clamped.
		return (byte)Math.Min((int)((float)sourceCS / opacity), 255);
	}

	private static bool IsSupportedDib(ShapeRecord header, int dataLen)
	{
		if (header.GetHeight() != 32)
		{
			return false;
		}
		if (header.GetStyle() != ColorDepthKind.Bitfields && header.GetStyle() != ColorDepthKind.Rgb)
		{
			return false;
		}
		// The data length must equal width times row count times 4. For example, GetLeft 10 and
		// GetTop -5 need 200.
		if (dataLen != header.GetLeft() * Math.Abs(header.GetTop()) * 4)
		{
			return false;
		}
		return true;
	}

	private Bitmap2 ReadPng()
	{
		return new Bitmap2(ImageCodecHelper.ReadBlockBytesAt(base.GetParameters(), this.dataOffset, this.dataLength));
	}

	private static void ApplyOpacity(Bitmap2 bitmap, byte opacity)
	{
		Combiner combiner = new Combiner();
		// Only entry [3,3] is set, to opacity/255; for example, 128 gives about 0.502.
		combiner[3, 3] = (float)opacity / 255f;
		ImageKernel kernel = new ImageKernel();
		kernel.ecco(combiner);
		bitmap.cvfz(kernel);
	}

	public RectangleF GetBounds()
	{
		return this.bounds;
	}

	private void SetBounds(RectangleF value)
	{
		this.bounds = value;
	}

	public RectangleF GetClipBounds()
	{
		return this.clipBounds;
	}

	private void SetClipBounds(RectangleF value)
	{
		this.clipBounds = value;
	}

	public TransformMatrix GetTransform()
	{
		return this.transform;
	}

	private void SetTransform(TransformMatrix value)
	{
		this.transform = value;
	}

	private RectangleF bounds;

	private RectangleF clipBounds;

	private TransformMatrix transform;

	private byte opacity;

	private kgd format;

	private int dataLength;

	private int dataOffset;

	private bool pixelsLoaded;

	private byte[] pixels;

	private long dataPosition;
}
