/*
 * Groups small unrelated types: two plain value holders, a byte wrapper, binary serializers and a
 * pixel converter. ObjectSerializer4 reads an Int32 offset followed by an info block and replaces
 * the caller's target with an ObjectHeaderInfo. TransformSerializer2 stores an affine matrix as
 * six consecutive floats. Rgb24ToArgbConverter turns packed RGB bytes into opaque ARGB integers.
 * The types share no state.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;

/// <summary>
/// Setters store any value unchecked, including null fill, stroke or label.
/// </summary>
internal sealed class CadObjectProperties : ShapeBase2
{
	private int id;

	private int layer;

	private int order;

	private Brush8 fill;

	private Pen2 stroke;

	private float lineWidth;

	private float opacity;

	private Rectangle bounds;

	private string label;

	public int GetId()
	{
		return id;
	}

	public void SetId(int value)
	{
		id = value;
	}

	public int GetLayer()
	{
		return layer;
	}

	public void SetLayer(int value)
	{
		layer = value;
	}

	public int GetOrder()
	{
		return order;
	}

	public void SetOrder(int value)
	{
		order = value;
	}

	public Brush8 GetFill()
	{
		return fill;
	}

	public void SetFill(Brush8 value)
	{
		fill = value;
	}

	public Pen2 GetStroke()
	{
		return stroke;
	}

	public void SetStroke(Pen2 value)
	{
		stroke = value;
	}

	public float GetLineWidth()
	{
		return lineWidth;
	}

	public void SetLineWidth(float value)
	{
		lineWidth = value;
	}

	public float GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(float value)
	{
		opacity = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}
}
internal sealed class PointHolder3 : CounterBase
{
	private Point location;

	public Point GetLocation()
	{
		return location;
	}

	public void SetLocation(Point value)
	{
		location = value;
	}
}
internal sealed class ObjectSerializer4 : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 target, BinaryReader reader, DecoderTables3 tables)
	{
		// Fields are read as offset, then info, matching the order Write uses, and the method
		// returns true whenever no exception is thrown.
		ObjectHeaderInfo info = new ObjectHeaderInfo(target);
		info.SetOffset(reader.ReadInt32());
		info.SetHeader(InfoSerializer.ReadInfo(reader));
		target = info;
		return true;
	}

	public override void Write(ImageWrapper2 source, BinaryWriter writer, ResourceHolder7 resources)
	{
		ObjectHeaderInfo info = new ObjectHeaderInfo(source);
		writer.Write(info.Offset());
		InfoSerializer.WriteInfo(writer, info.Header());
	}
}
internal sealed class TransformSerializer2
{
	public static AffineMatrix7 ReadTransform(BinaryReader reader)
	{
		// C# evaluates arguments left to right, so the six reads fill A through F in stream order.
		return new AffineMatrix7(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}

	public static void WriteTransform(AffineMatrix7 matrix, BinaryWriter writer)
	{
		// Each component is written as a 4-byte single, 24 bytes in all, which is what
		// ReadTransform expects.
		writer.Write((float)matrix.GetA());
		writer.Write((float)matrix.GetB());
		writer.Write((float)matrix.GetC());
		writer.Write((float)matrix.GetD());
		writer.Write((float)matrix.GetE());
		writer.Write((float)matrix.GetF());
	}
}
internal sealed class Rgb24ToArgbConverter : RasterBitWriter
{
	private readonly int bytesPerPixel;

	public Rgb24ToArgbConverter(int bitsPerPixel, int width, int height, Rectangle area)
		: base(bitsPerPixel, width, height, area)
	{
		// Integer division gives 3 for 24 bits and 4 for 32 bits, and in the 32-bit case the
		// fourth byte is skipped by the stride.
		bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void WritePixels(object destination, ref int position, IList<byte> source, int offset, int line, int count)
	{
		int[] array = (int[])destination;
		for (int i = 0; i < count; i++)
		{
			// Bytes 0x12, 0x34 and 0x56 become 0xFF123456, with the first byte as red.
			int num = source[offset] << 16;
			int num2 = source[offset + 1] << 8;
			int num3 = source[offset + 2];
			// -16777216 is 0xFF000000, which sets alpha to fully opaque.
			int num4 = -16777216 | num | num2 | num3;
			array[position++] = num4;
			offset += bytesPerPixel;
		}
	}
}
internal struct ByteCharacter
{
	public readonly byte Value;

	public ByteCharacter(byte value)
	{
		Value = value;
	}

	/// <summary>
	/// The byte's value 0 to 255 becomes the char with the same code.
	/// </summary>
	public char ToChar()
	{
		return (char)Value;
	}

	public override string ToString()
	{
		// This returns the decimal number, so 65 gives "65", not "A".
		return Value.ToString();
	}
}
