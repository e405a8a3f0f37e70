/*
 * Reads CMX drawing values from a stream that is always wrapped in a RangeStream, turning raw
 * integers into angles, coordinates, rectangles, matrices, fixed-point numbers and ASCII strings.
 * The caller sets the data type, units and unit scale before reading: angle and coordinate reads
 * throw while the data type is Undefined, and ScaleToUnits throws unless the units are Inches or
 * Meters.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;

internal sealed class CmxBinaryReader : BigEndianReader
{
    private ColorModelType dataType;
    private float unitScale;
    private bool isRelative;
    private Units units;

    public CmxBinaryReader(Stream stream) : base(WrapStream(stream))
    {
    }

    public ColorModelType GetDataType()
    {
        return dataType;
    }

    public void SetDataType(ColorModelType value)
    {
        dataType = value;
    }

    public float GetUnitScale()
    {
        return unitScale;
    }

    public void SetUnitScale(float value)
    {
        unitScale = value;
    }

    public bool GetIsRelative()
    {
        return isRelative;
    }

    public void SetIsRelative(bool value)
    {
        isRelative = value;
    }

    public Units GetUnits()
    {
        return units;
    }

    public void SetUnits(Units value)
    {
        units = value;
    }

    /// <summary>
    /// Both branches give radians, reading 16-bit data as tenths of a degree and 32-bit data as
    /// millionths of a degree; 900 as Bits16 gives π·900/1800 = π/2, and 90000000 as Bits32 gives
    /// the same.
    /// </summary>
    public float ReadAngle()
    {
        if (GetDataType() == ColorModelType.Undefined)
        {
            throw new NotSupportedException(StringTable.GetString(1522912865));
        }

        if (GetDataType() == ColorModelType.Bits16)
        {
            return 3.1415927f * ReadInt16() / 1800f;
        }

        return 3.1415927f * ReadInt32() / 1.8e+08f;
    }

    public RectangleF ReadRectangle()
    {
        RectangleF rectangle = default(RectangleF);
        // In relative mode the four values are taken as distances from a centre, so the rectangle
        // is placed at the origin; left -2 and right 3 after scaling give width 5.
        if (GetIsRelative())
        {
            float left = ScaleToUnits(ReadInt32());
            float top = ScaleToUnits(ReadInt32());
            float right = ScaleToUnits(ReadInt32());
            float bottom = ScaleToUnits(ReadInt32());
            float width = Math.Abs(left) + Math.Abs(right);
            float height = Math.Abs(top) + Math.Abs(bottom);
            rectangle = new RectangleF(0f, 0f, width, height);
        }
        else
        {
            rectangle.X = ReadCoordinate();
            rectangle.Y = ReadCoordinate();
            rectangle.Right = ReadCoordinate();
            rectangle.Bottom = ReadCoordinate();
        }

        return rectangle;
    }

    public float ReadCoordinate()
    {
        if (GetDataType() == ColorModelType.Undefined)
        {
            throw new NotSupportedException(StringTable.GetString(1522912865));
        }

        if (GetDataType() == ColorModelType.Bits16)
        {
            return ScaleToUnits(ReadInt16());
        }

        int value = ReadInt32();
        return ScaleToUnits(value);
    }

    /// <summary>
    /// Unlike ReadCoordinate, a Bits16 value here is only divided by 1000 and does not go through
    /// ScaleToUnits, while 32-bit values are scaled.
    /// </summary>
    public float ConvertCoordinate(float value, ColorModelType type)
    {
        if (type == ColorModelType.Undefined)
        {
            throw new NotSupportedException(StringTable.GetString(1522912865));
        }

        if (type == ColorModelType.Bits16)
        {
            return value / 1000f;
        }

        return ScaleToUnits(value);
    }

    public Matrix ReadMatrix()
    {
        // The leading 16-bit value decides whether six doubles follow; at 1 or less nothing more
        // is read. Only the translation terms are converted, as in ConvertCoordinate, and an
        // Undefined data type returns a default Matrix after the doubles have been consumed.
        if (ReadUInt16() > 1)
        {
            float m11 = (float)ReadDouble();
            float m12 = (float)ReadDouble();
            float m21 = (float)ReadDouble();
            float m22 = (float)ReadDouble();
            float dx = (float)ReadDouble();
            float dy = (float)ReadDouble();
            ColorModelType type = GetDataType();
            if (type == ColorModelType.Bits16)
            {
                dx /= 1000f;
                dy /= 1000f;
            }
            else if (type == ColorModelType.Bits32)
            {
                dx = ScaleToUnits(dx);
                dy = ScaleToUnits(dy);
            }
            else
            {
                return new Matrix();
            }

            return new Matrix(m11, m12, m21, m22, dx, dy);
        }

        return new Matrix();
    }

    public string ReadPrefixedString()
    {
        ushort length = ReadUInt16();
        return ReadFixedString(length);
    }

    public string ReadFixedString(int length)
    {
        // Trim strips NUL padding from both ends, not only from the tail.
        return Encoding.ASCII.GetString(ReadBytes(length)).Trim('\0');
    }

    private static Stream WrapStream(Stream stream)
    {
        if (stream is RangeStream)
        {
            return stream;
        }

        return new RangeStream(stream, null);
    }

    internal float ScaleToUnits(float value)
    {
        switch (GetUnits())
        {
            case Units.Inches:
                return value * GetUnitScale();
            case Units.Meters:
                // Dividing by 0.0254 turns meters into inches; with a unit scale of 0.001, a raw
                // 254 gives 0.254 m, which is 10 inches.
                return value * GetUnitScale() / 0.0254f;
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522912833), GetUnits()));
        }
    }

    internal double ReadFixedPoint()
    {
        int value = ReadInt32();
        // The mask acts on the value widened to long and keeps bits 16–31, and the short cast
        // restores the sign; 0x00018000 gives 1 + 32768/65535 ≈ 1.50001, and 0xFFFF8000 gives -1 +
        // 0.50001.
        short integerPart = (short)((value & 0xFFFF0000L) >> 16);
        double fractionPart = (value & 0xFFFF) / 65535d;
        return integerPart + fractionPart;
    }
}
