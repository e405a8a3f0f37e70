/*
 * Static helpers between bytes and hex text, all delegating to one shared HexAlgorithm instance;
 * the private constructor blocks instantiation. Methods that return arrays collect the algorithm's
 * output in a MemoryStream. The Stream overloads write into the caller's stream and return the
 * algorithm's int result.
 */
using System.IO;

internal sealed class HexCodec
{
    private HexCodec()
    {
    }
    public static string ToHexString(byte[] buffer)
    {
        return ToHexStringCased(buffer, false);
    }
    public static string ToHexStringCased(byte[] buffer, bool toUpperInvariant)
    {
        return ToHexSegmentCased(buffer, 0, buffer.Length, toUpperInvariant);
    }
    public static string ToHexSegment(byte[] buffer, int index, int count)
    {
        return ToHexSegmentCased(buffer, index, count, false);
    }
    public static string ToHexSegmentCased(byte[] buffer, int index, int count, bool toUpperInvariant)
    {
        // Runs the segment through FromHexSegment and turns the resulting bytes into a string with
        // AsciiEncoder.awno. The text is upper-cased only when requested; otherwise it is left
        // exactly as produced.
        string t = AsciiEncoder.awno(FromHexSegment(buffer, index, count));
        if (toUpperInvariant)
        {
            t = t.ToUpperInvariant();
        }
        return t;
    }
    public static byte[] FromHexBytes(byte[] buffer)
    {
        return FromHexSegment(buffer, 0, buffer.Length);
    }
    public static byte[] FromHexSegment(byte[] buffer, int index, int count)
    {
        // The capacity of twice the count only presizes the stream, which still grows if more is
        // written.
        MemoryStream e = new MemoryStream(count * 2);
        algorithm.bmcn(buffer, index, count, e);
        return e.ToArray();
    }
    public static int WriteHex(byte[] buffer, Stream stream)
    {
        return algorithm.bmcn(buffer, 0, buffer.Length, stream);
    }
    public static int WriteHexSegment(byte[] buffer, int index, int count, Stream stream)
    {
        return algorithm.bmcn(buffer, index, count, stream);
    }
    public static byte[] DecodeHexAscii(byte[] buffer)
    {
        // Presizes for half the input rounded up; for example, 5 input bytes give a capacity of 3.
        MemoryStream e = new MemoryStream((buffer.Length + 1) / 2);
        algorithm.bmco(buffer, 0, buffer.Length, e);
        return e.ToArray();
    }
    public static byte[] DecodeHex(string s)
    {
        MemoryStream e = new MemoryStream((s.Length + 1) / 2);
        algorithm.bmcn(s, e);
        return e.ToArray();
    }
    public static int DecodeHexTo(string s, Stream stream)
    {
        return algorithm.bmcn(s, stream);
    }
    public static byte[] EncodeHexBytes(string s)
    {
        return algorithm.bugt(s, 0, s.Length);
    }
    public static byte[] DecodeHexSegment(string s, int index, int count)
    {
        return algorithm.bugt(s, index, count);
    }

    private static readonly HexAlgorithm algorithm = new HexAlgorithm();
}
