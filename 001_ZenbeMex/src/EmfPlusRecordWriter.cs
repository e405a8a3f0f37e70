/*
 * Writes binary records through the context's RecordDataWriter. Each record starts with a type
 * code, flags and two size fields, then its data, and throughout this class the second size is 12
 * less than the first. Fixed-size records write literal sizes. Variable ones, such as
 * WriteDrawString, go through BeginRecord and EndRecord, which reserve the size fields and patch
 * them once the data is written. That patching seeks on the context's stream, so the stream must
 * allow Position to be set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

internal sealed class EmfPlusRecordWriter
{
	private readonly MetafileContext context;

	/// <summary>
	/// Stream position where the open record's type code was written; EndRecord seeks to it plus 4
	/// to reach the size fields.
	/// </summary>
	private long recordStart;

	/// <summary>
	/// True between BeginRecord and EndRecord; a second BeginRecord while a record is open is
	/// ignored, so records never nest.
	/// </summary>
	private bool recordOpen;

	internal EmfPlusRecordWriter(MetafileContext context)
	{
		this.context = context;
	}

	public void WriteHeader()
	{
		GetWriter().efek((short)16385);
		GetWriter().efek((ushort)0);
		GetWriter().efek(28);
		GetWriter().efek(16);
		GetWriter().efek();
		GetWriter().efek(1);
		GetWriter().efek((int)context.cmst());
		GetWriter().efek((int)context.cmsu());
	}

	public void WriteEndOfFile()
	{
		GetWriter().efek((short)16386);
		GetWriter().efek((ushort)0);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void BeginRecord(RecordType2 type, ushort flags)
	{
		if (!recordOpen)
		{
			recordOpen = true;
			recordStart = GetStream().Position;
			GetWriter().efek((short)type);
			GetWriter().efek(flags);
			// Placeholder sizes, overwritten by EndRecord once the data length is known.
			GetWriter().efek(0);
			GetWriter().efek(0);
		}
	}

	public void EndRecord()
	{
		if (recordOpen)
		{
			recordOpen = false;
			long position = GetStream().Position;
			// Size counts from the type code to the current position, header included, and the
			// data size drops the 12 header bytes; a record ending 60 bytes after recordStart gets
			// 60 and 48.
			int size = (int)(position - recordStart);
			GetStream().Position = recordStart + 4;
			GetWriter().efek(size);
			GetWriter().efek(size - 12);
			// Restores the position so later writes continue after the record instead of over its
			// data.
			GetStream().Position = position;
		}
	}

	public void WriteSetBrush(int id, int value)
	{
		GetWriter().efek((short)16405);
		GetWriter().efek((byte)id);
		// Flag byte 128 here, under type 16405; WriteCreateBrush writes flag 0 under 16404.
		GetWriter().efek((byte)128);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(value);
	}

	public void WriteCreateBrush(int id, int value)
	{
		GetWriter().efek((short)16404);
		GetWriter().efek((byte)id);
		GetWriter().efek((byte)0);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(value);
	}

	public void WriteBrushColor(int id, ColorValue color)
	{
		// Same type code as WriteCreateBrush, but with flag byte 128 and a ColorValue as the 4
		// data bytes.
		GetWriter().efek((short)16404);
		GetWriter().efek((byte)id);
		GetWriter().efek((byte)128);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(color);
	}

	public void WriteSetFloatParam(FloatSetting setting, float value)
	{
		GetWriter().efek((short)16432);
		GetWriter().efek((byte)setting);
		GetWriter().efek((byte)0);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(value);
	}

	public void WriteSetInt(int value)
	{
		GetWriter().efek((short)16421);
		GetWriter().efek((short)0);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(value);
	}

	public void WriteSetLayer(int value)
	{
		GetWriter().efek((short)16422);
		GetWriter().efek((short)0);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(value);
	}

	public void WriteMultiplyTransform(TransformMatrix matrix, MatrixOrder order)
	{
		GetWriter().efek((short)16428);
		GetWriter().efek(GetOrderFlags(order));
		// 36 = 12 header bytes + 24 data bytes for the matrix.
		GetWriter().efek(36);
		GetWriter().efek(24);
		GetWriter().efek(matrix);
	}

	private static short GetOrderFlags(MatrixOrder order)
	{
		// Append sets the 8192 bit of the flags; any other order leaves the flags zero.
		return (short)((order == MatrixOrder.Append) ? 8192 : 0);
	}

	public void WriteSetClip(int id, CombineMode mode)
	{
		GetWriter().efek((short)16435);
		GetWriter().efek((byte)id);
		GetWriter().efek((byte)mode);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void WriteDrawRects(int id, RectangleF first, RectangleF second)
	{
		GetWriter().efek((short)16410);
		GetWriter().efek((byte)id);
		GetWriter().efek((byte)0);
		// 52 = 12 header bytes + 40 data bytes: the uint.MaxValue marker, the count 2, and 16
		// bytes left for each rectangle.
		GetWriter().efek(52);
		GetWriter().efek(40);
		GetWriter().efek(uint.MaxValue);
		GetWriter().efek(2);
		GetWriter().efek(first);
		GetWriter().efek(second);
	}

	public void WriteDrawString(int fontId, string text, ColorValue color, PointF location, int formatId)
	{
		ushort flags = (ushort)fontId;
		// fontId is truncated to 16 bits and the top bit is always set, so only ids from 0 to
		// 32767 keep their value in the flags.
		flags |= 32768;
		BeginRecord(RecordType2.DrawString, flags);
		byte[] bytes = Encoding.Unicode.GetBytes(text);
		GetWriter().efek(color);
		GetWriter().efek(formatId);
		// Character count, the UTF-16 byte length halved; "abc" gives 6 bytes and a count of 3.
		GetWriter().efek(bytes.Length / 2);
		// The location becomes a rectangle with zero width and height.
		GetWriter().efek(new RectangleF(location, default(SizeF)));
		GetWriter().efek(bytes);
		GetWriter().efel(bytes.Length);
		EndRecord();
	}

	public void WriteSetPageUnit(PageUnit unit)
	{
		GetWriter().efek((short)16415);
		GetWriter().efek((byte)unit);
		GetWriter().efek((byte)0);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void WriteSetPixelOffset(PixelOffsetMode mode)
	{
		GetWriter().efek((short)16414);
		// The mode is shifted left one bit with the low bit set; mode 2 gives 5.
		int value = ((int)mode << 1) + 1;
		GetWriter().efek((short)value);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void WriteSetSmoothing(SmoothingMode mode)
	{
		GetWriter().efek((short)16417);
		GetWriter().efek((byte)mode);
		GetWriter().efek((byte)0);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void WriteSetInterpolation(InterpolationMode mode)
	{
		GetWriter().efek((short)16418);
		GetWriter().efek((byte)mode);
		GetWriter().efek((byte)0);
		GetWriter().efek(12);
		GetWriter().efek(0);
	}

	public void WriteSetColor(ColorValue color)
	{
		GetWriter().efek((short)16393);
		GetWriter().efek((short)0);
		GetWriter().efek(16);
		GetWriter().efek(4);
		GetWriter().efek(color);
	}

	public void WriteScaleTransform(float scaleX, float scaleY, MatrixOrder order)
	{
		GetWriter().efek((short)16430);
		GetWriter().efek(GetOrderFlags(order));
		// 20 = 12 header bytes + 8 bytes for the two floats.
		GetWriter().efek(20);
		GetWriter().efek(8);
		GetWriter().efek(scaleX);
		GetWriter().efek(scaleY);
	}

	private RecordDataWriter GetWriter()
	{
		return context.cmsw();
	}

	private Stream GetStream()
	{
		return context.cmsz();
	}
}
