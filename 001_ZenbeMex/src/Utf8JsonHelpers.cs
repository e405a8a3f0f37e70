/*
 * Byte-level helpers for a JSON-style UTF-8 reader: a strict encoding, delimiter and line
 * searches, token-kind mapping, special floating-point literals, a length-reporting decode, and
 * backslash unescaping into a destination span. Unescaping first copies the bytes before the first
 * backslash. It then alternates between decoding one escape and bulk-copying the literal run up to
 * the next backslash, re-encoding hex escapes, including surrogate pairs, through TryEncodeUtf8. A
 * destination that is too small makes the writers return false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal static class Utf8JsonHelpers
{
    /// <summary>
    /// No byte-order mark is emitted, and invalid bytes throw instead of being replaced.
    /// </summary>
    public static readonly UTF8Encoding StrictUtf8 = new UTF8Encoding(false, true);

    public static bool ContainsDelimiter(this ByteSpan<char> text) => wsn.evyg(text, wsn.evxr(StringTable.cgza(1246180243))) >= 0;

    public static PairValue<int, int> GetLineInfo(ByteSpan<byte> data)
    {
        // When byte 10 is found, the count starts at 1 for it and adds each further byte 10 within
        // the first lastNewLine bytes, advancing past each hit. With none found, the result pairs
        // 0 with the negative index.
        int lastNewLine = wsn.evxz<byte>(data, 10);
        int lineCount = 0;
        if (lastNewLine >= 0)
        {
            lineCount = 1;
            data = data.erbh(0, lastNewLine);
            int index;
            while ((index = wsn.evxx<byte>(data, 10)) >= 0)
            {
                lineCount++;
                data = data.erbg(index + 1);
            }
        }
        return new PairValue<int, int>(lineCount, lastNewLine);
    }

    internal static qvv ToTokenType(this cti token)
    {
        switch (token)
        {
        case cti.None:
            return qvv.Undefined;
        case cti.StartArray:
            return qvv.Array;
        case cti.StartObject:
            return qvv.Object;
        case cti.String:
        case cti.Number:
        case cti.True:
        case cti.False:
        case cti.Null:
            // Relies on the five scalar cti members sitting four above their qvv counterparts, in
            // the same order.
            return (qvv)(token - 4);
        default:
            return qvv.Undefined;
        }
    }

    /// <summary>
    /// The byte subtraction wraps, so only token values 7 to 11 pass: 6 becomes 255 and fails,
    /// while 11 becomes 4 and passes.
    /// </summary>
    public static bool IsContainerToken(cti token) => (byte)((byte)token - 7) <= 4;

    public static bool IsWhitespaceByte(byte value) => tm.yvl(value);

    public static bool TryParseFloat(ByteSpan<byte> data, out float value)
    {
        // Only the three special literals are recognised, each by exact length and bytes. Any
        // other input, ordinary numbers included, yields 0 and false.
        if (data.eray() == 3)
        {
            if (wsn.evyn(data, hdz.bqit()))
            {
                value = float.NaN;
                return true;
            }
        }
        else if (data.eray() == 8)
        {
            if (wsn.evyn(data, hdz.bqiu()))
            {
                value = float.PositiveInfinity;
                return true;
            }
        }
        else if (data.eray() == 9 && wsn.evyn(data, hdz.bqiv()))
        {
            value = float.NegativeInfinity;
            return true;
        }
        value = 0.0f;
        return false;
    }

    public static bool TryParseDouble(ByteSpan<byte> data, out double value)
    {
        // Same checks as TryParseFloat, producing the double forms.
        if (data.eray() == 3)
        {
            if (wsn.evyn(data, hdz.bqit()))
            {
                value = double.NaN;
                return true;
            }
        }
        else if (data.eray() == 8)
        {
            if (wsn.evyn(data, hdz.bqiu()))
            {
                value = double.PositiveInfinity;
                return true;
            }
        }
        else if (data.eray() == 9 && wsn.evyn(data, hdz.bqiv()))
        {
            value = double.NegativeInfinity;
            return true;
        }
        value = 0.0;
        return false;
    }

    public static bool TryDecodeBase64(ElementSpan<byte> data, [lrm(true)] out byte[] decoded)
    {
        int length;
        // A non-zero status from oys.dgvw means failure. Otherwise the first length bytes of data
        // are returned as a new array.
        if (oys.dgvw(data, out length) != 0)
        {
            decoded = null;
            return false;
        }
        decoded = data.Slice(0, length).ToArray();
        return true;
    }

    internal static void Unescape(ByteSpan<byte> source, ElementSpan<byte> destination, out int written)
    {
        // 92 is the backslash. The caller must supply a source containing one, since its index
        // marks where unescaping begins. The success result is discarded here.
        int index = wsn.evxx<byte>(source, 92);
        TryUnescapeFrom(source, destination, index, out written);
    }

    internal static void UnescapeFrom(ByteSpan<byte> source, ElementSpan<byte> destination, int index, out int written)
    {
        TryUnescapeFrom(source, destination, index, out written);
    }

    internal static bool TryUnescape(ByteSpan<byte> source, ElementSpan<byte> destination, out int written)
    {
        int index = wsn.evxx<byte>(source, 92);
        return TryUnescapeFrom(source, destination, index, out written);
    }

    private static bool TryUnescapeFrom(ByteSpan<byte> source, ElementSpan<byte> destination, int index, out int written)
    {
        // Bytes before the first backslash are copied unchanged. If they do not fit, nothing
        // counts as written.
        if (!source.erbh(0, index).erbf(destination))
        {
            written = 0;
            return false;
        }
        written = index;
        while (true)
        {
            // Every escape writes at least one byte, so a full destination fails before decoding.
            if (written == destination.GetLength())
            {
                return false;
            }
            // Moves past the backslash to the escape letter. The cases below map the quote, slash
            // and backslash to themselves, and b, f, n, r and t to their control bytes.
            byte escaped = source[++index];
            switch (escaped)
            {
            case 34:
                destination[written++] = 34;
                break;
            case 47:
                destination[written++] = 47;
                break;
            case 92:
                destination[written++] = 92;
                break;
            case 98:
                destination[written++] = 8;
                break;
            case 102:
                destination[written++] = 12;
                break;
            case 110:
                destination[written++] = 10;
                break;
            case 114:
                destination[written++] = 13;
                break;
            case 116:
                destination[written++] = 9;
                break;
            default:
                int codePoint;
                int consumed;
                // Any other letter is handled as the hex form: four hex digits follow, and index
                // then sits on the last of them.
                IntegerParser.arhf(source.erbh(index + 1, 4), out codePoint, out consumed, 'x');
                index += 4;
                // 55296 to 57343 is the surrogate range. A low surrogate on its own, 56320 or
                // above, is rejected through StackChecker.epiy. A high surrogate must be followed
                // by another backslash-u escape with four digits.
                if (pst.dlua((uint)codePoint, 55296u, 57343u))
                {
                    if (codePoint >= 56320)
                    {
                        StackChecker.epiy(codePoint);
                    }
                    if (source.eray() < index + 7 || source[index + 1] != 92 || source[index + 2] != 117)
                    {
                        StackChecker.epix();
                    }
                    int lowSurrogate;
                    IntegerParser.arhf(source.erbh(index + 3, 4), out lowSurrogate, out consumed, 'x');
                    index += 6;
                    if (!pst.dlua((uint)lowSurrogate, 56320u, 57343u))
                    {
                        StackChecker.epiy(lowSurrogate);
                    }
                    // A pair combines into one code point: 55357 and 56832 give 1024 * 61 + 512 +
                    // 65536 = 128512.
                    codePoint = 1024 * (codePoint - 55296) + (lowSurrogate - 56320) + 65536;
                }
                int encoded;
                if (!TryEncodeUtf8((uint)codePoint, destination.Slice(written), out encoded))
                {
                    return false;
                }
                written += encoded;
                break;
            }
            // Steps past the last consumed byte; running out of source here ends successfully.
            if (++index == source.eray())
            {
                return true;
            }
            if (source[index] != 92)
            {
                ByteSpan<byte> rest = source.erbg(index);
                int runLength = wsn.evxx<byte>(rest, 92);
                // With no further backslash, the run is the whole remainder.
                if (runLength < 0)
                {
                    runLength = rest.eray();
                }
                // The run must leave at least one free byte after it, so a run that exactly fills
                // the destination also fails.
                if ((uint)(written + runLength) >= (uint)destination.GetLength())
                {
                    return false;
                }
                // Runs of one to three bytes are copied byte by byte; longer runs use a span copy.
                switch (runLength)
                {
                case 1:
                    destination[written++] = source[index++];
                    break;
                case 2:
                    destination[written++] = source[index++];
                    destination[written++] = source[index++];
                    break;
                case 3:
                    destination[written++] = source[index++];
                    destination[written++] = source[index++];
                    destination[written++] = source[index++];
                    break;
                default:
                    rest.erbh(0, runLength).erbe(destination.Slice(written));
                    written += runLength;
                    index += runLength;
                    break;
                }
                if (index == source.eray())
                {
                    return true;
                }
            }
        }
    }

    private static bool TryEncodeUtf8(uint codePoint, ElementSpan<byte> destination, out int written)
    {
        // Writes the one- to four-byte UTF-8 form; 233 becomes 195, 169. A destination shorter
        // than the needed form fails with written 0.
        if (codePoint < 128U)
        {
            if (destination.GetLength() < 1)
            {
                written = 0;
                return false;
            }
            destination[0] = (byte)codePoint;
            written = 1;
        }
        else if (codePoint < 2048U)
        {
            if (destination.GetLength() < 2)
            {
                written = 0;
                return false;
            }
            destination[0] = (byte)(192U | codePoint >> 6);
            destination[1] = (byte)(128U | codePoint & 63U);
            written = 2;
        }
        else if (codePoint < 65536U)
        {
            if (destination.GetLength() < 3)
            {
                written = 0;
                return false;
            }
            destination[0] = (byte)(224U | codePoint >> 12);
            destination[1] = (byte)(128U | codePoint >> 6 & 63U);
            destination[2] = (byte)(128U | codePoint & 63U);
            written = 3;
        }
        else
        {
            if (destination.GetLength() < 4)
            {
                written = 0;
                return false;
            }
            destination[0] = (byte)(240U | codePoint >> 18);
            destination[1] = (byte)(128U | codePoint >> 12 & 63U);
            destination[2] = (byte)(128U | codePoint >> 6 & 63U);
            destination[3] = (byte)(128U | codePoint & 63U);
            written = 4;
        }
        return true;
    }

    /// <summary>
    /// Views the data as ulong words through apy.aeqs and stops at the first non-zero word. The
    /// offset is the word index times 8 plus the lowest set byte inside that word, which matches
    /// byte order on little-endian layouts.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int FindFirstNonZeroByte(onf<byte> data)
    {
        onf<ulong> words = apy.aeqs(data);
        ulong word = 0;
        int index;
        for (index = 0; index < onf<ulong>.dduw(); ++index)
        {
            word = words[index];
            if (word != 0UL)
            {
                break;
            }
        }
        return index * 8 + GetLowestSetByteIndex(word);
    }

    /// <summary>
    /// value ^ (value - 1) sets every bit up to the lowest set bit, and the multiply-and-shift
    /// turns that mask into a byte index. For example, 0x100 gives 0x1FF; times the constant and
    /// shifted right by 57, that is 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetLowestSetByteIndex(ulong value) => (int)((value ^ value - 1UL) * 283686952306184UL >> 57);
}
