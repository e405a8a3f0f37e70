/*
 * A pair of HalfPrecision coordinates X and Y, with explicit conversions to and from Vector2 and
 * Point2D. It supports .NET serialization, BinaryReader/BinaryWriter I/O and a packed byte form.
 * The packed form is 4 bytes: two for X followed by two for Y, with FromBytes reading them back in
 * the same order. ISerializable stores each coordinate as a float under two keys, which the
 * serialization constructor reads back. ToString formats X, Y and the culture list separator
 * through a format string.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal struct FixedPoint : ISerializable, IEquatable<FixedPoint>
{
	/// <summary>
	/// Matches ToBytes, which copies two bytes from each coordinate.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly int ByteSize = 4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public HalfPrecision X;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public HalfPrecision Y;

	/// <summary>
	/// Read once from CurrentCulture in the static constructor, so a later culture change does not
	/// affect ToString.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static string listSeparator;

	public FixedPoint(HalfPrecision value)
	{
		X = value;
		Y = value;
	}

	public FixedPoint(float value)
	{
		X = new HalfPrecision(value);
		Y = new HalfPrecision(value);
	}

	public FixedPoint(HalfPrecision x, HalfPrecision y)
	{
		X = x;
		Y = y;
	}

	public FixedPoint(float x, float y)
	{
		X = new HalfPrecision(x);
		Y = new HalfPrecision(y);
	}

	/// <summary>
	/// The flag is passed unchanged to both HalfPrecision conversions.
	/// </summary>
	public FixedPoint(float x, float y, bool flag)
	{
		X = new HalfPrecision(x, flag);
		Y = new HalfPrecision(y, flag);
	}

	[CLSCompliant(false)]
	public FixedPoint(Vector2 vector)
	{
		X = new HalfPrecision(vector.X);
		Y = new HalfPrecision(vector.Y);
	}

	[CLSCompliant(false)]
	public FixedPoint(Vector2 vector, bool flag)
	{
		X = new HalfPrecision(vector.X, flag);
		Y = new HalfPrecision(vector.Y, flag);
	}

	public FixedPoint(ref Vector2 vector)
	{
		X = new HalfPrecision(vector.X);
		Y = new HalfPrecision(vector.Y);
	}

	public FixedPoint(ref Vector2 vector, bool flag)
	{
		X = new HalfPrecision(vector.X, flag);
		Y = new HalfPrecision(vector.Y, flag);
	}

	[CLSCompliant(false)]
	public FixedPoint(Point2D point)
	{
		X = new HalfPrecision(point.X);
		Y = new HalfPrecision(point.Y);
	}

	[CLSCompliant(false)]
	public FixedPoint(Point2D point, bool flag)
	{
		X = new HalfPrecision(point.X, flag);
		Y = new HalfPrecision(point.Y, flag);
	}

	[CLSCompliant(false)]
	public FixedPoint(ref Point2D point)
	{
		X = new HalfPrecision(point.X);
		Y = new HalfPrecision(point.Y);
	}

	[CLSCompliant(false)]
	public FixedPoint(ref Point2D point, bool flag)
	{
		X = new HalfPrecision(point.X, flag);
		Y = new HalfPrecision(point.Y, flag);
	}

	/// <summary>
	/// Reads the same two keys that GetObjectData writes, converting each float back to
	/// HalfPrecision.
	/// </summary>
	public FixedPoint(SerializationInfo info, StreamingContext context)
	{
		X = new HalfPrecision(info.GetSingle(StringTable2.Lookup(-2076896503)));
		Y = new HalfPrecision(info.GetSingle(StringTable2.Lookup(-2076887218)));
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[MarkerAttribute5]
	public FixedPoint Swapped
	{
		get
		{
			return new FixedPoint(Y, X);
		}
		set
		{
			Y = value.X;
			X = value.Y;
		}
	}

	public Vector2 ToFloatPoint()
	{
		return new Vector2((float)X, (float)Y);
	}

	public Point2D ToDoublePoint()
	{
		return new Point2D((double)X, (double)Y);
	}

	public static explicit operator FixedPoint(Vector2 vector)
	{
		return new FixedPoint(vector);
	}

	public static explicit operator FixedPoint(Point2D point)
	{
		return new FixedPoint(point);
	}

	public static explicit operator Vector2(FixedPoint point)
	{
		return new Vector2((float)point.X, (float)point.Y);
	}

	public static explicit operator Point2D(FixedPoint point)
	{
		return new Point2D((double)point.X, (double)point.Y);
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Values are saved as float and read back as float by the serialization
		// constructor, so both sides must agree on the stored type.
		info.AddValue(StringTable2.Lookup(-2076896503), (float)X);
		info.AddValue(StringTable2.Lookup(-2076887218), (float)Y);
	}

	/// <summary>
	/// Reads X and then Y, the same order WriteTo writes them, and overwrites this instance.
	/// </summary>
	public void ReadFrom(BinaryReader reader)
	{
		X.Read(reader);
		Y.Read(reader);
	}

	public void WriteTo(BinaryWriter writer)
	{
		X.Write(writer);
		Y.Write(writer);
	}

	/// <summary>
	/// Points are equal only when both X and Y compare equal through HalfPrecision.Equals.
	/// </summary>
	public bool Equals(FixedPoint other)
	{
		if (X.Equals(other.X))
		{
			return Y.Equals(other.Y);
		}
		return false;
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077900929), X, Y, listSeparator);
	}

	/// <summary>
	/// Layout: bytes 0 and 1 hold X, bytes 2 and 3 hold Y.
	/// </summary>
	public static byte[] ToBytes(FixedPoint point)
	{
		byte[] array = new byte[ByteSize];
		byte[] array2 = HalfPrecision.GetBytes(point.X);
		array[0] = array2[0];
		array[1] = array2[1];
		array2 = HalfPrecision.GetBytes(point.Y);
		array[2] = array2[0];
		array[3] = array2[1];
		return array;
	}

	/// <summary>
	/// The caller must supply at least 4 bytes starting at offset.
	/// </summary>
	public static FixedPoint FromBytes(byte[] bytes, int offset)
	{
		return new FixedPoint
		{
			X = HalfPrecision.FromBytes(bytes, offset),
			Y = HalfPrecision.FromBytes(bytes, offset + 2)
		};
	}

	static FixedPoint()
	{
		listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
	}
}
