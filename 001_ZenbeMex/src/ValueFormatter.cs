/*
 * Converts integers, doubles, bools, colours, points and shape data to strings and parses some
 * back. Several formatters return one shared zero string for zero and add a string-table suffix
 * otherwise, and the object overloads return null for null. It also wraps byte payloads:
 * BuildCompoundFile adds a header and gzip framing through CompressGzip, and UnwrapCompoundFile
 * reverses this through DecompressGzip and a fixed 512-byte cut.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Encodes parameters as strings.
/// </summary>
internal static class ValueFormatter
{
    private static readonly byte[] GzipHeader = new byte[] { 0x1F, 0x8B, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x02, 0x0B };

    /// <summary>
    /// Returns array of integer values, converted from the comma separated string.
    /// </summary>
    internal static int[] ParseIntList(string source, int defValue, int arraySize)
    {
        // A null or empty source with no positive arraySize gives null. With a positive arraySize
        // it gives an array of defValue, because the empty string splits into one empty item.
        if (string.IsNullOrEmpty(source) && arraySize <= 0)
        {
            return null;
        }

        string[] values = (source ?? string.Empty).Split(',');
        if (arraySize <= 0)
        {
            arraySize = values.Length;
        }

        int[] res = new int[arraySize];
        int i;

        // Each item is parsed and rounded with Math.Round (halves to even), and empty items take
        // defValue. Items beyond arraySize are ignored and missing ones are filled below; for
        // example, "4,,7" with defValue 9 and arraySize 4 gives [4, 9, 7, 9].
        for (i = 0; i < values.Length && i < arraySize; i++)
        {
            string value = values[i];
            res[i] = value.Length > 0 ? (int)Math.Round(FormatHelper.ParseDoubleOrZero(value)) : defValue;
        }

        for (int index = values.Length; index < arraySize; index++)
        {
            res[index] = defValue;
        }

        return res;
    }

    internal static string FormatEnumValue(int x)
    {
        return ValueFormatter.FormatPoints(UnitConverter4.dosx(x));
    }

    internal static string FormatAltValue(int x)
    {
        return ValueFormatter.FormatDoubleScaled(UnitConverter4.dota(x));
    }

    internal static string GetShapeName(ShapeBase shape)
    {
        return !StringHelper.dwlf(shape.Name)
               ? ContentFormatter.bphj(shape)
               : shape.Name;
    }

    internal static string FormatPanelMargins(NodeList2<object> attrs)
    {
        StringBuilder attributesBuilder = new StringBuilder();
        // Entries 129 to 132 are read in order, and each adds a comma even when null, so positions
        // survive. Values only at 129 and 131 give a,,c once TrimEnd removes every trailing comma,
        // and all null gives an empty string.
        for (int i = 129; i <= 132; i++)
        {
            object attrml = attrs[i];
            if (attrml != null)
            {
                attributesBuilder.Append(ValueFormatter.FormatPoints(UnitConverter4.dosx((int)attrml)));
            }

            attributesBuilder.Append(',');
        }

        return attributesBuilder.ToString().TrimEnd(',');
    }

    internal static string FormatNullableInt(object val)
    {
        return val == null ? null : FormatIntDefault((int)val);
    }

    internal static string FormatIntDefault(int x)
    {
        return FormatIntWithSuffix(x, true);
    }

    internal static string FormatIntWithSuffix(int x, bool addZero)
    {
        // Zero is tested first because it is also a multiple of 16384. Other multiples, negative
        // ones included, are divided by 65536 and printed with two places, so 32768 goes out as
        // 0.5. The rest print as integers, with a string-table suffix only when addZero is true.
        if (x == 0)
        {
            return StringTable.cgza(1247081335);
        }

        if (x % 16384 == 0)
        {
            return FormatHelper.FormatDoubleTwoPlaces(x / 65536.0);
        }

        if (addZero)
            return x + StringTable.cgza(1247024241);
        else
            return x.ToString();
    }

    internal static string FormatBoolIfChanged(object val, bool def)
    {
        // val must be a boxed bool, so null throws; a value equal to def gives null, and only a
        // differing one is formatted.
        bool v = (bool)val;
        return v != def ? ValueFormatter.FormatBool(v) : null;
    }

    internal static string FormatNullableBool(object val)
    {
        return val == null ? null : ValueFormatter.FormatBool((bool)val);
    }

    internal static string FormatBool(bool x)
    {
        return x ? StringTable.cgza(1247024145) : StringTable.cgza(1247024241);
    }

    internal static string FormatRoundedInt(int x)
    {
        // If UnitConverter4.dote(x) is whole, that converted value is printed; otherwise the raw x
        // is printed with a string-table suffix, so the output takes one of two forms.
        double value = UnitConverter4.dote(x);
        if (value == Math.Round(value))
        {
            return FormatHelper.FormatInt((int)value);
        }

        return FormatHelper.FormatInt(x) + StringTable.cgza(1247386919);
    }

    internal static string FormatIndexedItems(CellInfo[] color, IResourceResolver converter)
    {
        StringBuilder colors = new StringBuilder();
        for (int i = 0; i < color.Length; i++)
        {
            // cfee picks the first format argument: 0 stays 0, a value equal to the array's last
            // index becomes 1, and any other goes through FormatIntDefault. A one-item array with
            // cfee 0 gives 0 because that test comes first.
            int colorIdx = color[i].cfee;
            ColorValue htmlColor = color[i].cfed;
            if (colorIdx == 0)
                colors.Append(String.Format(StringTable.cgza(1247381837), 0, converter.cmqq(htmlColor)));
            else if (colorIdx == color.Length - 1)
                colors.Append(String.Format(StringTable.cgza(1247381837), 1, converter.cmqq(htmlColor)));
            else
                colors.Append(String.Format(StringTable.cgza(1247381837), FormatIntDefault(colorIdx), converter.cmqq(htmlColor)));
        }

        if (colors.Length > 0)
        {
            return colors.ToString(0, colors.Length - 1);
        }

        return string.Empty;
    }

    internal static string FormatPoint(Point point)
    {
        return String.Format(StringTable.cgza(1247200563), FormatHelper.FormatInt(point.X), FormatHelper.FormatInt(point.Y));
    }

    internal static string FormatPointPair(double x, double y, bool roundOff)
    {
        return String.Format(StringTable.cgza(1247200563), ValueFormatter.FormatDoubleMaybePoints(x, roundOff), ValueFormatter.FormatDoubleMaybePoints(y, roundOff));
    }

    internal static string FormatNullableDouble(object val, bool roundOff)
    {
        return val == null ? null : ValueFormatter.FormatDoubleMaybePoints((double)val, roundOff);
    }

    internal static string FormatDoubleMaybePoints(double x, bool roundOff)
    {
        return (roundOff) ? ValueFormatter.FormatPoints(x) : FormatHelper.FormatInt(MathUtil.adym(x));
    }

    internal static string FormatPoints(double x)
    {
        // Values that round to 0.00, such as 0.004, give the zero string. Exact multiples of 72
        // are divided by 72 and take one suffix, so 144 prints as 2 through FormatDoubleTwoPlaces;
        // any other value keeps its size and takes a second suffix.
        if (Math.Round(x, 2) == 0.0)
        {
            return StringTable.cgza(1247081335);
        }

        if (x % 72 == 0.0)
        {
            return FormatHelper.FormatDoubleTwoPlaces(x / 72) + StringTable.cgza(1247139157);
        }

        return FormatHelper.FormatDoubleTwoPlaces(x) + StringTable.cgza(1247037521);
    }

    internal static string FormatDoubleScaled(double x)
    {
        return x == 0 ? StringTable.cgza(1247081335) : FormatHelper.FormatDoubleNinePlaces(x) + StringTable.cgza(1247086736);
    }

    internal static string FormatIntWithUnit(int x)
    {
        return x == 0 ? StringTable.cgza(1247081335) : FormatHelper.FormatInt(x) + StringTable.cgza(1247031633);
    }

    internal static string FormatBorder(ZenbeMex.Border border, IResourceResolver converter)
    {
        if (border != null && border.IsVisible)
        {
            ColorValue color = border.fcqg();
            return converter.cmqq(color);
        }

        return string.Empty;
    }

    internal static string FormatFraction(int p)
    {
        // p is divided by 16777216 (2^24), so 8388608 gives 0.5; ParseFixedPoint scales by the
        // same factor the other way before MathUtil.adym.
        return FormatHelper.FormatDoubleGeneral(p / 16777216.0);
    }

    internal static int ParseFixedPoint(string p)
    {
        return MathUtil.adym(FormatHelper.ParseDoubleOrZero(p) * 16777216d);
    }

    internal static int HashName(string p)
    {
        // Leading and trailing '#' are trimmed, and the rest is encoded as UTF-16 little-endian
        // before fzf.bnes hashes it; a null p throws NullReferenceException.
        byte[] buff = Encoding.Unicode.GetBytes(p.Trim('#'));
        fzf crc = new fzf();
        return crc.bnes(buff);
    }

    /// <summary>
    /// Prepends a header to the data and compresses the result.
    /// </summary>
    internal static byte[] BuildCompoundFile(byte[] input)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);

        // Each signature char is written as one byte, so only its low 8 bits are kept.
        string fileSignature = StringTable.cgza(1247381822);
        for (int i = 0; i < fileSignature.Length; i++)
        {
            bw.Write((byte)fileSignature[i]);
        }

        bw.Write((uint)input.Length);

        ImageData3 header = ByteTransform.abpr(input);
        bw.Write(header.evva());
        bw.Write(header.evvb());
        bw.Write(header.evvc());
        bw.Write(header.evvd());
        bw.Write(header.evvl());
        bw.Write(header.evvm());
        bw.Write(0x00000000U);
        bw.Write((UInt16)0xFE00);
        // UnwrapCompoundFile cuts a fixed 512 bytes, so the signature, length, abpr fields, the
        // two constants and this 467-byte padding must total exactly 512 for the payload to come
        // back intact.
        for (int index = 0; index < 467; index++)
        {
            bw.Write((byte)0);
        }

        bw.Write(input);

        return ValueFormatter.CompressGzip(ms.ToArray());
    }

    /// <summary>
    /// Decompresses the data and strips the 512-byte header.
    /// </summary>
    internal static byte[] UnwrapCompoundFile(byte[] input)
    {
        byte[] encodedAttachment = DecompressGzip(input);
        // Fewer than 512 bytes after decompression makes the length negative, and array creation
        // throws OverflowException. Input without the gzip header is used as is and still loses
        // its first 512 bytes.
        byte[] temp = new byte[encodedAttachment.Length - 512];
        System.Array.Copy(encodedAttachment, 512, temp, 0, temp.Length);
        return temp;
    }

    /// <summary>
    /// Compresses the data and prepends the gzip header.
    /// </summary>
    internal static byte[] CompressGzip(byte[] imageData)
    {
        imageData = DeflateUtility.CompressBytes(imageData, CompressionMode2.Deflate);
        byte[] bytes = new byte[imageData.Length + GzipHeader.Length];
        imageData.CopyTo(bytes, GzipHeader.Length);
        for (int i = 0; i < GzipHeader.Length; i++)
        {
            bytes[i] = GzipHeader[i];
        }

        return bytes;
    }

    /// <summary>
    /// Decompresses the data when it starts with the gzip header; otherwise returns it unchanged.
    /// </summary>
    internal static byte[] DecompressGzip(byte[] bytes)
    {
        // Only the first four of the ten header bytes are compared, but all ten are skipped before
        // DeflateUtility.DecompressStream reads the rest.
        if (HasGzipHeader(bytes))
        {
            return DeflateUtility.DecompressStream(new MemoryStream(bytes, 10, bytes.Length - 10), 0, CompressionMode2.Deflate);
        }

        return bytes;
    }

    internal static string FormatPairs(PointPair[] buffer, char firstSeparator, char secondSeparator)
    {
        StringBuilder b = new StringBuilder();
        for (int i = 0; i < buffer.Length; i++)
        {
            PointPair t = buffer[i];
            b.Append(ValueFormatter.FormatSignedValue(t.Horizontal()));
            b.Append(firstSeparator);
            b.Append(ValueFormatter.FormatSignedValue(t.Vertical()));
            b.Append(secondSeparator);
        }

        // The final secondSeparator is removed. Pairs (1,2) and (3,4) with ',' and ' ' give "1,2
        // 3,4" when atwz() is false, and an empty buffer gives an empty string.
        if (b.Length > 0)
        {
            b.Remove(b.Length - 1, 1);
        }

        return b.ToString();
    }

    internal static string FormatSignedValue(FormulaValue length)
    {
        if (length.atwz())
        {
            return StringTable.cgza(1247095507) + FormatHelper.FormatInt(length.atxa());
        }

        return FormatHelper.FormatInt(length.atxa());
    }

    internal static double[] GetShapeCoordinates(ShapeBase shape, double verticalBase, double horizontalBase, double horizontalExtra, double verticalExtra)
    {
        PointPair[] cornerDists = (PointPair[])shape.ferj(325);
        if (cornerDists == null || cornerDists.Length < 2)
        {
            return new double[0];
        }

        double[] res = new double[4];
        // Each slot adds its extra only when that component's atxa() is positive. The order is
        // first pair horizontal, first pair vertical, second pair horizontal, second pair
        // vertical. For example, a first pair of (5, 0) with horizontalBase 10 and horizontalExtra
        // 2 gives res[0] = 12 and res[1] = verticalBase.
        res[0] = (cornerDists[0].Horizontal().atxa() > 0) ? horizontalBase + horizontalExtra : horizontalBase;
        res[1] = (cornerDists[0].Vertical().atxa() > 0) ? verticalBase + verticalExtra : verticalBase;
        res[2] = (cornerDists[1].Horizontal().atxa() > 0) ? horizontalBase + horizontalExtra : horizontalBase;
        res[3] = (cornerDists[1].Vertical().atxa() > 0) ? verticalBase + verticalExtra : verticalBase;

        return res;
    }

    internal static bool IsShapeTypeEnabled(ShapeType type, bool value)
    {
        // value passes through only for NonPrimitive and two inclusive ShapeType ranges, whose
        // members depend on the enum's declared order; any other type gives false.
        if (type == ShapeType.NonPrimitive || (type >= ShapeType.TextSimple && type <= ShapeType.TextOnRing) || (type >= ShapeType.TextPlainText && type <= ShapeType.TextCanDown))
        {
            return value;
        }

        return false;
    }

    internal static string FormatSignedDelta(object val)
    {
        // val must be a boxed int, and zero gives an empty string. Otherwise the sign picks one of
        // two formats, which receives the absolute value, so -3 uses the negative format with 3.
        // int.MinValue makes Math.Abs throw OverflowException.
        int x = (int)val;
        if (x != 0)
        {
            return String.Format(x > 0 ? StringTable.cgza(1247381778) : StringTable.cgza(1247381804), Math.Abs(x));
        }

        return string.Empty;
    }

    internal static string FormatColorTriple(object val)
    {
        ColorValue x = (ColorValue)val;
        if (!x.azhc())
        {
            return String.Format(StringTable.cgza(1247381767), x.azgz(), x.azha(), x.azhb());
        }

        return string.Empty;
    }

    internal static int ToShapeIndex(int lvlIndex)
    {
        // Level 1 maps to 327 and level 2 to 328; level 0 would give 326.
        return 327 + lvlIndex - 1;
    }

    private static bool HasGzipHeader(byte[] buffer)
    {
        // Null or fewer than four bytes counts as not compressed.
        if (buffer == null || buffer.Length < 4)
        {
            return false;
        }

        for (int i = 0; i < 4; i++)
        {
            if (buffer[i] != GzipHeader[i])
            {
                return false;
            }
        }

        return true;
    }
}
