/*
 * Gathers independent helpers for font and image handling: CffDictReader decodes CFF DICT data,
 * charsets and encodings from a FontDataReader; UnitConverter holds stateless conversions between
 * points, pixels, twips, EMU and other units; the remaining types are a Huffman sample decoder, a
 * bitmap info header reader and writer, resolution settings, a delta-coded ARGB pixel reader and a
 * sink whose members do nothing. Each public CffDictReader reading method seeks to its offset
 * first, so they can run in any order. DICT parsing takes two passes: operator to operands, then
 * operator list to names. PixelValueDecoder needs ReadLeadByte before samples are read, and
 * PixelDeltaFilter keeps channel totals between calls until ResetPredictors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using BitConverter = System.BitConverter;
using Math = System.Math;

/// <summary>
/// Keeps no state between calls; unknown formats, operand bytes and SIDs are reported by throwing
/// Exception with the offending value in the message.
/// </summary>
internal sealed class CffDictReader
{
    public CffDictReader()
    {

    }

    /// <summary>
    /// Parses the DICT at offset/length and names its entries with the primary operator list;
    /// operators absent from the data get their default in a one-element array, or null when there
    /// is none.
    /// </summary>
    public static Dictionary<string, object[]> ReadCharMapPrimary(FontDataReader reader, uint offset, uint length, object[] strings)
    {
        return CffDictReader.MapOperators(CffDictReader.ReadEntries(reader, offset, length), DictOperator.GetPrimaryOperators(), strings);
    }

    /// <summary>
    /// Same two-pass parse as ReadCharMapPrimary, but the result has one key for each operator in
    /// the secondary list.
    /// </summary>
    public static Dictionary<string, object[]> ReadCharMapSecondary(FontDataReader reader, uint offset, uint length, object[] strings)
    {
        return CffDictReader.MapOperators(CffDictReader.ReadEntries(reader, offset, length), DictOperator.GetSecondaryOperators(), strings);
    }

    /// <summary>
    /// Builds a charset's name list: count is the total glyph count, glyph 0 is not stored and is
    /// always ".notdef", so the result has count entries, or one entry when count is 0; the format
    /// byte is read in every case.
    /// </summary>
    public static string[] ReadRangeArray(FontDataReader reader, uint offset, uint count, object[] strings)
    {
        reader.Seek(offset);
        ushort sid;
        List<string> names = new List<string>();
        if (count > 0)
        {
            // Guarded so a count of 0 does not wrap the uint to its maximum and drive the loops
            // below.
            count--;
        }
        names.Add(".notdef");
        byte format = reader.ReadByte(null);
        if (format == 0)
        {
            // Format 0: one 16-bit SID per remaining glyph, in glyph order.
            for (int i = 0; i < count; i++)
            {
                sid = reader.ReadUInt16(null);
                names.Add(CffDictReader.GetString(strings, (int)sid));
            }
        }
        else
        {
            uint left;
            if (format == 1)
            {
                // Format 1 ranges are a first SID plus a one-byte count of extra names, covering
                // left + 1 consecutive SIDs; sid 400 with left 2 yields the names for 400, 401 and
                // 402. The inner condition stops mid-range once the list is full.
                while (names.Count <= count)
                {
                    sid = reader.ReadUInt16(null);
                    left = reader.ReadByte(null);
                    for (int j = 0; j <= left && names.Count <= count; j++)
                    {
                        names.Add(CffDictReader.GetString(strings, (int)sid));
                        sid++;
                    }
                }
            }
            else
            {
                if (format != 2)
                {
                    throw new Exception("Error reading charset data, unknown encoding: " + format.ToString());
                }
                // Format 2 differs only in the 16-bit width of each range's extra-name count.
                while (names.Count <= count)
                {
                    sid = reader.ReadUInt16(null);
                    left = reader.ReadUInt16(null);
                    for (int k = 0; k <= left && names.Count <= count; k++)
                    {
                        names.Add(CffDictReader.GetString(strings, (int)sid));
                        sid++;
                    }
                }
            }
        }
        return names.ToArray();
    }

    /// <summary>
    /// Reads an encoding into a 256-slot array indexed by character code, each filled slot holding
    /// a glyph index as decimal text; codes the data does not mention stay null.
    /// </summary>
    public static string[] ReadGlyphNames(FontDataReader reader, uint offset)
    {
        reader.Seek(offset);
        byte value;
        int code;
        string[] names = new string[256];
        byte index, range;
        byte format = reader.ReadByte(null);
        if (format == 0)
        {
            byte codeCount = reader.ReadByte(null);
            for (index = 0; index < codeCount; index++)
            {
                value = reader.ReadByte(null);
                // In format 0 the stored number is the code's position in the list, starting at 1.
                names[(int)value] = (index + 1).ToString();
            }
        }
        else
        {
            if (format != 1)
            {
                throw new Exception("Error reading Encoding data, unknown format: " + format.ToString());
            }
            // Format 1 ranges are a first code plus a count of extra codes, and value carries on
            // across ranges: ranges (65, left 2) and (97, left 0) give codes 65, 66, 67 the values
            // "1", "2", "3" and code 97 the value "4".
            byte rangeCount = reader.ReadByte(null);
            value = 1;
            for (range = 0; range < rangeCount; range++)
            {
                byte first = reader.ReadByte(null);
                byte left = reader.ReadByte(null);
                // first + left can reach 510, so the bound on names.Length drops codes past 255.
                for (code = first; code <= first + left && code < names.Length; code++)
                {
                    names[code] = value.ToString();
                    value++;
                }
            }
        }
        return names;
    }


    /// <summary>
    /// First DICT pass: operands pile up until an operator byte (0–21) arrives, and that operator
    /// takes the pile. Keys are boxed uint values, so a lookup matches only another boxed uint of
    /// the same value.
    /// </summary>
    private static Dictionary<object, object[]> ReadEntries(FontDataReader reader, uint offset, uint length)
    {
        reader.Seek(offset);
        uint op;
        Dictionary<object, object[]> entries = new Dictionary<object, object[]>();
        List<object> operands = new List<object>();
        // Taken after the seek, so end marks offset + length.
        uint end = reader.GetPosition() + length;
        while (reader.GetPosition() < end)
        {
            op = reader.ReadByte(null);
            // Bytes above 21 start operands; ReadOperand throws for the ones it does not define
            // (22–27, 31 and 255).
            if (op <= 21u)
            {
                if (op == 12u)
                {
                    // Byte 12 escapes to a two-byte operator keyed 1200 plus the second byte, e.g.
                    // 12 7 → 1207, which keeps escaped keys apart from one-byte ones.
                    op = (uint)(1200 + reader.ReadByte(null));
                }
                // Only an operator's first occurrence is kept, but a repeat still clears its
                // operands so they never pass to the next operator.
                if (!entries.ContainsKey(op))
                {
                    entries.Add(op, operands.ToArray());
                }
                operands.Clear();
            }
            else
            {
                operands.Add(CffDictReader.ReadOperand(reader, op));
            }
        }
        return entries;
    }

    /// <summary>
    /// Second pass: walks the operator list, not the parsed entries, so entries for unlisted
    /// operators are dropped and every listed operator gets a key; result.Add throws if two
    /// operators share a name.
    /// </summary>
    private static Dictionary<string, object[]> MapOperators(Dictionary<object, object[]> entries, DictOperator[] operators, object[] strings)
    {
        DictOperator op;
        object[] operands;
        Dictionary<string, object[]> result = new Dictionary<string, object[]>();

        for (int i = 0; i < operators.Length; i++)
        {
            op = operators[i];
            operands = null;
            if (!entries.TryGetValue(op.GetKey(), out operands))
            {
                operands = ((op.GetDefaultValue() != null) ? new object[]
                {
                    op.GetDefaultValue()
                } : null);
            }
            // For this operand type the first operand is a SID and is replaced by its string, so
            // it must be a boxed int (an integer operand or int default) or the unboxing cast
            // throws. With neither data nor default the entry becomes a one-element array holding
            // null.
            if (op.GetOperandType() == "nominalWidthX")
            {
                string name = null;
                if (operands != null)
                {
                    name = CffDictReader.GetString(strings, (int)(operands[0]));
                }
                operands = new object[]
                {
                    name
                };
            }
            result.Add(op.GetName(), operands);
        }
        return result;
    }

    /// <summary>
    /// Decodes one operand whose first byte b0 is already read, returning a boxed int, or a boxed
    /// double for b0 30.
    /// </summary>
    private static object ReadOperand(FontDataReader reader, uint b0)
    {
        uint b1, b2;
        if (b0 == 28u)
        {
            b1 = reader.ReadByte(null);
            b2 = reader.ReadByte(null);
            // Big-endian 16-bit value sign-extended through short: 0xFF 0x38 → -200.
            return (int)(short)((int)b1 << 8 | (int)b2);
        }
        if (b0 == 29u)
        {
            b1 = reader.ReadByte(null);
            b2 = reader.ReadByte(null);
            uint b3 = reader.ReadByte(null);
            uint b4 = reader.ReadByte(null);
            // Big-endian 32-bit value; a first byte of 0x80 or more gives a negative int through
            // the shift.
            return (int)b1 << 24 | (int)b2 << 16 | (int)b3 << 8 | (int)b4;
        }
        if (b0 == 30u)
        {
            return CffDictReader.ReadRealNumber(reader);
        }
        if (b0 >= 32u && b0 <= 246u)
        {
            // One-byte form covers -107..107: 139 → 0.
            return (int)b0 - 139;
        }
        if (b0 >= 247u && b0 <= 250u)
        {
            b1 = reader.ReadByte(null);
            // Covers 108..1131: 247 0 → 108, 250 255 → 1131.
            return ((int)b0 - 247) * 256 + (int)b1 + 108;
        }
        if (b0 >= 251u && b0 <= 254u)
        {
            b1 = reader.ReadByte(null);
            // Negative mirror covering -108..-1131: 251 0 → -108.
            return (int)(-(int)(b0 - 251u) * 256 - (int)b1 - 108);
        }
        throw new Exception("Error unknown b0: " + b0.ToString() + " at position: " + reader.GetPosition().ToString());
    }

    /// <summary>
    /// Reads packed nibbles, high one first, mapping each through nibbles until 15 ends the number:
    /// bytes E2 A2 5F give "-", "2", ".", "2", "5" → -2.25. Nibble 13 maps to null, which
    /// concatenation treats as empty.
    /// </summary>
    private static double ReadRealNumber(FontDataReader reader)
    {
        string text = string.Empty;
        int endNibble = 15;
        string[] nibbles = new string[]
        {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            ".",
            "E",
            "E-",
            null,
            "-"
        };
        while (true)
        {
            byte value = reader.ReadByte(null);
            int high = value >> 4;
            int low = (int)(value & 15);
            if (high == endNibble)
            {
                break;
            }
            text += nibbles[high];
            if (low == endNibble)
            {
                break;
            }
            text += nibbles[low];
        }
        // InvariantCulture keeps '.' as the separator whatever the thread culture; if the first
        // nibble ends the number the text is empty and double.Parse throws FormatException.
        return double.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// SIDs 0–390 index StringTable.GetStrings() and 391 upward index strings from 0 (SID 395 →
    /// strings[4]); negative SIDs, and custom SIDs when strings is null or too short, throw.
    /// </summary>
    private static string GetString(object[] strings, int sid)
    {
        string result = string.Empty;
        if (sid < 0)
        {
            throw new Exception("Error reading string data, invalid SID: " + sid.ToString());
        }
        if (sid <= 390)
        {
            result = StringTable.GetStrings()[sid];
        }
        else
        {
            int index = sid - 391;
            if (strings == null || index >= strings.Length)
            {
                throw new Exception("Error reading string data, invalid SID: " + sid.ToString());
            }
            result = (string)strings[index];
        }
        return result;
    }
}
/// <summary>
/// Stateless conversions using 72 points and 1440 twips per inch, 96 pixels per inch where no dpi
/// is passed, and 12700 EMU per point; rounding goes through MathUtil.Round.
/// </summary>
internal static class UnitConverter
{
    // Helper methods
    public static double PointsToPixels(double value)
    {
        return UnitConverter.PointsToDpi(value, 96.0);
    }

    public static double PointsToDpi(double value, double dpi)
    {
        // Divides before multiplying: 36 points at 144 dpi → 0.5 inch → 72.
        return value / 72.0 * dpi;
    }

    public static int PointsToPixelsInt(double value)
    {
        return MathUtil.Round(UnitConverter.PointsToPixels(value));
    }

    public static int PointsToDpiInt(double value, double dpi)
    {
        return MathUtil.Round(UnitConverter.PointsToDpi(value, dpi));
    }

    public static int PointsToDpiCeiling(double value, double dpi)
    {
        // Rounds up and never returns less than 1, even for 0 or negative input: 0.1 pt at 96 dpi
        // → 0.133 → 1.
        return Math.Max((int)Math.Ceiling(UnitConverter.PointsToDpi(value, dpi)), 1);
    }

    public static Size ScaleSize(SizeF size, float scale, double dpi)
    {
        // Both arguments are checked first; scale applies to the point size before the dpi
        // conversion, so 10 pt at scale 2 and 96 dpi → 20 pt → 26.67 before rounding.
        if (scale <= 0.0f)
        {
            throw new ArgumentOutOfRangeException(";zÿúMåqzñQîXùÜt");
        }
        if (dpi <= 0.0)
        {
            throw new ArgumentOutOfRangeException(";zÿúMåqzñQíQúÜôTþÏG");
        }
        return new Size(PointsToDpiInt((double)(size.Width * scale), dpi), PointsToDpiInt((double)(size.Height * scale), dpi));
    }

    public static double PointsToCentimeters(double value)
    {
        // Divides by a small constant, so 72 points give about 25400.
        return value / 0.0028346457984298468;
    }

    public static int PointsToCentimetersInt(double value)
    {
        return MathUtil.Round(UnitConverter.PointsToCentimeters(value));
    }
    public static double PixelsToPoints(double value)
    {
        return UnitConverter.ScaleToPoints(value, 96.0);
    }

    public static float PixelsToPointsFloat(double value)
    {
        return (float)UnitConverter.ScaleToPoints(value, 96.0);
    }

    public static RectangleF RectangleToPoints(RectangleF rect)
    {
        // Treats every edge as a 96-dpi pixel coordinate: 96 → 72.
        return RectangleF.FromLTRB((float)UnitConverter.PixelsToPoints((double)rect.Left), (float)UnitConverter.PixelsToPoints((double)rect.Top), (float)UnitConverter.PixelsToPoints((double)rect.Right), (float)UnitConverter.PixelsToPoints((double)rect.Bottom));
    }

    public static double ScaleToPoints(double value, double dpi)
    {
        return value / dpi * 72.0;
    }

    public static int DpiToTwips(double value, double dpi)
    {
        // 150 at 300 dpi → 0.5 inch → 720.
        return MathUtil.Round(value / dpi * 1440.0);
    }

    public static int ScaleValue(double value, double from, double to)
    {
        // Multiplies before dividing: 5 from 96 to 144 → 7.5 before rounding.
        return MathUtil.Round(value * to / from);
    }

    public static double InchesToPoints(double value)
    {
        return value * 72.0;
    }

    public static double PointsToInches(double value)
    {
        return value / 72.0;
    }

    public static double MillimetersToPoints(double value)
    {
        // The factor is 72 / 25.4, points per millimetre; MillimetersToTwips uses 1440 / 25.4 the
        // same way.
        return value * 2.834645669291339;
    }

    public static int MillimetersToTwips(double value)
    {
        return MathUtil.Round(value * 56.69291338582678);
    }

    public static int MillimetersToPixelsInt(double value)
    {
        return MathUtil.Round(UnitConverter.MillimetersToPixels(value));
    }

    public static double MillimetersToPixels(double value)
    {
        return value * 96.0 / 25.4;
    }

    public static double InchesToPixels(double value)
    {
        return value * 96.0;
    }

    public static double CentimetersToPoints(double value)
    {
        // The factor is 72 / 2.54, points per centimetre.
        return value * 28.34645669291339;
    }

    public static double PicasToPoints(double value)
    {
        return value * 12.0;
    }

    public static int PercentTo240ths(int value)
    {
        return MathUtil.Round((double)value * 240.0 / 100.0);
    }

    public static double PointsToPicas(double value)
    {
        return value / 12.0;
    }

    public static int PointsToHalfPoints(double value)
    {
        return MathUtil.Round(value * 2.0);
    }

    public static double HalfPointsToPoints(int value)
    {
        return (double)value / 2.0;
    }

    public static int PointsToEighths(double value)
    {
        return MathUtil.Round(value * 8.0);
    }

    public static double EighthsToPoints(int value)
    {
        return (double)value / 8.0;
    }

    public static int ScaleByTwoAndHalf(int value)
    {
        return MathUtil.Round((double)value * 2.5);
    }

    public static int PointsToTwentieths(double value)
    {
        return MathUtil.Round(value * 20.0);
    }

    public static double TwentiethsToPoints(int value)
    {
        return (double)value / 20.0;
    }

    public static double TwentiethsToPointsExact(double value)
    {
        return value / 20.0;
    }

    public static double TwipsToMillimeters(int value)
    {
        return (double)value / 56.69291338582678;
    }

    public static double PercentFrom240ths(int value)
    {
        return (double)value / 240.0;
    }

    public static int TwipsToPixelsInt(int value)
    {
        // Twentieths of a point are twips: 1440 → 72 pt → 96 px.
        return UnitConverter.PointsToPixelsInt(UnitConverter.TwentiethsToPoints(value));
    }

    public static int InchesToTwips(double value)
    {
        return MathUtil.Round(value * 1440.0);
    }

    public static int EmuToTwips(int value)
    {
        // 635 EMU per twip (914400 per inch / 1440): 914400 → 1440.
        return MathUtil.Round((double)value / 635.0);
    }

    public static int TwipsToEmu(int value)
    {
        return MathUtil.Round((double)value * 635.0);
    }

    public static int PointsToEmu(double value)
    {
        return MathUtil.Round(value * 12700.0);
    }

    public static RectangleF RectangleToEmu(RectangleF rect)
    {
        return RectangleF.FromLTRB((float)UnitConverter.PointsToEmu((double)rect.Left), (float)UnitConverter.PointsToEmu((double)rect.Top), (float)UnitConverter.PointsToEmu((double)rect.Right), (float)UnitConverter.PointsToEmu((double)rect.Bottom));
    }

    public static double EmuToPoints(int value)
    {
        return (double)value / 12700.0;
    }

    public static double EmuToPointsExact(double value)
    {
        return value / 12700.0;
    }

    public static RectangleF RectangleEmuToPoints(RectangleF rect)
    {
        // Converts location and size rather than the four edges, so width and height are scaled
        // directly.
        return new RectangleF((float)UnitConverter.EmuToPointsExact((double)rect.Left), (float)UnitConverter.EmuToPointsExact((double)rect.Top), (float)UnitConverter.EmuToPointsExact((double)rect.Width), (float)UnitConverter.EmuToPointsExact((double)rect.Height));
    }

    public static double PixelsToEmu(int value)
    {
        // The value is rounded to whole EMU in PointsToEmu before widening back: 1 px → 0.75 pt →
        // 9525.
        return UnitConverter.PointsToEmu(UnitConverter.PixelsToPoints((double)value));
    }

    public static double DpiToEmu(int value, double dpi)
    {
        return UnitConverter.PointsToEmu(UnitConverter.ScaleToPoints((double)value, dpi));
    }

    public static RectangleF ScaleRectangleToDpi(RectangleF rect, double dpi)
    {
        // Each edge is truncated to int before conversion: 96.9 at 96 dpi → 96 → 72 pt → 914400.
        return RectangleF.FromLTRB((float)UnitConverter.DpiToEmu((int)rect.Left, dpi), (float)UnitConverter.DpiToEmu((int)rect.Top, dpi), (float)UnitConverter.DpiToEmu((int)rect.Right, dpi), (float)UnitConverter.DpiToEmu((int)rect.Bottom, dpi));
    }

    public static RectangleF RectangleToEmuInts(RectangleF rect)
    {
        return new RectangleF((float)UnitConverter.PixelsToEmu((int)rect.Left), (float)UnitConverter.PixelsToEmu((int)rect.Top), (float)UnitConverter.PixelsToEmu((int)rect.Width), (float)UnitConverter.PixelsToEmu((int)rect.Height));
    }

    public static double EmuToInches(int value)
    {
        return (double)value / 914400.0;
    }

    public static float EmuToPointsFloat(int value)
    {
        // Goes past points on to 96-dpi pixels: 12700 → 1 pt → about 1.333.
        return (float)UnitConverter.PointsToPixels((double)value / 12700.0);
    }

    public static RectangleF RectangleEmuToPointsFloat(RectangleF rect)
    {
        return RectangleF.FromLTRB(UnitConverter.EmuToPointsFloat((int)rect.Left), UnitConverter.EmuToPointsFloat((int)rect.Top), UnitConverter.EmuToPointsFloat((int)rect.Right), UnitConverter.EmuToPointsFloat((int)rect.Bottom));
    }

    public static double Angle36000ToFraction(int value)
    {
        return (double)value / 36000.00000000001;
    }

    public static int PointsToDpiUnits(double value, double dpi)
    {
        // Scales by dpi / 72000: 750 at 96 dpi → 1 before rounding.
        return MathUtil.Round(dpi * value / 72000.0);
    }

    public static int PixelsToDpiUnits(int value)
    {
        return UnitConverter.PointsToDpiUnits((double)value, 96.0);
    }

    public static int ToThousandths(double value)
    {
        return MathUtil.Round(value * 1000.0);
    }

    public static float ThousandthsToFloat(int value)
    {
        return (float)value / 1000f;
    }

    public static int ScaleByFifty(int value)
    {
        return value * 50;
    }

    public static int ScaleDownByFifty(int value)
    {
        // Integer division truncates toward zero: 149 → 2, -149 → -2.
        return value / 50;
    }

    public static int ToFiveHundredths(double value)
    {
        return MathUtil.Round(value * 500.0);
    }

    public static float FiveHundredthsToFloat(int value)
    {
        return (float)value / 500f;
    }

    public static RectangleF RectangleToRectangleF(System.Drawing.Rectangle rect)
    {
        // The integer rectangle holds thousandths, so 1500 → 1.5; RectangleFToRectangle goes back,
        // to 0.001.
        return new RectangleF(UnitConverter.ThousandthsToFloat(rect.X), UnitConverter.ThousandthsToFloat(rect.Y), UnitConverter.ThousandthsToFloat(rect.Width), UnitConverter.ThousandthsToFloat(rect.Height));
    }

    public static PointF PointToPointF(Point point)
    {
        return new PointF(UnitConverter.ThousandthsToFloat(point.X), UnitConverter.ThousandthsToFloat(point.Y));
    }

    public static SizeF SizeToSizeF(Size size)
    {
        return new SizeF(UnitConverter.ThousandthsToFloat(size.Width), UnitConverter.ThousandthsToFloat(size.Height));
    }

    public static System.Drawing.Rectangle RectangleFToRectangle(RectangleF rect)
    {
        return new System.Drawing.Rectangle(UnitConverter.ToThousandths((double)rect.X), UnitConverter.ToThousandths((double)rect.Y), UnitConverter.ToThousandths((double)rect.Width), UnitConverter.ToThousandths((double)rect.Height));
    }

    public static Point PointFToPoint(PointF point)
    {
        return new Point(UnitConverter.ToThousandths((double)point.X), UnitConverter.ToThousandths((double)point.Y));
    }

    public static float ThousandthsToPicas(int value)
    {
        // Thousandths to units, then twelve per pica: 24000 → 2.
        return (float)((float)value / 1000f) / 12f;
    }

    /// <summary>
    /// Returns the same instance when already normalized, otherwise a new one from the same three
    /// components, so reference identity is not kept.
    /// </summary>
    public static TripleValue EnsureNormalized(TripleValue value)
    {
        if (!value.IsNormalized())
        {
            return new TripleValue(value.GetFirst(), value.GetSecond(), value.GetThird());
        }
        return value;
    }

    public static double FixedPointToDouble(int value)
    {
        // 16.16 fixed point: 65536 → 1.0, 98304 → 1.5.
        return (double)value / 65536.0;
    }

    public static int DoubleToFixedPoint(double value)
    {
        // The upper clamp is 32768 - 1/65536, which times 65536 is exactly int.MaxValue.
        if (value > 32767.99998474121)
        {
            value = 32767.99998474121;
        }
        else if (value < -32768.99998474121)
        {
            value = -32768.99998474121;
        }
        return MathUtil.Round(value * 65536.0);
    }

    // Angle conversions
    public static double SixtyThousandthsToDegrees(double value)
    {
        // 5400000 → 90 before AngleConversion.ToRadians; DegreesToSixtyThousandths applies
        // AngleConversion.ToDegrees and then multiplies, undoing this.
        return AngleConversion.ToRadians(value / 60000.0);
    }

    public static double DegreesToSixtyThousandths(double value)
    {
        return AngleConversion.ToDegrees(value) * 60000.0;
    }

    public static double FractionToOoxmlAngle(double value)
    {
        // No angular conversion, only scaling: 0.25 → 15000.
        return value * 60000.0;
    }

    public static double OoxmlAngleToFraction(double value)
    {
        return value / 60000.0;
    }
}

/// <summary>
/// Adds nothing; construction hands the source record to the base constructor.
/// </summary>
internal sealed class QxView : Record2
{
    // Methods
    internal QxView(Record2 source) : base(source)
    {
    }
}

/// <summary>
/// Decodes Huffman-coded samples for the components of a scan; ReadLeadByte must run first or the
/// tables used by ReadSample and ReadSamples stay null.
/// </summary>
internal sealed class PixelValueDecoder : DecoderBase2
{
    // Methods
    public PixelValueDecoder(ByteSource source) : base(source)
    {
        // Slots are indexed directly by table ID, so a matching table with ID 10 or more throws
        // IndexOutOfRangeException in ReadLeadByte.
        distTables = new HuffmanTable3[10];
    }

    public override int DecodeSymbols(short[][] blocks)
    {
        // Block decoding is not offered; samples come from ReadSample or ReadSamples.
        throw new NotSupportedException();
    }


    /// <summary>
    /// For each scan step it finds the component named by GetPredictors()[i] and stores the first
    /// Huffman table whose ID matches; with no match the slot keeps its earlier value. ResetRange
    /// runs last.
    /// </summary>
    public override void ReadLeadByte()
    {
        for (int i = 0; i < stream.GetScanHeader().GetStepCount(); i++)
        {
            // base. is needed: inside this class GetStream() binds to its own void method, which
            // resets state instead of returning the stream.
            int componentIndex = base.GetStream().GetScanHeader().GetPredictors()[i];
            ComponentInfo2 component = stream.GetFrameHeader().GetComponents()[componentIndex];
            foreach (HuffmanTable3 table in stream.GetHuffmanTables().Values)
            {
                if (table.GetTableId() == component.GetTableId())
                {
                    distTables[(int)component.GetTableId()] = table;
                    break;
                }
            }
        }
        ResetRange();
    }


    public bool ReadSample(ref short value)
    {
        // Always uses component 0's table, whatever the scan's steps.
        ComponentInfo2 component = stream.GetFrameHeader().GetComponents()[0];
        return DecodeSample(ref value, distTables[(int)component.GetTableId()]);
    }

    public bool ReadSamples(short[] values)
    {
        ScanHeader scan = stream.GetScanHeader();
        // Fills values[i] in scan step order and stops at the first failed decode, leaving earlier
        // entries set; values needs at least GetStepCount() slots.
        for (int i = 0; i < scan.GetStepCount(); i++)
        {
            int componentIndex = scan.GetPredictors()[i];
            ComponentInfo2 component = stream.GetFrameHeader().GetComponents()[componentIndex];
            short sample = 0;
            if (!DecodeSample(ref sample, distTables[(int)component.GetTableId()]))
            {
                return false;
            }
            values[i] = sample;
        }
        return true;
    }

    /// <summary>
    /// Reads a category, then that many raw bits, and ComputeDistance turns both into the value;
    /// categories 0 and 16 read no extra bits, so bits stays 0. False means TryDecode or EnsureBits
    /// failed.
    /// </summary>
    private bool DecodeSample(ref short value, HuffmanTable3 table)
    {
        int category;
        if (!TryDecode(table, out category))
        {
            return false;
        }
        int bits = 0;
        if (category != 0 && category != 16)
        {
            if (!EnsureBits(category))
            {
                return false;
            }
            bits = ConsumeBits(category);
        }
        value = (short)DecoderBase2.ComputeDistance(bits, category);
        return true;
    }

    /// <summary>
    /// Returns nothing; it only calls ResetState.
    /// </summary>
    public void GetStream()
    {
        ResetState();
    }
}


/// <summary>
/// Holds the header fields beyond the base record, plus three color masks. base-qualified calls
/// reach RecordHeader members; unqualified and this-qualified calls reach this class's fields, so
/// HeaderSize here stores the value GetFlags returns.
/// </summary>
internal class BitmapInfoHeader : RecordHeader
{
    private uint compression;
    private uint imageSize;
    private int xPelsPerMeter;
    private int yPelsPerMeter;
    private uint colorsUsed;
    private uint colorsImportant;
    private int[] colorMasks = new int[] { -65536, -16711936, -16776961 };

    #region HeaderElements
    internal BitmapInfoHeader()
    {
        // Defaults: base header size 40, 32 bits per pixel, one plane.
        base.HeaderSize(40u);
        base.SetBitCount((ushort)32);
        base.SetPlaneCount((ushort)1);
    }
    internal BitmapInfoHeader(byte[] data)
    {
        // 12-byte form: a 32-bit value at 0, 16-bit signed values at 4 and 6 and unsigned ones at
        // 8 and 10, all stored in the base record. BitConverter reads in platform byte order.
        if (data.Length == 12)
        {
            base.HeaderSize(BitConverter.ToUInt32(data, 0));
            base.XPixelsPerMeter((int)BitConverter.ToInt16(data, 4));
            base.YPixelsPerMeter((int)BitConverter.ToInt16(data, 6));
            base.SetPlaneCount(BitConverter.ToUInt16(data, 8));
            base.SetBitCount(BitConverter.ToUInt16(data, 10));
        }
        else
        {
            // Under 16 bytes (other than exactly 12) nothing is read, and this class's fields keep
            // their defaults.
            if (data.Length <= 12 || data.Length < 16)
            {
                return;
            }
            base.HeaderSize(BitConverter.ToUInt32(data, 0));
            base.XPixelsPerMeter(BitConverter.ToInt32(data, 4));
            base.YPixelsPerMeter(BitConverter.ToInt32(data, 8));
            base.SetPlaneCount(BitConverter.ToUInt16(data, 12));
            base.SetBitCount(BitConverter.ToUInt16(data, 14));
            if (data.Length < 40)
            {
                return;
            }
            // Only blocks of 40 bytes or more carry this class's six fields, at offsets 16 through
            // 36.
            this.HeaderSize(BitConverter.ToUInt32(data, 16));
            this.ImageSize(BitConverter.ToUInt32(data, 20));
            this.XPixelsPerMeter(BitConverter.ToInt32(data, 24));
            this.YPixelsPerMeter(BitConverter.ToInt32(data, 28));
            this.ColorsUsed(BitConverter.ToUInt32(data, 32));
            this.ColorsImportant(BitConverter.ToUInt32(data, 36));
        }
    }
    public uint GetFlags()
    {
        return compression;
    }

    public void HeaderSize(uint value)
    {
        compression = value;
    }

    public uint GetLength()
    {
        return imageSize;
    }

    public void ImageSize(uint value)
    {
        imageSize = value;
    }

    public int XPixelsPerMeter()
    {
        return xPelsPerMeter;
    }

    public void XPixelsPerMeter(int value)
    {
        xPelsPerMeter = value;
    }

    public int YPixelsPerMeter()
    {
        return yPelsPerMeter;
    }

    public void YPixelsPerMeter(int value)
    {
        yPelsPerMeter = value;
    }

    public uint ColorsUsed()
    {
        return colorsUsed;
    }

    public void ColorsUsed(uint value)
    {
        colorsUsed = value;
    }

    public uint ColorsImportant()
    {
        return colorsImportant;
    }

    public void ColorsImportant(uint value)
    {
        colorsImportant = value;
    }

    public int[] ColorTable()
    {
        return colorMasks;
    }

    public void ColorTable(int[] value)
    {
        colorMasks = value;
    }

    internal static void ReadColorMasks(BitmapInfoHeader header, ref ImageHeaderRecord fileHeader, ByteBuffer buffer)
    {
        byte[] masks;
        // A flags value of 3 reads 12 mask bytes and 6 reads 16; any other value reads nothing and
        // keeps the current masks. Only three 32-bit masks are kept, so the last four of 16 bytes
        // are consumed and dropped.
        if (header.GetFlags() == 3u)
        {
            masks = new byte[12];
        }
        else
        {
            if (header.GetFlags() != 6u)
            {
                return;
            }
            masks = new byte[16];
        }
        buffer.Read(masks, 0, masks.Length);
        header.ColorTable(new int[]
        {
            BitConverter.ToInt32(masks, 0),
            BitConverter.ToInt32(masks, 4),
            BitConverter.ToInt32(masks, 8)
        });
        // Adds the bytes consumed, 12 or 16, to the caller's record.
        fileHeader.Checksum += (uint)masks.Length;
    }

    internal virtual void WriteHeader(ByteBuffer buffer)
    {
        // Base values come first, then this class's six fields in the order the 40-byte path reads
        // them; BinaryWriter writes little-endian, and leaving it undisposed keeps buffer's stream
        // open.
        BitmapInfoHeader header = this;
        BinaryWriter writer = new BinaryWriter(buffer.GetStream());
        writer.Write(base.GetFlags());
        writer.Write(header.GetOffset());
        writer.Write(base.GetLength());
        writer.Write(header.GetWidth());
        writer.Write(header.GetHeight());
        writer.Write(header.GetFlags());
        writer.Write(header.GetLength());
        writer.Write(header.XPixelsPerMeter());
        writer.Write(header.YPixelsPerMeter());
        writer.Write(header.ColorsUsed());
        writer.Write(header.ColorsImportant());
    }
    #endregion
}
/// <summary>
/// Defaults to 96 × 96 dpi and low interpolation; the getter returns the stored DpiPair itself, so
/// changing that object changes these settings.
/// </summary>
internal sealed class ResolutionSettings : RenderOptions
{
    // Fields
    private DpiPair resolution = new DpiPair(96.0, 96.0);

    // Constructors
    public ResolutionSettings()
    {
        Interpolation = InterpolationMode.Low;
    }

    // Properties
    public DpiPair Resolution()
    {
        return resolution;
    }

    public void Resolution(DpiPair value)
    {
        resolution = value;
    }
}
/// <summary>
/// Mutable pair; the parameterless constructor leaves both values 0.
/// </summary>
internal sealed class DpiPair
{
    private double horizontalDpi;
    private double verticalDpi;
    public DpiPair()
    {

    }
    public DpiPair(double horizontal, double vertical)
    {
        horizontalDpi = horizontal;
        verticalDpi = vertical;
    }
    public double HorizontalDpi()
    {
        return horizontalDpi;
    }

    public void HorizontalDpi(double value)
    {
        horizontalDpi = value;
    }

    public double VerticalDpi()
    {
        return verticalDpi;
    }

    public void VerticalDpi(double value)
    {
        verticalDpi = value;
    }
}

/// <summary>
/// Undoes per-channel delta coding of 32-bit pixels: each pixel's four bytes are added, modulo 256,
/// to the previous red, green, blue and alpha, and the totals carry across calls until
/// ResetPredictors zeroes them.
/// </summary>
internal sealed class PixelDeltaFilter : Int32PixelReader
{
    // Fields
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;


    // Methods
    public PixelDeltaFilter(int width, int height, int bitsPerPixel, IntRect bounds) : base(width, height, bitsPerPixel, bounds)
    {
    }

    /// <summary>
    /// Bytes at offset through offset + 3 are red, green, blue, alpha; the byte casts wrap, so 250
    /// plus 10 gives 4. Packing puts alpha in the high byte, so alpha of 128 or more gives a
    /// negative int. Four bytes are read per pixel, then offset moves by bytesPerPixel.
    /// </summary>
    protected override void ReadPixels(object destination, ref int index, byte[] source, int offset, int row, int count)
    {
        int[] pixels = (int[])destination;
        int r = this.red;
        int g = this.green;
        int b = this.blue;
        int a = this.alpha;
        for (int i = 0; i < count; i++)
        {
            r = (byte)(source[offset] + r);
            g = (byte)(source[offset + 1] + g);
            b = (byte)(source[offset + 2] + b);
            a = (byte)(source[offset + 3] + a);
            pixels[index++] = a << 24 | r << 16 | g << 8 | b;
            offset += bytesPerPixel;
        }
        // Written back so the next call continues from the last pixel.
        this.red = (byte)r;
        this.green = (byte)g;
        this.blue = (byte)b;
        this.alpha = (byte)a;
    }

    protected override void ResetPredictors()
    {
        red = 0;
        green = 0;
        blue = 0;
        alpha = 0;
    }

    /// <summary>
    /// Same accumulation with no output, keeping the totals right for the pixels that follow.
    /// </summary>
    protected override void AccumulateBytes(byte[] source, int offset, int row, int count)
    {
        int r = this.red;
        int g = this.green;
        int b = this.blue;
        int a = this.alpha;
        for (int i = 0; i < count; i++)
        {
            r = (byte)(source[offset] + r);
            g = (byte)(source[offset + 1] + g);
            b = (byte)(source[offset + 2] + b);
            a = (byte)(source[offset + 3] + a);
            offset += bytesPerPixel;
        }
        this.red = (byte)r;
        this.green = (byte)g;
        this.blue = (byte)b;
        this.alpha = (byte)a;
    }
}

/// <summary>
/// Every member is empty; Create ignores its owner and returns a new instance, and the write
/// methods neither read nor keep their arguments.
/// </summary>
internal sealed class NullSink
{
    // Methods
    public NullSink()
    {

    }
    internal static NullSink Create(object owner)
    {
        return new NullSink();
    }

    internal static void Release(object sink)
    {
    }

    internal void WriteInts(ICacheOwner owner, IntRect area, IList<int> values, ColorTable palette, NullPixelSink sink)
    {
    }

    internal void WriteBytes(ICacheOwner owner, IntRect area, byte[] values, BitFormat format, NullPixelSink sink)
    {
    }

    internal static void Attach(object sink, object target)
    {
    }

    internal void WriteLongs(ICacheOwner owner, IntRect area, long[] values, ColorTable palette, NullPixelSink sink)
    {
    }
}
