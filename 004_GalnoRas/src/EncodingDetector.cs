using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Detects a stream's encoding from its byte order mark, and optionally from content heuristics. It
/// returns null when nothing matches. The stream must be seekable with a known Length, and its
/// position is left wherever the last check stopped.
/// </summary>
internal sealed class EncodingDetector
{
    private readonly int _maxEncodingPreambleLength;
    private readonly Encoding _defaultAnsiEncoding;
    private readonly List<Encoding> _unicodeEncodings;

    public EncodingDetector(Encoding defaultAnsiEncoding)
    {
        if (defaultAnsiEncoding == null) throw new ArgumentNullException("defaultAnsiEncoding");

        _defaultAnsiEncoding = defaultAnsiEncoding;
        _unicodeEncodings = new List<Encoding>();
        // encodings whose preamble begins with the preamble of another encoding must be listed first
        _unicodeEncodings.Add(Encoding.UTF32);
        // Big-endian UTF-32 that emits a preamble, so GetPreamble yields 00 00 FE FF and can be
        // matched.
        _unicodeEncodings.Add(new UTF32Encoding(true, true));
        _unicodeEncodings.Add(Encoding.BigEndianUnicode);
        _unicodeEncodings.Add(Encoding.Unicode);
        _unicodeEncodings.Add(Encoding.UTF8);

        // determine the longest preamble
        int maxLength = 5;
        // The start value of 5 keeps the buffer long enough for the UTF-7 check, which reads
        // bytes[4], even when every preamble is shorter.
        foreach (var encoding in _unicodeEncodings)
        {
            int length = encoding.GetPreamble().Length;
            if (length > maxLength) maxLength = length;
        }
        _maxEncodingPreambleLength = maxLength;
    }

    public Encoding GetDefaultEncoding()
    {
        return this._defaultAnsiEncoding;
    }

    public Encoding DetectEncoding(Stream stream)
    {
        return this.DetectEncodingFromStream(stream, false);
    }

    /// <summary>
    /// With detect false, only byte order marks are recognized. With detect true, content
    /// heuristics run when no mark matched.
    /// </summary>
    public Encoding DetectEncodingFromStream(Stream stream, bool detect)
    {
        if (stream == null) throw new ArgumentNullException("stream");
        var source = stream;
        // An empty stream is rejected here, before any check reads from it.
        if (source.Length == 0) throw new InvalidOperationException("Stream can't be empty.");

        // check preambles and short charsets
        var result = this.DetectByPreamble(source);
        // try detect ANSI or UTF8
        if (result == null && detect) result = this.DetectByContent(source);
        return result;
    }

