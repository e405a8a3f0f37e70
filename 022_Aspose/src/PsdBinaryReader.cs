using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Binary reader.
/// </summary>
internal sealed class PsdBinaryReader : BinaryReader
{
	internal PsdBinaryReader(Stream input) : base(input)
	{
	}

	/// <summary>
	/// Reads a length-prefixed int32 array.
	/// </summary>
	/// <returns>Int32 array.</returns>
	internal int[] ReadInt32Array()
	{
		var length = this.ReadInt32();
		return this.ReadInt32Array(length);
	}

	/// <summary>
	/// Reads a specified number of int32.
	/// </summary>
	/// <param name="length">The length.</param>
	/// <returns>Int32 array.</returns>
	internal int[] ReadInt32Array(int length)
	{
		this.EnsureAvailable(length, 4);
		var result = new int[length];

		for (int i = 0; i < length; i++)
		{
			result[i] = this.ReadInt32();
		}

		return result;
	}

	/// <summary>
	/// Reads a specified number of int16.
	/// </summary>
	/// <param name="length">The length.</param>
	/// <returns>Int32 array.</returns>
	internal int[] ReadInt16Array(int length)
	{
		this.EnsureAvailable(length, 2);
		var result = new int[length];

		for (int i = 0; i < length; i++)
		{
			result[i] = this.ReadInt16();
		}

		return result;
	}

	/// <summary>
	/// Reads a length-prefixed float array.
	/// </summary>
	/// <returns>Float array.</returns>
	internal float[] ReadSingleArray()
	{
		var length = this.ReadInt32();
		return this.ReadSingleArray(length);
	}

	/// <summary>
	/// Reads a specified number of floats.
	/// </summary>
	/// <param name="length">The length.</param>
	/// <returns>Float array.</returns>
	internal float[] ReadSingleArray(int length)
	{
		this.EnsureAvailable(length, 4);
		var result = new float[length];

		for (int i = 0; i < length; i++)
		{
			result[i] = this.ReadSingle();
		}

		return result;
	}

	/// <summary>
	/// Reads an unicode string.
	/// </summary>
	/// <param name="length">The length.</param>
	/// <returns>String with unicode characters.</returns>
	internal string ReadUnicodeString(int length)
	{
		var doubleLength = length * 2;
		var stream = this.BaseStream;
		if (stream.CanSeek && doubleLength > 0)
		{
			doubleLength = (int)Math.Min(doubleLength, Math.Max(0L, stream.Length - stream.Position));
		}

		var bytes = this.ReadBytes(doubleLength);
		int end;

		for (end = 0; end + 1 < bytes.Length; end += 2)
		{
			if (bytes[end] == 0 && bytes[end + 1] == 0)
			{
				break;
			}
		}

		return Encoding.Unicode.GetString(bytes, 0, end);
	}

	/// <summary>
	/// Reads a point (int32).
	/// </summary>
	/// <returns>Point with floating point coordinates.</returns>
	internal PointF ReadPointF()
	{
		var x = this.ReadInt32();
		var y = this.ReadInt32();

		return new PointF(x, y);
	}

	/// <summary>
	/// Reads a size (int32).
	/// </summary>
	/// <returns>Size with floating point dimensions.</returns>
	internal SizeF ReadSizeF()
	{
		var x = this.ReadInt32();
		var y = this.ReadInt32();

		return new SizeF(x, y);
	}

	/// <summary>
	/// Reads a rectangle (int32).
	/// </summary>
	/// <returns>Rectangle with floating point coordinates.</returns>
	internal RectangleF ReadRectangleF()
	{
		return RectangleF.FromLTRB(this.ReadInt32(), this.ReadInt32(), this.ReadInt32(), this.ReadInt32());
	}

	/// <summary>
	/// Reads a color.
	/// </summary>
	/// <returns>Color.</returns>
	internal RgbColor ReadRgb()
	{
		int r = this.ReadByte();
		int g = this.ReadByte();
		int b = this.ReadByte();

		// Skip one byte.
		this.ReadByte();

		return new RgbColor(r, g, b);
	}

