/*
 * Parses a binary table into a dictionary of ColorEntry descriptors keyed by their order in the
 * stream. ReadFromBytes wraps a byte array and passes it to ReadFromStream, which checks the
 * signature, reads a fixed header, then calls ReadDescriptor repeatedly. ReadDescriptor runs a
 * state machine over tag bytes: it collects a name and typed parameters, then asks FormatRegistry
 * to build the matching entry. AddValue and SanitizeDouble filter the numeric values each
 * descriptor receives. At the end, header fields are written as text lines into the first
 * descriptor when it is a TextLines.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

[Tag]
internal sealed class BinaryTableReader : OperatorParser
{
    public static readonly byte[] SignatureA;
    public static readonly byte[] SignatureB;
    private static readonly byte[] Trailer;

    /// <summary>
    /// The MemoryStream starts at position 0 so the signature check begins at the first byte;
    /// ReadFromStream closes it when it disposes its reader.
    /// </summary>
    internal static Dictionary<int, ColorEntry> ReadFromBytes(byte[] data) => BinaryTableReader.ReadFromStream(new MemoryStream(data)
    {
      Position = 0L
    });

    /// <summary>
    /// Throws when the signature doesn't match or when a counted descriptor can't be read. Reading
    /// starts at the stream's current position. The stream is closed on return, because disposing a
    /// BinaryReader built without leaveOpen closes its stream.
    /// </summary>
    internal static Dictionary<int, ColorEntry> ReadFromStream(Stream stream)
    {
        Dictionary<int, ColorEntry> pageDescriptors = new Dictionary<int, ColorEntry>();
        var reader = new BinaryReader(stream);
        try
        {
            // Fifteen bytes are consumed but only the first 14 are compared. Each byte may match
            // either signature at the same index, so a header that mixes the two also passes.
            byte[] bytes = reader.ReadBytes(15);
            int num1 = 0;
            while (num1 < 14)
            {
                if (bytes[num1] != BinaryTableReader.SignatureA[num1] && bytes[num1] != BinaryTableReader.SignatureB[num1])
                    throw new Exception(StringDecoder.DecodeString(312957652));
                ++num1;
            }
            // num3 is the descriptor count; num2, num4 and num5 are only echoed into the first
            // descriptor's text lines.
            int num2 = reader.ReadInt32();
            int num3 = reader.ReadInt32();
            int num4 = reader.ReadInt32();
            int num5 = reader.ReadInt32();
            // Each header value is preceded by a single byte that is read and discarded. Of the
            // three strings only the second is kept, and it is parsed into the version passed to
            // every descriptor.
            reader.ReadByte();
            reader.ReadString();
            reader.ReadByte();
            string imageInformation = reader.ReadString();
            reader.ReadByte();
            reader.ReadString();
            reader.ReadByte();
            double value1 = reader.ReadDouble();
            reader.ReadByte();
            double value2 = reader.ReadDouble();
            reader.ReadByte();
            double value3 = reader.ReadDouble();
            ParsedVersion fontProperties = ParsedVersion.TryParse(imageInformation);
            // A positive count reads exactly that many descriptors, with keys 0 to count-1. Any
            // null result aborts the whole read, for example a stream that ends before a
            // descriptor's end tag.
            if (num3 > 0)
            {
                for (int key = 0; key < num3; ++key)
                {
                    ColorEntry pageDescriptor = BinaryTableReader.ReadDescriptor(reader, fontProperties);
                    if (pageDescriptor != null)
                    {
                        pageDescriptors.Add(key, pageDescriptor);
                    }
                    else
                        throw new Exception(StringDecoder.DecodeString(312957691));
                }
            }
            else
            {
                // Without a count, descriptors are read until the position reaches the start of
                // the trailer. A null result is skipped but the key still advances, so keys may
                // have gaps, e.g. 0, 2, 3.
                int key = 0;
                long position;
                do
                {
                    position = reader.BaseStream.Position;
                    ColorEntry pageDescriptor = BinaryTableReader.ReadDescriptor(reader, fontProperties);
                    if (pageDescriptor != null)
                        pageDescriptors.Add(key, pageDescriptor);
                    ++key;
                }
                while (reader.BaseStream.Position < reader.BaseStream.Length - BinaryTableReader.Trailer.Length);
                // After the loop the stream is put back at the start of the last descriptor that
                // was read.
                reader.BaseStream.Position = position;
            }
            // Only a first descriptor of type TextLines receives the header summary. Its three
            // lines hold the header integers together with the number of descriptors actually
            // read, the kept string, and the three doubles formatted by ColorEntry.FormatValue.
            if (pageDescriptors.TryGetValue(0, out ColorEntry firstDescriptor) && firstDescriptor is TextLines textLines)
            {
                var cultureInfo = new CultureInfo(StringDecoder.DecodeString(312674232));
                
                List<string> allParameters = new List<string>();
                allParameters.Add(string.Format(cultureInfo, StringDecoder.DecodeString(312957598), num2, pageDescriptors.Count, num4, num5));
                allParameters.Add(string.Format(cultureInfo, StringDecoder.DecodeString(312957609), imageInformation));
                allParameters.Add(string.Format(cultureInfo, StringDecoder.DecodeString(312957504), ColorEntry.FormatValue(value1), ColorEntry.FormatValue(value2), ColorEntry.FormatValue(value3)));
                textLines.SetLines(allParameters);
            }
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }
        return pageDescriptors;
    }

    /// <summary>
    /// Reads tag bytes until an end tag (17) or the end of the stream. The name comes first: each
    /// part is led by byte 14 when more parts follow or by 13 for the last, so 14 a 14 b 13 c joins
    /// a, b and c with the separator into the mask. Values then follow their tag bytes. Returns
    /// null when the stream ends before the end tag, or when FormatRegistry's Create returns null.
    /// </summary>
    private static ColorEntry ReadDescriptor(BinaryReader reader, ParsedVersion version)
    {
        ParseState state = ParseState.Start;
        string mask = string.Empty;
        // parameters keeps every value in stream order, while arrayLengths, intValues and chars
        // keep only their own kind; all of them go to Initialize.
        List<object> parameters = new List<object>();
        List<int> arrayLengths = new List<int>();
        List<float> intValues = new List<float>();
        List<string> chars = new List<string>();
        // isArray is true only for the value that comes right after an array length, because every
        // value case clears it.
        bool isArray = false;
        bool flag = false;
        byte num = 0;
        while (reader.BaseStream.Position < reader.BaseStream.Length && !flag)
        {
            switch (state)
            {
                case ParseState.Start:
                    num = reader.ReadByte();
                    if (num == 13 || num == 14)
                    {
                        state = ParseState.NameKind;
                        continue;
                    }
                    throw new NotImplementedException(StringDecoder.DecodeString(312957551));
                case ParseState.Tag:
                    num = reader.ReadByte();
                    switch (num)
                    {
                        case 4:
                            state = ParseState.Integer;
                            continue;
                        case 6:
                            state = ParseState.Real;
                            continue;
                        case 7:
                            state = ParseState.Text;
                            continue;
                        case 10:
                            state = ParseState.Reversed;
                            continue;
                        case 11:
                            state = ParseState.Forward;
                            continue;
                        case 12:
                            state = ParseState.ArrayLength;
                            continue;
                        case 14:
                            state = ParseState.String;
                            continue;
                        case 17:
                            state = ParseState.End;
                            continue;
                        // Bytes 19 and 20 both start a three-double vector. Any other unknown byte
                        // is ignored without error, and the next byte is read as a new tag.
                        default:
                            if (num == 19 || num == 20)
                            {
                                state = ParseState.Vector;
                                continue;
                            }
                            continue;
                    }
                // The length goes into parameters even when it is zero or negative, but only
                // positive lengths are recorded in arrayLengths.
                case ParseState.ArrayLength:
                    int num1 = reader.ReadInt32();
                    parameters.Add(num1);
                    if (num1 > 0)
                        arrayLengths.Add(num1);
                    state = ParseState.Tag;
                    isArray = true;
                    continue;
                case ParseState.Integer:
                    // The 32-bit integer is stored as a float, so integers above 2^24 may lose
                    // precision.
                    float dak = reader.ReadInt32();
                    parameters.Add(dak);
                    BinaryTableReader.AddValue(reader, dak, isArray, intValues);
                    state = ParseState.Tag;
                    isArray = false;
                    continue;
                case ParseState.Real:
                    // NaN becomes -1, which AddValue may then drop just like a real -1.
                    double num2 = BinaryTableReader.SanitizeDouble(reader.ReadDouble());
                    parameters.Add(num2);
                    BinaryTableReader.AddValue(reader, (float) num2, isArray, intValues);
                    state = ParseState.Tag;
                    isArray = false;
                    continue;
                case ParseState.Vector:
                    // Vector components always reach intValues, bypassing the AddValue filter.
                    double x = BinaryTableReader.SanitizeDouble(reader.ReadDouble());
                    double y = BinaryTableReader.SanitizeDouble(reader.ReadDouble());
                    double z = BinaryTableReader.SanitizeDouble(reader.ReadDouble());
                    parameters.Add(x);
                    parameters.Add(y);
                    parameters.Add(z);
                    intValues.Add((float) x);
                    intValues.Add((float) y);
                    intValues.Add((float) z);
                    state = ParseState.Tag;
                    isArray = false;
                    continue;
                case ParseState.String:
                    string char2 = reader.ReadString();
                    chars.Add(char2);
                    parameters.Add(char2);
                    state = ParseState.Tag;
                    isArray = false;
                    continue;
                case ParseState.Text:
                    string s = reader.ReadString();
                    parameters.Add(new TextDescriptor(s));
                    state = ParseState.Tag;
                    isArray = false;
                    continue;
                // A name part that is not the last must be followed by another kind byte (13 or
                // 14); anything else throws.
                case ParseState.NamePart:
                    string str1 = reader.ReadString();
                    if (!string.IsNullOrEmpty(mask))
                    {
                        mask += StringDecoder.DecodeString(312717449);
                    }

                    mask += str1;
                    num = reader.ReadByte();
                    if (num == 13 || num == 14)
                    {
                        state = ParseState.NameKind;
                        continue;
                    }
                    throw new NotImplementedException(StringDecoder.DecodeString(312957551));
                case ParseState.LastNamePart:
                    string str2 = reader.ReadString();
                    if (!string.IsNullOrEmpty(mask))
                    {
                        mask += StringDecoder.DecodeString(312717449);
                    }

                    mask += str2;
                    state = ParseState.Tag;
                    continue;
                case ParseState.NameKind:
                    // Byte 13 marks the final name part, after which parsing moves to value tags;
                    // byte 14 means more parts follow.
                    state = num != 13 ? ParseState.NamePart : ParseState.LastNamePart;
                    continue;
                // Direction markers have no payload; they only add an enum value to parameters.
                case ParseState.Reversed:
                    parameters.Add(Direction.Reversed);
                    state = ParseState.Tag;
                    continue;
                case ParseState.Forward:
                    parameters.Add(Direction.Forward);
                    state = ParseState.Tag;
                    continue;
                case ParseState.End:
                    flag = true;
                    continue;
                default:
                    throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312957461));
            }
        }
        // Reaching the end of the stream without an end tag yields null, which ReadFromStream
        // treats as an error when a count was given.
        if (!flag)
            return null;
        ColorEntry pageDescriptor = FormatRegistry.GetInstance().Create(mask, version);
        pageDescriptor?.Initialize(mask, parameters, arrayLengths, intValues, chars);
        return pageDescriptor;
    }

    /// <summary>
    /// Appends a value to values unless three things hold: it is 0 or -1, it directly follows an
    /// array length, and the next byte is an array length tag (12). The next byte is peeked and the
    /// position restored. E.g. tags 12, 3, 4, 0, 12 leave the 0 in parameters but out of values; a
    /// 0 followed by any other tag, or a value at the stream's end, is kept.
    /// </summary>
    private static void AddValue(
      BinaryReader reader,
      float value,
      bool isArray,
      List<float> values)
    {
        if (value == 0f || value == -1f)
        {
            long position = reader.BaseStream.Position;
            if (position < reader.BaseStream.Length)
            {
                byte b1 = reader.ReadByte();
                reader.BaseStream.Position = position;
                if (b1 == 12 & isArray)
                    return;
            }
        }
        values.Add(value);
    }

    /// <summary>
    /// Maps NaN to -1.0 and passes every other value, including infinities, through unchanged.
    /// </summary>
    public static double SanitizeDouble(double value) => double.IsNaN(value) ? -1.0 : value;
}