    /// <summary>
    /// ReadByte gives -1 past the end, so a stream shorter than a preamble never matches it.
    /// </summary>
    private static bool MatchesPreamble(byte[] data, int[] expected, int length)
    {
        if (data.Length < length || expected.Length < length) return false;
        for (int i = 0; i < length; i++)
        {
            if (data[i] != expected[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Validates the stream as a BOM-less 32-bit (utf-32) encoding.
    /// </summary>
    /// <param name="stream">Any stream.</param>
    /// <param name="littleEndian">True to check the little-endian layout, false to check the big-endian layout.</param>
    private static bool IsUtf32(Stream stream, bool littleEndian)
    {
        stream.Seek(0, SeekOrigin.Begin);
        // the scanning area
        int length = (int)Math.Min(64, stream.Length);
        // Checks whole 4-byte units within the first 64 bytes, so at most 16 code units.
        for (int i = 0; i < length; i += 4)
        {
            if (littleEndian)
            {
                stream.ReadByte();
                stream.ReadByte();

                // the plane byte of a utf-32 code unit never exceeds 16
                if (stream.ReadByte() > 16 || stream.ReadByte() != 0) return false;
            }
            else
            {
                // the plane byte of a utf-32 code unit never exceeds 16
                if (stream.ReadByte() != 0 || stream.ReadByte() > 16) return false;

                stream.ReadByte();
                stream.ReadByte();
            }
        }
        return true;
    }

    /// <summary>
    /// Validates the stream as a BOM-less 16-bit (utf-16) encoding.
    /// </summary>
    /// <param name="stream">Any stream.</param>
    /// <param name="bigEndian">True to check the big-endian layout, false to check the little-endian layout.</param>
    private static bool IsUtf16(Stream stream, bool bigEndian)
    {
        stream.Seek(0, SeekOrigin.Begin);
        // the scanning area.
        int length = (int)Math.Min(1024, stream.Length);
        int i = 0;
        int[] temp = new int[2];
        int[] checks = new int[2];

        // Each pass consumes two bytes, so up to 1024 pairs are read. Pairs past the end read -1
        // and count no space.
        for (; i < length; i++)
        {
            temp[0] = stream.ReadByte();
            temp[1] = stream.ReadByte();
            // count spaces written as little-endian (20 00) and big-endian (00 20) pairs
            CountSpaces(temp, ref checks[1], ref checks[0]);
        }

        // Little-endian needs at least one 20 00 pair and no 00 20 pair; big-endian needs the
        // reverse. Text without spaces fails both.
        return ((bigEndian && IndexOfSinglePositive(checks) == 0 && IndexOfSingleZero(checks) == 1) || (!bigEndian && IndexOfSinglePositive(checks) == 1 && IndexOfSingleZero(checks) == 0));
    }

    /// <summary>
    /// Returns the index of the only element with value 0, or -1 if there is none or more than one.
    /// </summary>
    private static int IndexOfSingleZero(int[] array)
    {
        int index = -1;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == 0)
            {
                if (index == -1) index = i;
                else return -1;
            }
        }
        return index;
    }

    /// <summary>
    /// Returns the index of the only element above zero, or -1 if there is none or more than one.
    /// For example, {3, 0} gives 0 and {3, 2} gives -1.
    /// </summary>
    private static int IndexOfSinglePositive(int[] array)
    {
        int index = -1;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] > 0)
            {
                if (index == -1) index = i;
                else return -1;
            }
        }
        return index;
    }

    private static void CountSpaces(int[] input, ref int littleEndianCount, ref int bigEndianCount)
    {
        // 32 is the space character. One pair can match at most one byte order.
        if (input[0] == 32 && input[1] == 0)
        {
            littleEndianCount = littleEndianCount + 1;
        }

        if (input[0] == 0 && input[1] == 32) bigEndianCount = bigEndianCount + 1;
    }

    /// <summary>
    /// Attempts to determine the <see cref="Encoding"/> of the data within the given <see cref="Stream"/> by verifying whether 
    /// data has been encoded as UTF-8.
    /// </summary>
    /// <param name="stream">Data stream.</param>
    /// <returns>True if the stream encoding is UTF-8.</returns>
    private static bool IsUtf8(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        // the scanning area
        int length = (int)Math.Min(1024, stream.Length);
        // i counts bytes consumed. A lead byte of 226 (E2) takes two trailing bytes, so i advances
        // by 3.
        for (int i = 0; i < length;)
        {
            // retrieve the number of trailing bytes. it must be in the range 0-3
            int size = GetUtf8TrailingByteCount(stream.ReadByte());
            // out of range
            if (size == -1)
            {
                // it is impossible to be utf8
                return false;
            }
            // single-byte definition
            else if (size == 0) ;
            else
            {
                // determine size
                for (int n = 0; n < size; n++)
                {
                    int temp = stream.ReadByte();

                    // NOTE:
                    // second byte in multi-byte char must be between 80 and BF (128 and 191)
                    if (256 > temp && (temp < 128 || temp > 191)) return false;
                }
            }
            i += size + 1;
        }
        return true;
    }

    /// <summary>
    /// If value was not between 0 and 244, or is a continuation byte (128-191), -1 is returned.
    /// </summary>
    /// <param name="value">Value to retrieve length for.</param>
    /// <returns>Returns length, -1 if value was out of range.</returns>
    private static int GetUtf8TrailingByteCount(int value)
    {
        // The -1 that ReadByte returns at end of stream also maps to -1 here.
        var byt = 0;
        // NOTE
        // value beyond these ranges are considered to be out of range
        if (value < 0 || value > 244) byt = -1;
        // single byte
        else if (value <= 127) byt = 0;
        // continuation byte, which cannot start a sequence
        else if (value <= 191) byt = -1;
        // two-byte sequence
        else if (value <= 223) byt = 1;
        // three-byte sequence
        else if (value <= 239) byt = 2;
        // four-byte sequence
        else byt = 3;

        return byt;
    }

    /// <summary>
    /// Validates the stream as an ANSI <see cref="Encoding"/> without a BOM.
    /// </summary>
    /// <remarks>
    /// A stream that contains any zero values is neither ascii nor ansi.
    /// </remarks>
    private static bool IsAnsi(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        // the scanning area
        int length = (int)Math.Min(1024, stream.Length);
        // Only the first 1024 bytes are inspected.
        for (int i = 0; i < length; i++)
        {
            var value = stream.ReadByte();
            if (value == 0) return false;
        }
        return true;
    }

    /// <summary>
    /// bytes must hold at least five elements; the constructor's minimum buffer length of 5
    /// guarantees this.
    /// </summary>
    private static bool IsUtf7Preamble(int[] bytes)
    {
        // [3 bytes] 2B 2F 76 followed by 38, 39, 2B or 2F (UTF-7)
        bool hasPrefix = bytes[0] == 0x2B && bytes[1] == 0x2F && bytes[2] == 0x76;
        bool hasSuffix = bytes[3] == 0x38 || bytes[3] == 0x39 || bytes[3] == 0x2B || bytes[3] == 0x2F;
        bool hasTerminator = false;
        if (bytes[3] == 0x38)
        {
            hasTerminator = bytes[4] == 0x2D;
        }

        if (!hasPrefix) return false;
        return hasSuffix || hasTerminator;
    }

    /// <summary>
    /// Returns the first listed encoding whose whole preamble equals the start of value, so list
    /// order decides between overlapping marks.
    /// </summary>
    private Encoding FindPreambleEncoding(int[] value)
    {
        Encoding encoding = null;
        byte[] bom;

        // step 1:
        // check all unicode encodings to see if any uses
        // that preamble
        // note that since the list is ordered by byte
        // order mark length, encodings containing
        // the bomLength (found here) as a shorter bom
        // will not be accidentally matched
        foreach (var candidate in _unicodeEncodings)
        {
            encoding = candidate;
            byte[] preamble = encoding.GetPreamble();
            bom = preamble;

            if (MatchesPreamble(bom, value, bom.Length)) return encoding;
        }
        return null;
    }

    private Encoding DetectByPreamble(Stream s)
    {
        s.Seek(0, SeekOrigin.Begin);

        // If the stream is shorter than the buffer, the missing slots hold -1.
        int[] bytesToCheck = new int[_maxEncodingPreambleLength];
        for (int i = 0; i < bytesToCheck.Length; i++)
        {
            bytesToCheck[i] = s.ReadByte();
        }

        // check for preamble based encodings
        var retVal = this.FindPreambleEncoding(bytesToCheck);
        // UTF-7 is tested only after no Unicode preamble matched.
        if (retVal == null && IsUtf7Preamble(bytesToCheck)) retVal = Encoding.UTF7;

        return retVal;
    }

    private Encoding DetectByContent(Stream stream)
    {
        // UTF-32 is tested before UTF-16 because UTF-32 text with spaces also has 20 00 pairs.
        // UTF-8 is tested before ANSI because zero-free ASCII passes both, so plain ASCII comes
        // back as UTF-8.
        Encoding retVal = null;
        // try detect utf-32
        if (IsUtf32(stream, true)) retVal = Encoding.UTF32;
        else if (IsUtf32(stream, false)) retVal = new UTF32Encoding(true, true);

        // try detect utf-16
        else if (IsUtf16(stream, false)) retVal = Encoding.Unicode;
        else if (IsUtf16(stream, true)) retVal = Encoding.BigEndianUnicode;

        // try detect utf-8
        else if (IsUtf8(stream)) retVal = Encoding.UTF8;
        // try detect ansi (i.e. single-byte)
        else if (IsAnsi(stream)) retVal = this.GetDefaultEncoding();
        return retVal;
    }
}