	/// <summary>
	/// Reads an int32 array of points.
	/// </summary>
	/// <returns>Point array with floating point coordinates.</returns>
	internal PointF[] ReadPointFArray()
	{
		var length = this.ReadInt32();
		return this.ReadPointFArray(length);
	}

	/// <summary>
	/// Reads a array of points.
	/// </summary>
	/// <param name="length">Array length.</param>
	/// <returns>Point array with floating point coordinates.</returns>
	internal PointF[] ReadPointFArray(int length)
	{
		this.EnsureAvailable(length, 8);
		var result = new PointF[length];

		for (int i = 0; i < length; i++)
		{
			int x = this.ReadInt32();
			int y = this.ReadInt32();
			result[i] = new PointF(x, y);
		}

		return result;
	}

	/// <summary>
	/// Reads a int16 array of points.
	/// </summary>
	/// <returns>Point array with floating point coordinates.</returns>
	internal PointF[] ReadPoint16Array()
	{
		var length = this.ReadInt32();
		return this.ReadPoint16Array(length);
	}

	/// <summary>
	/// Reads a array of points.
	/// </summary>
	/// <param name="length">Array length.</param>
	/// <returns>Point array with floating point coordinates.</returns>
	internal PointF[] ReadPoint16Array(int length)
	{
		this.EnsureAvailable(length, 4);
		var result = new PointF[length];

		for (int i = 0; i < length; i++)
		{
			int x = this.ReadInt16();
			int y = this.ReadInt16();
			result[i] = new PointF(x, y);
		}

		return result;
	}

	/// <summary>
	/// Reads a multiple arrays of points.
	/// </summary>
	/// <returns>An array of point arrays with floating point coordinates.</returns>
	internal PointF[][] ReadPointFJaggedArray()
	{
		int height = this.ReadInt32();
		this.ReadInt32();
		this.EnsureAvailable(height, 4);
		var result = new PointF[height][];
		var lengths = this.ReadInt32Array(height);
		for (int i = 0; i < height; i++)
		{
			result[i] = this.ReadPointFArray(lengths[i]);
		}

		return result;
	}

	/// <summary>
	/// Reads a multiple arrays of points.
	/// </summary>
	/// <returns>An array of point arrays with floating point coordinates.</returns>
	internal PointF[][] ReadPoint16JaggedArray()
	{
		int height = this.ReadInt32();
		this.ReadInt32();
		this.EnsureAvailable(height, 4);
		var result = new PointF[height][];
		var lengths = this.ReadInt32Array(height);
		for (int i = 0; i < height; i++)
		{
			result[i] = this.ReadPoint16Array(lengths[i]);
		}

		return result;
	}

	/// <summary>
	/// Reads a matrix.
	/// </summary>
	/// <returns>The matrix.</returns>
	internal AffineMatrix2 ReadAffineMatrix()
	{
		float m11 = this.ReadSingle();
		float m12 = this.ReadSingle();
		float m21 = this.ReadSingle();
		float m22 = this.ReadSingle();
		float dx = this.ReadSingle();
		float dy = this.ReadSingle();

		return new AffineMatrix2(m11, m12, m21, m22, dx, dy);
	}

	/// <summary>
	/// Reads an array of value kinds.
	/// </summary>
	/// <param name="length">Array length.</param>
	/// <returns>Value kind array.</returns>
	internal ValueKind[] ReadValueKindArray(int length)
	{
		this.EnsureAvailable(length, 1);
		var result = new ValueKind[length];

		for (int i = 0; i < length; i++)
		{
			result[i] = (ValueKind)this.ReadByte();
		}

		return result;
	}

	/// <summary>
	/// Ensures that the stream holds enough bytes for the specified number of elements.
	/// </summary>
	/// <param name="count">Element count.</param>
	/// <param name="elementSize">Size of one element in bytes.</param>
	private void EnsureAvailable(int count, int elementSize)
	{
		if (count < 0)
		{
			throw new InvalidDataException();
		}

		Stream stream = this.BaseStream;
		if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
	}
}
