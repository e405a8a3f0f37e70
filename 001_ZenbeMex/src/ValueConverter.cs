/// <summary>
/// Static helpers for a JSON-style reader. They map token kinds, count newlines in a byte range,
/// recognise special floating-point literals and turn escaped UTF-8 byte strings into raw bytes.
/// The three unescape entry points differ only in how they find the first backslash before handing
/// off to TryUnescapeCore. That method decodes each escape and then copies the literal run up to
/// the next backslash, until the source ends or the destination is full.
/// </summary>
internal static class ValueConverter {
    /// <summary>
    /// No byte-order mark is emitted. The second argument makes decoding throw on invalid byte
    /// sequences instead of substituting a replacement character.
    /// </summary>
    public static readonly System.Text.UTF8Encoding StrictUtf8 = new System.Text.UTF8Encoding(false, true);

    public static bool ContainsLiteral(this ItemList<char> text) {
        return FontResolver.IndexOfAny<char>(text, FontResolver.AsSpan(StringTable2.Lookup(-2077858074))) >= 0;
    }

    /// <summary>
    /// Returns the number of newline bytes (10) and the index of the last one. For "a\nb\nc" the
    /// last newline is at 3, and the slice before it holds one more newline, giving (2, 3). With no
    /// newline the result is (0, -1).
    /// </summary>
    public static Pair3<int, int> GetLineInfo(ItemList<byte> data) {
        int lastNewLine = FontResolver.LastIndexOf<byte>(data, 10);
        int lineCount = 0;
        if (lastNewLine >= 0) {
            lineCount = 1;
            // Cutting the data at the last newline means the loop counts only the earlier
            // newlines. The last one is already counted by the starting value of 1.
            data = data.Slice(0, lastNewLine);
            int next;
            for (; (next = FontResolver.IndexOf<byte>(data, 10)) >= 0; data = data.Slice(next + 1)) {
                lineCount++;
            }
        }
        return new Pair3<int, int>(lineCount, lastNewLine);
    }

    internal static JsonTokenType ToValueKind(this ValueKind2 kind) {
        switch (kind) {
            case ValueKind2.None:
                return JsonTokenType.Undefined;
            case ValueKind2.StartArray:
                return JsonTokenType.Array;
            case ValueKind2.StartObject:
                return JsonTokenType.Object;
            case ValueKind2.String:
            case ValueKind2.Number:
            case ValueKind2.True:
            case ValueKind2.False:
            case ValueKind2.Null:
                // These five kinds sit exactly 4 above their JsonTokenType counterparts, so
                // subtracting 4 maps them all at once.
                return (JsonTokenType)(byte)((byte)kind - 4);
            default:
                return JsonTokenType.Undefined;
        }
    }

    public static bool IsScalarToken(ValueKind2 kind) {
        // Subtracting 7 as a byte wraps smaller values around to large numbers, so a single
        // comparison accepts only kind values 7 through 11.
        return (byte)((byte)kind - 7) <= 4;
    }

    public static bool IsWhitespace(byte value) {
        return WhitespaceChecker.IsWhitespace(value);
    }

