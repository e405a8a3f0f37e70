/*
 * A three-component vector whose X, Y and Z are stored as HalfPrecision values. It converts to and
 * from the Vector33 and Vector32 types, and several constructors accept a flag that is passed to
 * each component. Swizzle properties read or write pairs and reorderings of the components. The
 * same six-byte layout of X, then Y, then Z is used by ToBytes and FromBytes and by the
 * BinaryReader and BinaryWriter pair. ISerializable stores each component as a float under a fixed
 * name, and the serialization constructor reads those names back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal struct MeasureVector3 : ISerializable, IEquatable<MeasureVector3>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public HalfPrecision X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public HalfPrecision Y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public HalfPrecision Z;

    public MeasureVector3(HalfPrecision value)
    {
        X = value;
        Y = value;
        Z = value;
    }

    /// <summary>
    /// Each float is narrowed to HalfPrecision separately, so all three components get the same
    /// rounding.
    /// </summary>
    public MeasureVector3(float value)
    {
        X = new HalfPrecision(value);
        Y = new HalfPrecision(value);
        Z = new HalfPrecision(value);
    }

    public MeasureVector3(HalfPrecision x, HalfPrecision y, HalfPrecision z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public MeasureVector3(float x, float y, float z)
    {
        X = new HalfPrecision(x);
        Y = new HalfPrecision(y);
        Z = new HalfPrecision(z);
    }

    /// <summary>
    /// The flag is passed unchanged to every HalfPrecision constructor; this type gives it no
    /// meaning of its own.
    /// </summary>
    public MeasureVector3(float x, float y, float z, bool flag)
    {
        X = new HalfPrecision(x, flag);
        Y = new HalfPrecision(y, flag);
        Z = new HalfPrecision(z, flag);
    }

    [CLSCompliant(false)]
    public MeasureVector3(Vector33 vector)
    {
        X = new HalfPrecision(vector.X);
        Y = new HalfPrecision(vector.Y);
        Z = new HalfPrecision(vector.Z);
    }

    [CLSCompliant(false)]
    public MeasureVector3(Vector33 vector, bool flag)
    {
        X = new HalfPrecision(vector.X, flag);
        Y = new HalfPrecision(vector.Y, flag);
        Z = new HalfPrecision(vector.Z, flag);
    }

    /// <summary>
    /// Takes the vector by reference, which avoids copying the argument struct; the result is the
    /// same as the by-value overload.
    /// </summary>
    public MeasureVector3(ref Vector33 vector)
    {
        X = new HalfPrecision(vector.X);
        Y = new HalfPrecision(vector.Y);
        Z = new HalfPrecision(vector.Z);
    }

    [CLSCompliant(false)]
    public MeasureVector3(ref Vector33 vector, bool flag)
    {
        X = new HalfPrecision(vector.X, flag);
        Y = new HalfPrecision(vector.Y, flag);
        Z = new HalfPrecision(vector.Z, flag);
    }

    [CLSCompliant(false)]
    public MeasureVector3(Vector32 vector)
    {
        X = new HalfPrecision(vector.X);
        Y = new HalfPrecision(vector.Y);
        Z = new HalfPrecision(vector.Z);
    }

    [CLSCompliant(false)]
    public MeasureVector3(Vector32 vector, bool flag)
    {
        X = new HalfPrecision(vector.X, flag);
        Y = new HalfPrecision(vector.Y, flag);
        Z = new HalfPrecision(vector.Z, flag);
    }

    [CLSCompliant(false)]
    public MeasureVector3(ref Vector32 vector)
    {
        X = new HalfPrecision(vector.X);
        Y = new HalfPrecision(vector.Y);
        Z = new HalfPrecision(vector.Z);
    }

    [CLSCompliant(false)]
    public MeasureVector3(ref Vector32 vector, bool flag)
    {
        X = new HalfPrecision(vector.X, flag);
        Y = new HalfPrecision(vector.Y, flag);
        Z = new HalfPrecision(vector.Z, flag);
    }

    public MeasureVector3(SerializationInfo info, StreamingContext context)
    {
        // Reads the values back as float, the type GetObjectData stores.
        X = new HalfPrecision(info.GetSingle(StringTable2.Lookup(-2076896503)));
        Y = new HalfPrecision(info.GetSingle(StringTable2.Lookup(-2076887218)));
        Z = new HalfPrecision(info.GetSingle(StringTable2.Lookup(-2076887226)));
    }

    /// <summary>
    /// Three components of two bytes each. ToBytes and FromBytes depend on this layout.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int ByteSize = 6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

    /// <summary>
    /// Each swizzle getter builds a new value from the named components in order. Each setter
    /// writes the value's components back in that order, so setting XY assigns value.X to X and
    /// value.Y to Y.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint XY
    {
        get
        {
            return new FixedPoint(X, Y);
        }

        set
        {
            X = value.X;
            Y = value.Y;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint XZ
    {
        get
        {
            return new FixedPoint(X, Z);
        }

        // Writes value.Y into Z. The FixedPoint's second slot always goes to the second letter of
        // the property name.
        set
        {
            X = value.X;
            Z = value.Y;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint YX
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

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint YZ
    {
        get
        {
            return new FixedPoint(Y, Z);
        }

        set
        {
            Y = value.X;
            Z = value.Y;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint ZX
    {
        get
        {
            return new FixedPoint(Z, X);
        }

        set
        {
            Z = value.X;
            X = value.Y;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public FixedPoint ZY
    {
        get
        {
            return new FixedPoint(Z, Y);
        }

        set
        {
            Z = value.X;
            Y = value.Y;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public MeasureVector3 XZY
    {
        get
        {
            return new MeasureVector3(X, Z, Y);
        }

        set
        {
            X = value.X;
            Z = value.Y;
            Y = value.Z;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public MeasureVector3 YXZ
    {
        get
        {
            return new MeasureVector3(Y, X, Z);
        }

        set
        {
            Y = value.X;
            X = value.Y;
            Z = value.Z;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public MeasureVector3 YZX
    {
        get
        {
            return new MeasureVector3(Y, Z, X);
        }

        // Example: setting YZX to (1, 2, 3) makes Y = 1, Z = 2 and X = 3, and reading YZX then
        // gives (1, 2, 3) again.
        set
        {
            Y = value.X;
            Z = value.Y;
            X = value.Z;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public MeasureVector3 ZXY
    {
        get
        {
            return new MeasureVector3(Z, X, Y);
        }

        set
        {
            Z = value.X;
            X = value.Y;
            Y = value.Z;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [MarkerAttribute5]
    public MeasureVector3 ZYX
    {
        get
        {
            return new MeasureVector3(Z, Y, X);
        }

        set
        {
            Z = value.X;
            Y = value.Y;
            X = value.Z;
        }
    }

    public Vector33 ToSingleVector3()
    {
        return new Vector33((float)X, (float)Y, (float)Z);
    }

    public Vector32 ToDoubleVector3()
    {
        // Casts each component to double directly, whereas the explicit Vector32 operator below
        // goes through ToSingle.
        return new Vector32((double)X, (double)Y, (double)Z);
    }

    public static explicit operator MeasureVector3(Vector33 vector)
    {
        return new MeasureVector3(vector);
    }

    public static explicit operator MeasureVector3(Vector32 vector)
    {
        return new MeasureVector3(vector);
    }

    /// <summary>
    /// Explicit because each component leaves HalfPrecision through ToSingle.
    /// </summary>
    public static explicit operator Vector33(MeasureVector3 vector)
    {
        return new Vector33
        {
            X = vector.X.ToSingle(),
            Y = vector.Y.ToSingle(),
            Z = vector.Z.ToSingle(),
        };
    }

    public static explicit operator Vector32(MeasureVector3 vector)
    {
        return new Vector32
        {
            X = vector.X.ToSingle(),
            Y = vector.Y.ToSingle(),
            Z = vector.Z.ToSingle(),
        };
    }

    /// <summary>
    /// Stores floats, not the half values, under the same names the serialization constructor
    /// reads.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(StringTable2.Lookup(-2076896503), (float)X);
        info.AddValue(StringTable2.Lookup(-2076887218), (float)Y);
        info.AddValue(StringTable2.Lookup(-2076887226), (float)Z);
    }

    /// <summary>
    /// The read order must match WriteTo. The fields are updated in place, so calling this on a
    /// copy of the struct leaves the original unchanged.
    /// </summary>
    public void ReadFrom(BinaryReader reader)
    {
        X.Read(reader);
        Y.Read(reader);
        Z.Read(reader);
    }

    public void WriteTo(BinaryWriter writer)
    {
        X.Write(writer);
        Y.Write(writer);
        Z.Write(writer);
    }

    public bool Equals(MeasureVector3 other)
    {
        return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
    }

    /// <summary>
    /// The culture list separator captured at type initialization is passed to the format as a
    /// fourth argument, after the three component strings.
    /// </summary>
    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077900948), X.ToString(), Y.ToString(), Z.ToString(), listSeparator);
    }

    public static byte[] ToBytes(MeasureVector3 vector)
    {
        // GetBytes must yield at least two bytes for each component. Only the first two are
        // copied, so X fills bytes 0 and 1, Y bytes 2 and 3, and Z bytes 4 and 5.
        byte[] result = new byte[ByteSize];
        byte[] part = HalfPrecision.GetBytes(vector.X);
        result[0] = part[0];
        result[1] = part[1];
        part = HalfPrecision.GetBytes(vector.Y);
        result[2] = part[0];
        result[3] = part[1];
        part = HalfPrecision.GetBytes(vector.Z);
        result[4] = part[0];
        result[5] = part[1];
        return result;
    }

    /// <summary>
    /// Reads three halves at offset, offset + 2 and offset + 4, so the buffer must hold at least
    /// offset + 6 bytes.
    /// </summary>
    public static MeasureVector3 FromBytes(byte[] buffer, int offset)
    {
        return new MeasureVector3
        {
            X = HalfPrecision.FromBytes(buffer, offset),
            Y = HalfPrecision.FromBytes(buffer, offset + 2),
            Z = HalfPrecision.FromBytes(buffer, offset + 4),
        };
    }
}
