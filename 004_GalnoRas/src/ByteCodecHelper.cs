/*
 * Thin static wrappers around one shared IByteReader codec. The Encode methods call its ReadBytes,
 * and the Decode methods call ReadBlock or ReadText. Each either collects the output into a new
 * array or string, or writes into a caller's stream and returns the codec's count.
 */
using System.IO;

internal sealed class ByteCodecHelper
{
    private static readonly IByteReader codec = new HexCodec2();

    public static string EncodeToText(byte[] data)
    {
        return TextEncodingHelper.AsciiBytesToString(EncodeRange(data, 0, data.Length));
    }

    public static string EncodeRangeToText(byte[] data, int offset, int count)
    {
        return TextEncodingHelper.AsciiBytesToString(EncodeRange(data, offset, count));
    }

    public static byte[] EncodeBytes(byte[] data)
    {
        return EncodeRange(data, 0, data.Length);
    }

    public static byte[] EncodeRange(byte[] data, int offset, int count)
    {
        // Initial capacity assumes two output bytes per input byte, so 10 input bytes reserve 20.
        MemoryStream output = new MemoryStream(count * 2);
        codec.ReadBytes(data, offset, count, output);
        return output.ToArray();
    }

    public static int EncodeToStream(byte[] data, Stream output)
    {
        return codec.ReadBytes(data, 0, data.Length, output);
    }

    public static int EncodeRangeToStream(byte[] data, int offset, int count, Stream output)
    {
        return codec.ReadBytes(data, offset, count, output);
    }

    public static byte[] DecodeBytes(byte[] data)
    {
        // Capacity assumes one output byte per two input units, rounded up, so 7 units reserve 4
        // bytes.
        MemoryStream output = new MemoryStream((data.Length + 1) / 2);
        codec.ReadBlock(data, 0, data.Length, output);
        return output.ToArray();
    }

    public static byte[] DecodeText(string text)
    {
        MemoryStream output = new MemoryStream((text.Length + 1) / 2);
        codec.ReadText(text, output);
        return output.ToArray();
    }

    public static int DecodeTextToStream(string text, Stream output)
    {
        return codec.ReadText(text, output);
    }
}