    public static bool TryParseSpecialFloat(ItemList<byte> data, out float value) {
        // The length test filters cheaply before the byte comparison. Only an exact byte match
        // sets a special value; anything else returns false with value set to 0.
        if (data.GetLength() == 3) {
            if (FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetNaN())) {
                value = float.NaN;
                return true;
            }
        }
        else if (data.GetLength() == 8) {
            if (FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetPositiveInfinity())) {
                value = float.PositiveInfinity;
                return true;
            }
        }
        else if (data.GetLength() == 9 && FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetNegativeInfinity())) {
            value = float.NegativeInfinity;
            return true;
        }
        value = 0f;
        return false;
    }

    public static bool TryParseSpecialDouble(ItemList<byte> data, out double value) {
        if (data.GetLength() == 3) {
            if (FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetNaN())) {
                value = double.NaN;
                return true;
            }
        }
        else if (data.GetLength() == 8) {
            if (FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetPositiveInfinity())) {
                value = double.PositiveInfinity;
                return true;
            }
        }
        else if (data.GetLength() == 9 && FontResolver.SequenceEqual<byte>(data, Utf8Literals.GetNegativeInfinity())) {
            value = double.NegativeInfinity;
            return true;
        }
        value = 0d;
        return false;
    }

    public static bool TryToArray(SpanView<byte> data, [NotNullWhen2(true)]out byte[] result) {
        int written;
        // Any status other than the default means decoding failed, so result is null. On success
        // only the first written bytes of the decoded span are copied out.
        if (EncodingUtils.DecodeInPlace(data, out written) != default) {
            result = null;
            return false;
        }
        result = data.Slice(0, written).ToArray();
        return true;
    }

    internal static void UnescapeFirst(ItemList<byte> source, SpanView<byte> destination, out int written) {
        int index = FontResolver.IndexOf<byte>(source, 92);
        TryUnescapeCore(source, destination, index, out written);
    }

    internal static void UnescapeFrom(ItemList<byte> source, SpanView<byte> destination, int index, out int written) {
        TryUnescapeCore(source, destination, index, out written);
    }

    internal static bool TryUnescape(ItemList<byte> source, SpanView<byte> destination, out int written) {
        int index = FontResolver.IndexOf<byte>(source, 92);
        return TryUnescapeCore(source, destination, index, out written);
    }

    /// <summary>
    /// index must be the position of the first backslash in source. The bytes before it are copied
    /// unchanged, and then each escape is decoded in turn. Returns false when destination runs out
    /// of room, leaving written at the bytes produced so far. Malformed surrogate pairs throw
    /// through Diagnostics2 instead of returning false.
    /// </summary>
    private static bool TryUnescapeCore(ItemList<byte> source, SpanView<byte> destination, int index, out int written) {
        if (!source.Slice(0, index).TryCopyTo(destination)) {
            written = 0;
            return false;
        }
        written = index;
        while (true) {
            if (written == destination.Length()) {
                return false;
            }
            // Advances from the backslash to the escape letter. The simple escapes for quote, n,
            // r, backslash, slash, t, b and f each map to one byte.
            byte escaped = source[++index];
            switch (escaped) {
                case 34:
                    destination[written++] = 34;
                    break;
                case 110:
                    destination[written++] = 10;
                    break;
                case 114:
                    destination[written++] = 13;
                    break;
                case 92:
                    destination[written++] = 92;
                    break;
                case 47:
                    destination[written++] = 47;
                    break;
                case 116:
                    destination[written++] = 9;
                    break;
                case 98:
                    destination[written++] = 8;
                    break;
                case 102:
                    destination[written++] = 12;
                    break;
                default:
                    int codePoint, consumed;
                    // Any other letter is read as u, followed by four hexadecimal digits parsed
                    // with the 'x' format. index then moves to the last of those digits.
                    CalendarTables.TryParse(source.Slice(index + 1, 4), out codePoint, out consumed, 'x');
                    index += 4;
                    // A value from 55296 to 57343 is a UTF-16 surrogate. Only a high surrogate
                    // (below 56320) may appear first, and it must be followed directly by a
                    // backslash, a 'u' and four more hex digits.
                    if (BitArrayUtil.IsInRange((uint)codePoint, 55296u, 57343u)) {
                        if (codePoint >= 56320) {
                            Diagnostics2.ThrowInvalidSurrogate(codePoint);
                        }
                        if (source.GetLength() < index + 7 || source[index + 1] != 92 || source[index + 2] != 117) {
                            Diagnostics2.ThrowMissingLowSurrogate();
                        }
                        int lowSurrogate;
                        CalendarTables.TryParse(source.Slice(index + 3, 4), out lowSurrogate, out consumed, 'x');
                        index += 6;
                        if (!BitArrayUtil.IsInRange((uint)lowSurrogate, 56320u, 57343u)) {
                            Diagnostics2.ThrowInvalidSurrogate(lowSurrogate);
                        }
                        codePoint = 1024 * (codePoint - 55296) + (lowSurrogate - 56320) + 65536;
                    }
                    int encoded;
                    if (!TryEncodeUtf8((uint)codePoint, destination.Slice(written), out encoded)) {
                        return false;
                    }
                    written += encoded;
                    break;
            }
            // Steps past the last byte of the escape. Reaching the end of source here means the
            // whole input has been decoded.
            if (++index == source.GetLength()) {
                break;
            }
            if (source[index] != 92) {
                ItemList<byte> remaining = source.Slice(index);
                int runLength = FontResolver.IndexOf<byte>(remaining, 92);
                if (runLength < 0) {
                    runLength = remaining.GetLength();
                }
                // Checks room for the whole literal run before copying. Runs of one to three bytes
                // are copied byte by byte, and longer runs use one slice copy.
                if ((uint)(written + runLength) >= (uint)destination.Length()) {
                    return false;
                }
                switch (runLength) {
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
                        remaining.Slice(0, runLength).CopyTo(destination.Slice(written));
                        written += runLength;
                        index += runLength;
                        break;
                }
                if (index == source.GetLength()) {
                    break;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Standard UTF-8 encoding with 1 to 4 bytes, chosen by the size of the code point. For 233 the
    /// bytes are 192|3 = 195 and 128|41 = 169. Returns false with written 0 when destination is
    /// shorter than the needed length.
    /// </summary>
    private static bool TryEncodeUtf8(uint codePoint, SpanView<byte> destination, out int written) {
        if (codePoint < 128u) {
            if ((uint)destination.Length() < 1u) {
                written = 0;
                return false;
            }
            destination[0] = (byte)codePoint;
            written = 1;
        }
        else if (codePoint < 2048u) {
            if ((uint)destination.Length() < 2u) {
                written = 0;
                return false;
            }
            destination[0] = (byte)(192u | codePoint >> 6);
            destination[1] = (byte)(128u | codePoint & 63u);
            written = 2;
        }
        else if (codePoint < 65536u) {
            if ((uint)destination.Length() < 3u) {
                written = 0;
                return false;
            }
            destination[0] = (byte)(224u | codePoint >> 12);
            destination[1] = (byte)(128u | codePoint >> 6 & 63u);
            destination[2] = (byte)(128u | codePoint & 63u);
            written = 3;
        }
        else {
            if ((uint)destination.Length() < 4u) {
                written = 0;
                return false;
            }
            destination[0] = (byte)(240u | codePoint >> 18);
            destination[1] = (byte)(128u | codePoint >> 12 & 63u);
            destination[2] = (byte)(128u | codePoint >> 6 & 63u);
            destination[3] = (byte)(128u | codePoint & 63u);
            written = 4;
        }
        return true;
    }
}
