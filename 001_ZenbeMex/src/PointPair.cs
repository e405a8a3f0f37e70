/*
 * Holds a pair of Coordinate values, X and Y, and converts the pair to and from several forms:
 * Vector2, DoublePoint, .NET serialization, a BinaryReader/BinaryWriter stream and a packed
 * four-byte array. Each conversion handles X before Y. Every reader must consume data in the same
 * order as its matching writer, and must use the same keys or byte offsets.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal struct PointPair : ISerializable, IEquatable<PointPair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Coordinate X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Coordinate Y;

    public PointPair(Coordinate value)
    {
        X = value;
        Y = value;
    }

    public PointPair(float value)
    {
        X = new Coordinate(value);
        Y = new Coordinate(value);
    }

    public PointPair(Coordinate x, Coordinate y)
    {
        X = x;
        Y = y;
    }

    public PointPair(float x, float y)
    {
        X = new Coordinate(x);
        Y = new Coordinate(y);
    }

    /// <summary>
    /// The flag goes unchanged to both Coordinate constructors, so X and Y are always built the
    /// same way.
    /// </summary>
    public PointPair(float x, float y, bool flag)
    {
        X = new Coordinate(x, flag);
        Y = new Coordinate(y, flag);
    }

    [CLSCompliant(false)]
    public PointPair(Vector2 point)
    {
        X = new Coordinate(point.X);
        Y = new Coordinate(point.Y);
    }

    [CLSCompliant(false)]
    public PointPair(Vector2 point, bool flag)
    {
        X = new Coordinate(point.X, flag);
        Y = new Coordinate(point.Y, flag);
    }

    /// <summary>
    /// Takes the vector by ref but only reads it, so the result is the same as from the by-value
    /// overload.
    /// </summary>
    public PointPair(ref Vector2 point)
    {
        X = new Coordinate(point.X);
        Y = new Coordinate(point.Y);
    }

    public PointPair(ref Vector2 point, bool flag)
    {
        X = new Coordinate(point.X, flag);
        Y = new Coordinate(point.Y, flag);
    }

    [CLSCompliant(false)]
    public PointPair(DoublePoint point)
    {
        X = new Coordinate(point.X);
        Y = new Coordinate(point.Y);
    }

    [CLSCompliant(false)]
    public PointPair(DoublePoint point, bool flag)
    {
        X = new Coordinate(point.X, flag);
        Y = new Coordinate(point.Y, flag);
    }

    [CLSCompliant(false)]
    public PointPair(ref DoublePoint point)
    {
        X = new Coordinate(point.X);
        Y = new Coordinate(point.Y);
    }

    [CLSCompliant(false)]
    public PointPair(ref DoublePoint point, bool flag)
    {
        X = new Coordinate(point.X, flag);
        Y = new Coordinate(point.Y, flag);
    }

    /// <summary>
    /// ISerializable calls this constructor to deserialize. It reads two single-precision values
    /// under the same two keys that GetObjectData writes, so the keys in both places must stay
    /// identical.
    /// </summary>
    public PointPair(SerializationInfo info, StreamingContext context)
    {
        X = new Coordinate(info.GetSingle(StringTable.GetString(1247031785)));
        Y = new Coordinate(info.GetSingle(StringTable.GetString(1247024385)));
    }

    /// <summary>
    /// Size of the packed form that ToBytes builds and FromBytes reads: two bytes for X, then two
    /// for Y.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int ByteCount = 4;

    /// <summary>
    /// Read once when the type is initialized, so a later change of CurrentCulture does not affect
    /// ToString.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

    /// <summary>
    /// The getter returns a copy with X and Y swapped. The setter stores the given pair swapped, so
    /// setting Reversed to (1, 2) leaves X = 2 and Y = 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [PropertyTag]
    public PointPair Reversed
    {
        get
        {
            return new PointPair(Y, X);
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

    public DoublePoint ToDoublePoint()
    {
        return new DoublePoint((double)X, (double)Y);
    }

    public static explicit operator PointPair(Vector2 point)
    {
        return new PointPair(point);
    }

    public static explicit operator PointPair(DoublePoint point)
    {
        return new PointPair(point);
    }

    public static explicit operator Vector2(PointPair pair)
    {
        return new Vector2((float)pair.X, (float)pair.Y);
    }

    public static explicit operator DoublePoint(PointPair pair)
    {
        return new DoublePoint((double)pair.X, (double)pair.Y);
    }

    /// <summary>
    /// Each coordinate is stored as a float, so a serialization round trip passes it through a
    /// float conversion both ways.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(StringTable.GetString(1247031785), (float)X);
        info.AddValue(StringTable.GetString(1247024385), (float)Y);
    }

    /// <summary>
    /// Reads X and then Y, mirroring WriteTo; changing the order in one method requires the same
    /// change in the other.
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
    /// Both components must match, each compared by Coordinate.Equals.
    /// </summary>
    public bool Equals(PointPair other)
    {
        return X.Equals(other.X) && Y.Equals(other.Y);
    }

    public override string ToString()
    {
        return string.Format(StringTable.GetString(1246008628), X, Y, ListSeparator);
    }

    /// <summary>
    /// Keeps only the first two bytes of each coordinate's encoding: X goes to indexes 0 and 1, Y
    /// to 2 and 3. This is the layout FromBytes expects.
    /// </summary>
    public static byte[] ToBytes(PointPair pair)
    {
        byte[] result = new byte[ByteCount];
        byte[] bytes = Coordinate.ToBytes(pair.X);
        result[0] = bytes[0];
        result[1] = bytes[1];
        bytes = Coordinate.ToBytes(pair.Y);
        result[2] = bytes[0];
        result[3] = bytes[1];
        return result;
    }

    /// <summary>
    /// Reads X at offset and Y at offset + 2. For example, offset 6 takes X from index 6 and Y from
    /// index 8.
    /// </summary>
    public static PointPair FromBytes(byte[] data, int offset)
    {
        return new PointPair { X = Coordinate.FromBytes(data, offset), Y = Coordinate.FromBytes(data, offset + 2) };
    }
}
