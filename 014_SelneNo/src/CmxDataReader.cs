/*
 * Reads big-endian data and turns raw integers into angles, lengths, bounds, matrices and strings.
 * How it reads depends on settings the caller must store first. The unit kind picks between 16-bit
 * and 32-bit encodings, and a zero unit kind makes angle and coordinate reads throw.
 * NormalizeLength multiplies by the scale and converts meters when the measure unit asks for it,
 * so every length read goes through the current scale.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using System;
using System.IO;
using System.Text;

internal sealed class CmxDataReader : BigEndianReader5
{
    private ByteOrderKind unitKind;
    private float scale;
    private bool hasFloatBounds;
    private Units measureUnit;

    public ByteOrderKind GetUnitKind()
    {
        return unitKind;
    }

    public void SetUnitKind(ByteOrderKind value)
    {
        unitKind = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public bool GetHasFloatBounds()
    {
        return hasFloatBounds;
    }

    public void SetHasFloatBounds(bool value)
    {
        hasFloatBounds = value;
    }

    public Units GetMeasureUnit()
    {
        return measureUnit;
    }

    public void SetMeasureUnit(Units value)
    {
        measureUnit = value;
    }

    public float ReadAngle()
    {
        // A zero unit kind is treated as unset.
        if ((int)GetUnitKind() == 0)
        {
            throw new NotSupportedException("Unknown angle units");
        }

        if (GetUnitKind() == (ByteOrderKind)1)
        {
            // A 16-bit angle is taken in tenths of a degree: 900 gives pi * 900 / 1800 = pi / 2
            // radians.
            return 3.1415927f * ReadInt16() / 1800f;
        }

        // A 32-bit angle is taken in millionths of a degree: 90,000,000 gives pi / 2 radians.
        return 3.1415927f * ReadInt32() / 1.8E+08f;
    }

    public RectangleF ReadBounds()
    {
        RectangleF bounds = default(RectangleF);
        // In float-bounds mode four 32-bit values are read, and only their sizes are kept: left -5
        // and right 5 give a width of 10 after scaling, with the rectangle placed at the origin.
        if (GetHasFloatBounds())
        {
            float left = NormalizeLength(ReadInt32());
            float top = NormalizeLength(ReadInt32());
            float right = NormalizeLength(ReadInt32());
            float bottom = NormalizeLength(ReadInt32());
            float width = Math.Abs(left) + Math.Abs(right);
            float height = Math.Abs(top) + Math.Abs(bottom);
            return new RectangleF(0f, 0f, width, height);
        }

        // Otherwise the values are read in the order left, top, right, bottom, each as a
        // normalized coordinate.
        bounds.X = ReadCoordinate();
        bounds.Y = ReadCoordinate();
        bounds.Right = ReadCoordinate();
        bounds.Bottom = ReadCoordinate();
        return bounds;
    }

    public float ReadCoordinate()
    {
        if ((int)GetUnitKind() == 0)
        {
            throw new NotSupportedException("Unknown angle units");
        }

        if (GetUnitKind() == (ByteOrderKind)1)
        {
            return NormalizeLength(ReadInt16());
        }

        int value = ReadInt32();
        return NormalizeLength(value);
    }

    /// <summary>
    /// For unit kind 1 the value is only divided by 1000 and is not scaled; other nonzero kinds go
    /// through NormalizeLength.
    /// </summary>
    public float ConvertCoordinate(float value, ByteOrderKind kind)
    {
        if ((int)kind == 0)
        {
            throw new NotSupportedException("Unknown angle units");
        }

        if (kind == (ByteOrderKind)1)
        {
            return value / 1000f;
        }

        return NormalizeLength(value);
    }

    public SelneNo.Matrix ReadMatrix()
    {
        // A leading count above 1 means six doubles follow; otherwise nothing more is read and a
        // default matrix is returned.
        if (ReadUInt16() > 1)
        {
            float m11 = (float)ReadDouble();
            float m12 = (float)ReadDouble();
            float m21 = (float)ReadDouble();
            float m22 = (float)ReadDouble();
            float dx = (float)ReadDouble();
            float dy = (float)ReadDouble();
            ByteOrderKind kind = GetUnitKind();
            // Only the translation is converted into lengths; the four linear terms are kept as
            // read. With an unknown unit kind, all 48 bytes have already been consumed before the
            // default matrix is returned.
            if (kind == (ByteOrderKind)1)
            {
                dx /= 1000f;
                dy /= 1000f;
            }
            else if (kind == (ByteOrderKind)2)
            {
                dx = NormalizeLength(dx);
                dy = NormalizeLength(dy);
            }
            else
            {
                return new SelneNo.Matrix();
            }

            return new SelneNo.Matrix(m11, m12, m21, m22, dx, dy);
        }

        return new SelneNo.Matrix();
    }

    public string ReadString()
    {
        // A 16-bit length comes first; the bytes are decoded as ASCII, and NUL characters are
        // trimmed from both ends.
        ushort length = ReadUInt16();
        return ReadStringOfLength(length);
    }

    public string ReadStringOfLength(int length)
    {
        return Encoding.ASCII.GetString(ReadBytes(length)).Trim('\0');
    }

    /// <summary>
    /// A stream that is already a StreamSegment3 is returned unchanged; any other stream is wrapped
    /// in one.
    /// </summary>
    private static Stream WrapStream(Stream stream)
    {
        if (stream is StreamSegment3)
        {
            return stream;
        }

        return new StreamSegment3(stream, null);
    }

    internal float NormalizeLength(float value)
    {
        Units unit = GetMeasureUnit();
        // A zero unit applies only the scale. Meters are scaled and then divided by 0.0254, which
        // turns meters into inches. Any other unit throws.
        if (unit != 0)
        {
            if (unit == Units.Meters)
            {
                return value * GetScale() / 0.0254f;
            }

            throw new NotSupportedException(string.Format("Unable to convert fractional units {0} to a real value.", GetMeasureUnit()));
        }

        return value * GetScale();
    }

    internal double ReadFixedPoint()
    {
        int value = ReadInt32();
        // The high 16 bits are the signed whole part, and the low 16 bits are divided by 65535:
        // 0x00018000 gives 1 + 32768 / 65535, about 1.50001, and 0xFFFF0000 gives -1.
        short integral = (short)((value & 4294901760L) >> 16);
        double fraction = (value & 65535) / 65535d;
        return integral + fraction;
    }
}
