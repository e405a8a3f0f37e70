/*
 * Converts between stored numeric values and their string forms, and wraps or unwraps a byte
 * payload behind a fixed header and a ten-byte prefix. Most formatters return a table string for
 * zero and pick a suffix by the value's form. They return null or empty for missing input.
 * BuildFileHeader feeds CompressWithGzipHeader, and StripFileHeader goes through Decompress, which
 * recognises that prefix by its first four bytes. A few helpers read shape data: names, connector
 * end points and type filtering.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class UnitFormatter
{
    private static readonly byte[] GzipHeader = new byte[]
    {
        31,
        139,
        8,
        0,
        0,
        0,
        0,
        0,
        2,
        11
    };

    /// <summary>
    /// Splits on commas and rounds each part. A count of zero or less means one slot per part,
    /// parts beyond count are ignored, and empty or missing parts get defaultValue. For example,
    /// "1,,3.6" with count 5 gives [1, d, 4, d, d], and null text with count 2 gives [d, d].
    /// </summary>
    internal static int[] ParseIntArray(string text, int defaultValue, int count)
    {
        string[] parts;
        int[] result;
        int i, j;
        // Only input with no text and no requested count returns null.
        if (string.IsNullOrEmpty(text) && count <= 0)
        {
            return null;
        }
        parts = (text ?? string.Empty).Split(new char[]
        {
            ','
        });
        if (count <= 0)
        {
            count = parts.Length;
        }
        result = new int[count];
        for (i = 0; i < parts.Length && i < count; i++)
        {
            string part = parts[i];
            if (part.Length <= 0)
            {
                result[i] = defaultValue;
            }
            else
            {
                result[i] = (int)Math.Round(NumberFormatter3.ParseDouble(part));
            }
        }
        for (j = parts.Length; j < count; j++)
        {
            result[j] = defaultValue;
        }
        return result;
    }

    internal static string FormatMeasure(int value)
    {
        return FormatPoints(UnitConverter.ToPoints(value));
    }

    internal static string FormatSignedMeasure(int value)
    {
        return FormatInches(UnitConverter.ToInches(value));
    }

    internal static string GetShapeName(ShapeBase shape)
    {
        if (!StringHelper.IsValid(shape.Name))
        {
            return ValueConverter8.DescribeShape(shape);
        }
        return shape.Name;
    }

    /// <summary>
    /// Reads keys 129 to 132 in order. A null value leaves its slot empty but keeps the comma, and
    /// trailing commas are trimmed. So values only at 129 and 131 give "a,,b", and all nulls give
    /// an empty string.
    /// </summary>
    internal static string FormatMarginList(IndexedList<object> values)
    {
        System.Text.StringBuilder builder;
        int key;
        builder = new System.Text.StringBuilder();
        key = 129;
        while (key <= 132)
        {
            object value = values[key];
            if (value != null)
            {
                builder.Append(FormatPoints(UnitConverter.ToPoints((int)value)));
            }
            builder.Append(',');
            key++;
        }
        return builder.ToString().TrimEnd(new char[]
        {
            ','
        });
    }

    internal static string FormatOptionalInt(object value)
    {
        if (value == null)
        {
            return null;
        }
        return FormatInt((int)value);
    }

    internal static string FormatInt(int value)
    {
        return FormatLength(value, true);
    }

    /// <summary>
    /// Zero gives a table string. Multiples of 16384 are written as value / 65536, so 32768 gives
    /// 0.5 and 131072 gives 2. Any other value is the plain integer, with a suffix when withSuffix
    /// is set.
    /// </summary>
    internal static string FormatLength(int value, bool withSuffix)
    {
        if (value == 0)
        {
            return StringTable2.Lookup(-2076847721);
        }
        if (value % 16384 == 0)
        {
            return NumberFormatter3.FormatDouble(value / 65536.0);
        }
        if (withSuffix)
        {
            return value + StringTable2.Lookup(-2076887042);
        }
        return value.ToString();
    }

    /// <summary>
    /// The value must be a boxed bool; null is returned when it equals the default.
    /// </summary>
    internal static string FormatBoolIfDiffers(object value, bool defaultValue)
    {
        bool flag = (bool)value;
        if (flag != defaultValue)
        {
            return FormatBool(flag);
        }
        return null;
    }

    internal static string FormatNullableBool(object value)
    {
        if (value == null)
        {
            return null;
        }
        return FormatBool((bool)value);
    }

    internal static string FormatBool(bool value)
    {
        if (!value)
        {
            return StringTable2.Lookup(-2076887042);
        }
        return StringTable2.Lookup(-2076887458);
    }

    /// <summary>
    /// A whole result from ToFraction is written as an integer; otherwise the raw value, not the
    /// converted one, is written with a suffix.
    /// </summary>
    internal static string FormatDecimal(int value)
    {
        double converted = UnitConverter.ToFraction(value);
        if (converted == Math.Round(converted))
        {
            return NumberFormatter3.FormatInt((int)converted);
        }
        return NumberFormatter3.FormatInt(value) + StringTable2.Lookup(-2076670295);
    }

    /// <summary>
    /// Each stop is formatted with its encoded colour. Position 0 is written as 0, a position equal
    /// to stops.Length - 1 as 1, and others through FormatInt. The last character of the built text
    /// is dropped.
    /// </summary>
    internal static string FormatTabStops(GradientStopInfo[] stops, ITextSource encoder)
    {
        System.Text.StringBuilder builder;
        int i;
        builder = new System.Text.StringBuilder();
        i = 0;
        while (i < stops.Length)
        {
            int position = stops[i].Position;
            ColorValue2 color = stops[i].Color;
            if (position == 0)
            {
                builder.Append(string.Format(StringTable2.Lookup(-2076659049), 0, encoder.EncodeColor(color)));
            }
            else if (position == stops.Length - 1)
            {
                builder.Append(string.Format(StringTable2.Lookup(-2076659049), 1, encoder.EncodeColor(color)));
            }
            else
            {
                builder.Append(string.Format(StringTable2.Lookup(-2076659049), FormatInt(position), encoder.EncodeColor(color)));
            }
            i++;
        }
        if (builder.Length > 0)
        {
            return builder.ToString(0, builder.Length - 1);
        }
        return string.Empty;
    }

    internal static string FormatPoint(Point point)
    {
        return string.Format(StringTable2.Lookup(-2076712218), NumberFormatter3.FormatInt(point.X), NumberFormatter3.FormatInt(point.Y));
    }

    internal static string FormatPair(double first, double second, bool asPoints)
    {
        return string.Format(StringTable2.Lookup(-2076712218), FormatDouble(first, asPoints), FormatDouble(second, asPoints));
    }

    internal static string FormatNullableDouble(object value, bool asPoints)
    {
        if (value == null)
        {
            return null;
        }
        return FormatDouble((double)value, asPoints);
    }

    internal static string FormatDouble(double value, bool asPoints)
    {
        if (asPoints)
        {
            return FormatPoints(value);
        }
        return NumberFormatter3.FormatInt(MathUtil.RoundToInt(value));
    }

    /// <summary>
    /// The zero test uses the value rounded to two decimals, so 0.004 gives the zero string. The
    /// modulo test uses the unrounded value: 144 gives 2 with one suffix, and 100 gives 100 with
    /// the other.
    /// </summary>
    internal static string FormatPoints(double value)
    {
        if (Math.Round(value, 2) == 0.0)
        {
            return StringTable2.Lookup(-2076847721);
        }
        if (value % 72.0 == 0.0)
        {
            return NumberFormatter3.FormatDouble(value / 72.0) + StringTable2.Lookup(-2076903662);
        }
        return NumberFormatter3.FormatDouble(value) + StringTable2.Lookup(-2076874063);
    }

    internal static string FormatInches(double value)
    {
        if (value == 0.0)
        {
            return StringTable2.Lookup(-2076847721);
        }
        return NumberFormatter3.FormatRounded(value) + StringTable2.Lookup(-2076956484);
    }

    internal static string FormatUnits(int value)
    {
        if (value == 0)
        {
            return StringTable2.Lookup(-2076847721);
        }
        return NumberFormatter3.FormatInt(value) + StringTable2.Lookup(-2076896335);
    }

    internal static string FormatBorder(Border border, ITextSource encoder)
    {
        ColorValue2 color;
        if (border != null && border.IsVisible)
        {
            color = border.GetColorValue();
            return encoder.EncodeColor(color);
        }
        return string.Empty;
    }

    /// <summary>
    /// FormatPercentage and ParseFixedPoint scale by the same 16777216 factor in opposite
    /// directions, so "0.5" parses to 8388608, which formats back as 0.5.
    /// </summary>
    internal static string FormatPercentage(int value)
    {
        return NumberFormatter3.FormatFixed(value / 16777216.0);
    }

    internal static int ParseFixedPoint(string text)
    {
        return MathUtil.RoundToInt(NumberFormatter3.ParseDouble(text) * 16777216.0);
    }

    /// <summary>
    /// Leading and trailing '#' characters are trimmed before the name is encoded as UTF-16
    /// little-endian and hashed; a null name throws from Trim.
    /// </summary>
    internal static int ComputeNameHash(string name)
    {
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(name.Trim(new char[]
        {
            '#'
        }));
        NameHasher hasher = new NameHasher();
        return hasher.ComputeHash(bytes);
    }

    /// <summary>
    /// Writes each signature char as its low eight bits, then the payload length, six values from
    /// LoadTiffInfo, a zero, a fixed ushort and 467 zero bytes. The payload follows, and the whole
    /// buffer is passed to CompressWithGzipHeader.
    /// </summary>
    internal static byte[] BuildFileHeader(byte[] data)
    {
        System.IO.MemoryStream stream;
        System.IO.BinaryWriter writer;
        string signature;
        int i;
        ImageInfo2 info;
        int j;
        stream = new System.IO.MemoryStream();
        writer = new System.IO.BinaryWriter(stream);
        signature = StringTable2.Lookup(-2076659072);
        for (i = 0; i < signature.Length; i++)
        {
            writer.Write((byte)signature[i]);
        }
        writer.Write((uint)data.Length);
        info = ImageCodecHelper.LoadTiffInfo(data);
        writer.Write(info.GetLeft());
        writer.Write(info.GetTop());
        writer.Write(info.GetRight());
        writer.Write(info.GetBottom());
        writer.Write(info.GetWidth());
        writer.Write(info.GetHeight());
        writer.Write(0u);
        writer.Write((ushort)65024);
        for (j = 0; j < 467; j++)
        {
            writer.Write((byte)0);
        }
        writer.Write(data);
        return CompressWithGzipHeader(stream.ToArray());
    }

    /// <summary>
    /// Drops the first 512 bytes of the decompressed data; a shorter result makes the array size
    /// negative and throws OverflowException.
    /// </summary>
    internal static byte[] StripFileHeader(byte[] data)
    {
        byte[] decompressed = Decompress(data);
        byte[] result = new byte[decompressed.Length - 512];
        Array.Copy(decompressed, 512, result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// The output is the ten GzipHeader bytes followed by the bytes returned from
    /// CompressionHelper.
    /// </summary>
    internal static byte[] CompressWithGzipHeader(byte[] data)
    {
        byte[] result;
        int i;
        data = CompressionHelper.DecompressBytes(data, BufferMode.Default);
        result = new byte[data.Length + GzipHeader.Length];
        data.CopyTo(result, GzipHeader.Length);
        for (i = 0; i < GzipHeader.Length; i++)
        {
            result[i] = GzipHeader[i];
        }
        return result;
    }

    /// <summary>
    /// Compares only four bytes but skips all ten prefix bytes before decompressing. Null data,
    /// data shorter than four bytes and data without the prefix are returned as is.
    /// </summary>
    internal static byte[] Decompress(byte[] data)
    {
        if (HasGzipHeader(data))
        {
            return CompressionHelper.DecompressStreamSized(new System.IO.MemoryStream(data, 10, data.Length - 10), 0, BufferMode.Default);
        }
        return data;
    }

    /// <summary>
    /// Writes X, separator, Y and terminator for each pair, then removes the last terminator; pairs
    /// (1,2) and (3,4) with ',' and ';' give "1,2;3,4".
    /// </summary>
    internal static string FormatPairs(CoordinatePair[] pairs, char separator, char terminator)
    {
        System.Text.StringBuilder builder;
        int i;
        builder = new System.Text.StringBuilder();
        i = 0;
        while (i < pairs.Length)
        {
            CoordinatePair pair = pairs[i];
            builder.Append(FormatLengthWithSign(pair.GetX()));
            builder.Append(separator);
            builder.Append(FormatLengthWithSign(pair.GetY()));
            builder.Append(terminator);
            i++;
        }
        if (builder.Length > 0)
        {
            builder.Remove(builder.Length - 1, 1);
        }
        return builder.ToString();
    }

    internal static string FormatLengthWithSign(BorderLine2 line)
    {
        if (line.IsReference())
        {
            return StringTable2.Lookup(-2076961153) + NumberFormatter3.FormatInt(line.GetValue());
        }
        return NumberFormatter3.FormatInt(line.GetValue());
    }

    /// <summary>
    /// Returns an empty array when there are fewer than two points. Each positive coordinate
    /// selects the far edge: with left 10 and width 100, an X of 5 gives 110, while an X of 0 or
    /// below gives 10. The result order is x1, y1, x2, y2.
    /// </summary>
    internal static double[] GetConnectorPoints(ShapeBase shape, double top, double left, double width, double height)
    {
        CoordinatePair[] points = (CoordinatePair[])shape.GetShapeProperty(325);
        if (points == null || points.Length < 2)
        {
            return new double[0];
        }
        return new double[]
        {
            points[0].GetX().GetValue() > 0 ? (left + width) : left,
            points[0].GetY().GetValue() > 0 ? (top + height) : top,
            points[1].GetX().GetValue() > 0 ? (left + width) : left,
            points[1].GetY().GetValue() > 0 ? (top + height) : top
        };
    }

    /// <summary>
    /// NonPrimitive and the ranges 24-31 and 136-175 return include; every other type returns false
    /// whatever include is.
    /// </summary>
    internal static bool ShouldIncludeShapeType(ShapeType shapeType, bool include)
    {
        int typeValue = (int)shapeType;
        if (shapeType == ShapeType.NonPrimitive || (typeValue >= 24 && typeValue <= 31) || (typeValue >= 136 && typeValue <= 175))
        {
            return include;
        }
        return false;
    }

    /// <summary>
    /// Zero gives an empty string. Negative and positive values use different formats, both filled
    /// with the absolute value, so -5 fills the first format with 5.
    /// </summary>
    internal static string FormatSignedInt(object value)
    {
        int number = (int)value;
        if (number == 0)
        {
            return string.Empty;
        }
        return string.Format((number <= 0) ? StringTable2.Lookup(-2076659018) : StringTable2.Lookup(-2076659036), Math.Abs(number));
    }

    internal static string FormatRgbColor(object value)
    {
        ColorValue2 color = (ColorValue2)value;
        if (!color.IsEmpty())
        {
            return string.Format(StringTable2.Lookup(-2076658999), color.GetRed(), color.GetGreen(), color.GetBlue());
        }
        return string.Empty;
    }

    /// <summary>
    /// Maps a 1-based index onto keys starting at 327: index 1 gives 327, and index 3 gives 329.
    /// </summary>
    internal static int GetOffsetIndex(int index)
    {
        return 327 + index - 1;
    }

    private static bool HasGzipHeader(byte[] data)
    {
        int i;
        if (data == null || data.Length < 4)
        {
            return false;
        }
        i = 0;
        while (i < 4)
        {
            if (data[i] != GzipHeader[i])
            {
                return false;
            }
            i++;
        }
        return true;
    }
}
