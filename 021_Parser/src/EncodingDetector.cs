/*
 * Works out the text encoding of a seekable stream, first from a byte order mark and then, when
 * asked, from byte patterns. The preamble check reads a fixed number of leading bytes and compares
 * them, in list order, with the preambles of five Unicode encodings, then with a UTF-7 signature.
 * If none match and the caller asked for it, heuristics try UTF-32, UTF-16 and UTF-8 patterns, and
 * finally fall back to the default encoding when the sample has no zero bytes. Each step seeks to
 * the start itself, so the stream's position is left wherever the last read stopped. Null means
 * nothing matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class EncodingDetector
{
    readonly int _preambleByteCount;
    private readonly Encoding _defaultEncoding;
    /// <summary>
    /// Order matters: the little-endian UTF-32 preamble begins with the little-endian UTF-16 one,
    /// so UTF-32 must be tested first or such files would be taken for UTF-16.
    /// </summary>
    private readonly List<Encoding> _sharedEncodings;

    public EncodingDetector(Encoding defaultEncoding)
    {
        if (defaultEncoding == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844073686));
        }

        _defaultEncoding = defaultEncoding;
        _sharedEncodings = new List<Encoding>();

        _sharedEncodings.Add(Encoding.UTF32);
        _sharedEncodings.Add(new UTF32Encoding(true, true));
        _sharedEncodings.Add(Encoding.BigEndianUnicode);
        _sharedEncodings.Add(Encoding.Unicode);
        _sharedEncodings.Add(Encoding.UTF8);

        // Starts at 5 because the UTF-7 check reads header index 4; no preamble in the list is
        // longer, so the count stays 5.
        int byteCount = 5;
        foreach (Encoding encoding in _sharedEncodings)
        {
            var bytecount = encoding.GetPreamble().Length;
            if (bytecount > byteCount)
            {
                byteCount = bytecount;
            }
        }
        _preambleByteCount = byteCount;
    }

    public Encoding GetDefaultEncoding()
    {
        return _defaultEncoding;
    }

    public Encoding DetectEncoding(Stream bom)
    {
        return DetectEncodingWithFallback(bom, false);
    }
    public Encoding DetectEncodingWithFallback(Stream bom, bool isDetectmail)
    {
        if (bom == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844073691));
        }

        // Reading Length requires a seekable stream, and an empty stream throws here instead of
        // returning null.
        if (bom.Length == 0)
        {
            throw new InvalidOperationException(ResourceStrings.azv(844073676));
        }

        var encoding = DetectSpecificEncoding(bom);
        if (encoding == null && isDetectmail)
        {
            // The pattern heuristics run only on request; DetectEncoding passes false and so
            // reports only preamble and UTF-7 matches.
            encoding = DetectIn7Discendency(bom);
        }
        return encoding;
    }

    /// <summary>
    /// Compares the first expLen entries; the header holds -1 for bytes past the end of the stream,
    /// which never equals a preamble byte, so a stream that is too short cannot match.
    /// </summary>
    private static bool HasByteArrayChecksum(byte[] bytes, int[] expected, int expLen)
    {

        if (bytes.Length < expLen || expected.Length < expLen)
            return false;

        for (int i = 0; i < expLen; ++i)
        {
            if (bytes[i] != expected[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Samples up to 64 bytes in 4-byte units; with the flag true each unit needs its third byte at
    /// most 16 and its fourth zero, and with it false its first byte zero and its second at most
    /// 16. A short final unit fails, because ReadByte returns -1 there.
    /// </summary>
    private static bool DetectUtf32Null(Stream stream, bool utf32BigEndian)
    {
        stream.Seek(0, SeekOrigin.Begin);
        var len = Math.Min(4 * 16, stream.Length);
        for (int i = 0; i < len; i += 4)
        {
            if (utf32BigEndian)
            {
                stream.ReadByte();
                stream.ReadByte();
                if (stream.ReadByte() > 16 || (stream.ReadByte() != 0))
                    return false;
            }
            else
            {
                if (stream.ReadByte() != 0 || stream.ReadByte() > 16)
                    return false;
                stream.ReadByte();
                stream.ReadByte();
            }
        }
        return true;
    }

    /// <summary>
    /// The loop runs up to 1024 times but reads two bytes each time, so it samples up to 2048 bytes
    /// from even offsets. A (32, 0) pair counts into chars[1] and a (0, 32) pair into chars[0].
    /// </summary>
    private static bool DetectUtf16Null(Stream stream, bool utf16BigEndian)
    {
        stream.Seek(0, SeekOrigin.Begin);
        var len = Math.Min(1024, stream.Length);
        var i = 0;
        int[] buffer = new int[2], chars = new int[2];
        for (; i < len; ++i)
        {
            buffer[0] = stream.ReadByte();
            buffer[1] = stream.ReadByte();
            CountNulls(buffer, ref chars[1], ref chars[0]);
        }
        // Little-endian needs only (32, 0) pairs, as in "a b" stored as 61 00 20 00 62 00;
        // big-endian needs only (0, 32) pairs.
        bool isEnc = (utf16BigEndian && (GetNullPos(chars) == 0 && CountNulls(chars) == 1)) ||
            (!utf16BigEndian && (GetNullPos(chars) == 1 && CountNulls(chars) == 0));
        return isEnc;
    }

    /// <summary>
    /// Returns the index of the only zero entry, or -1 when there is none or more than one.
    /// </summary>
    static private int CountNulls(int[] charByte)
    {
        int idx = -1;
        for (int i = 0; i < charByte.Length; ++i)
        {
            if (charByte[i] == 0)
            {
                if (idx == -1)
                    idx = i;
                else
                    return -1;
            }
        }
        return idx;
    }

    /// <summary>
    /// Returns the index of the only positive entry, or -1 when there is none or more than one.
    /// </summary>
    static int GetNullPos(int[] chars)
    {
        int index = -1;
        for (int i = 0; i < chars.Length; ++i)
        {
            if (chars[i] > 0)
            {
                if (index == -1)
                    index = i;
                else
                    return -1;
            }
        }
        return index;
    }
    static void CountNulls(int[] charByte, ref int nCntbyte, ref int cCntbyte)
    {
        if (charByte[0] == 32 && charByte[1] == 0)
        {
            nCntbyte = nCntbyte + 1;
        }
        if (charByte[0] == 0 && charByte[1] == 32)
        {
            cCntbyte = cCntbyte + 1;
        }
    }

    /// <summary>
    /// Checks that lead and continuation bytes fall in valid ranges across about the first 1024
    /// bytes; n counts the bytes consumed, so a sequence crossing the limit is read in full, and
    /// plain ASCII passes as UTF-8.
    /// </summary>
    private static bool DetectUtf8NoBom(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        const int sampleLen = 1024;
        long len = Math.Min(sampleLen, stream.Length);

        int n = 0;
        while (n < len)
        {
            int bytesLeft = NextUtf8SeqLen(stream.ReadByte());
            if (bytesLeft == -1)
                return false;
            for (int i = 0; i < bytesLeft; ++i)
            {
                var @byte = stream.ReadByte();
                if (@byte < 0b_1000_0000 || @byte > 0b_1011_1111)
                {
                    return false;
                }
            }
            n += bytesLeft + 1;
        }
        return true;
    }

    /// <summary>
    /// Returns how many continuation bytes follow a lead byte, or -1 for end of stream, a
    /// continuation byte or a byte above 0xF4.
    /// </summary>
    static int NextUtf8SeqLen(int @byte)
    {
        int seqLen;

        // Lead byte 0xE2, for example, falls in the third branch and gives 2 continuation bytes.
        if (@byte < 0 || @byte > 0b_1111_0100 || (@byte >= 0b_1000_0000 && @byte <= 0b_1011_1111))
        {
            seqLen = -1;
        }
        else if (@byte <= 0b_0111_1111)
        {
            seqLen = 0;
        }
        else if (@byte <= 0b_1101_1111)
        {
            seqLen = 1;
        }
        else if (@byte <= 0b_1110_1111)
        {
            seqLen = 2;
        }
        else
        {
            seqLen = 3;
        }

        return seqLen;

    }

    /// <summary>
    /// True when none of the first 1024 bytes is zero; the empty case never reaches here because it
    /// throws earlier.
    /// </summary>
    static private bool DetectFromStream(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        long sampleLength = Math.Min(8 * 128, stream.Length);
        for (var j = 0; j < sampleLength; j++)
        {
            if (stream.ReadByte() == 0x00)
                return false;
        }
        return true;
    }

    static bool IsIn7Discendency(int[] array)
    {
        // Needs at least five header entries and matches the UTF-7 signature bytes followed by one
        // of the allowed fourth bytes.
        return (array[0] == 0x2B && array[1] == 0x2F && array[2] == 0x76) && ((array[3] == 0x38 || array[3] == 0x39 || array[3] == 0x2B || array[3] == 0x2f) ||
            (array[3] == 0x38 && array[4] == 0x2d));
    }

    private Encoding DetectSpecificEncoding(int[] header)
    {
        // Returns the first encoding in list order whose whole preamble matches.
        foreach (Encoding encoding in _sharedEncodings)
        {
            var preamble = encoding.GetPreamble();
            if (HasByteArrayChecksum(preamble, header, preamble.Length))
                return encoding;
        }

        return null;
    }

    private Encoding DetectSpecificEncoding(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        var bom = new int[_preambleByteCount];

        // Bytes past the end of the stream are stored as -1.
        for (var i = 0; i < bom.Length; i++)
            bom[i] = stream.ReadByte();

        Encoding encoding = DetectSpecificEncoding(bom);

        // UTF-7 is tried only when no preamble matched.
        if (encoding == null && IsIn7Discendency(bom))
            encoding = Encoding.UTF7;

        return encoding;
    }

    private Encoding DetectIn7Discendency(Stream stream)
    {
        // UTF-32 is tested before UTF-16 because little-endian UTF-32 text with spaces also
        // contains (32, 0) pairs.
        if (DetectUtf32Null(stream, true))
        {
            return Encoding.UTF32;
        }
        else if (DetectUtf32Null(stream, false))
        {
            // This is big-endian UTF-32 with a byte order mark.
            return new UTF32Encoding(true, true);
        }
        else if (DetectUtf16Null(stream, false))
        {
            return Encoding.Unicode;
        }
        else if (DetectUtf16Null(stream, true))
        {
            return Encoding.BigEndianUnicode;
        }
        else if (DetectUtf8NoBom(stream))
        {
            // UTF-8 No BOM
            return Encoding.UTF8;
        }
        else if (DetectFromStream(stream))
        {
            // Reached only when no zero byte appears in the sample; a sample that has zeros but
            // fits no pattern gives null.
            return GetDefaultEncoding();
        }
        else
        {
            return null;
        }
    }
}
