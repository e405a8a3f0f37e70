/*
 * Copies text from input to output, writing each character or code point either as it is or as a
 * mapped form. A character set built in the constructor decides which values pass through
 * unchanged. A precomputed table built from that set gives packed byte output for single chars or
 * bytes. Any other value goes to the SequenceScanner, which writes its own form. The two
 * EncodeBytes overloads report how much input they consumed, how much output they wrote, and why
 * they stopped. The DecodedLength overloads find how long a prefix contains only allowed values.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed partial class TextEncoder2
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private void CheckType()
        {
            _ = (GetType() == typeof(TextEncoder2));
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        private unsafe partial struct Buffer16Holder
        {
            /// <summary>
            /// A 16-byte inline buffer filled by clgv from the character set.
            /// </summary>
            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private fixed byte _bytes[16];
        }

        private unsafe partial struct Buffer1024Holder
        {
            /// <summary>
            /// 128 ulongs, 1024 bytes inline, filled by clgy from the set and the scanner, and
            /// probed per input unit in EncodeBytes.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private fixed ulong _bits[128];
        }

        private readonly TextEncoder2.Buffer16Holder _smallBuffer;
        private readonly TextEncoder2.Buffer1024Holder _bitmap;
        private readonly bis _charSet;
        private readonly SequenceScanner _scanner;

        /// <summary>
        /// The set must be complete before the table and buffer are filled from it, so the chars
        /// are added first and clgy and clgv run last.
        /// </summary>
        internal TextEncoder2(SequenceScanner completePropSet, in bis additionalSet, bool includeDefaults = true, ItemList<char> additionalChars = default)
        {
            _scanner = completePropSet;

            _charSet = additionalSet;
            _charSet.ajps();
            if (includeDefaults)
            {
                _charSet.ajpr();
            }

            for (int i = 0; i < additionalChars.GetLength(); i++)
            {
                char c = additionalChars[i];
                _charSet.ajps(c);
            }

            // Built after every change to _charSet, so the table matches the final set.
            _bitmap.clgy(in _charSet, completePropSet);
            _smallBuffer.clgv(in _charSet);
        }

        /// <summary>
        /// Forwards to DecodedLength, so it returns the index of the first character not in the
        /// set, or -1 when all pass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe int IndexOfPointer(char* ptr, int length)
        {
            return DecodedLength(new ItemList<char>(ptr, length));
        }

        /// <summary>
        /// A code point in the set is written as one char, but only if output has room. An empty
        /// output falls through to return false with numChars 0. Other code points are written by
        /// the scanner, and a negative result also means failure.
        /// </summary>
        public unsafe bool EncodeCodePoint(int original, char* ptr, int length, out int numChars)
        {
            SpanView<char> output = new SpanView<char>(ptr, length);
            if (_charSet.ajpr((uint) original))
            {
                if (!output.IsEmpty())
                {
                    output[0] = (char) original;
                    numChars = 1;
                    return true;
                }
            }
            else
            {
                int result = _scanner.ReadByteRun(new CodePoint(original), output);
                if (result >= 0)
                {
                    numChars = result;
                    return true;
                }
            }

            numChars = 0;
            return false;
        }

        /// <summary>
        /// Converts until input ends or output is full. inEaten and outWritten report progress, so
        /// a caller can resume after DestinationTooSmall or NeedMoreData.
        /// </summary>
        public DecodeStatus EncodeBytes(ItemList<char> input, SpanView<char> output, out int inEaten, out int outWritten, bool from8to16)
        {
            CheckType();

            int utf8Index = 0;
            int charIndex = 0;
            DecodeStatus status = DecodeStatus.Done;
            while (RangeChecks.IsIndexInRange(input, utf8Index))
            {
                char c = input[utf8Index];

                ulong unary;
                // When the table has an entry, unary holds output chars packed one per byte,
                // ending at the first zero byte.
                if (_bitmap.clgy((uint) c, out unary))
                {
                    if (!RangeChecks.IsIndexInBuffer(output, charIndex))
                    {
                        status = DecodeStatus.DestinationTooSmall;
                        break;
                    }

                    output[charIndex] = (char) (byte) unary;
                    // If the second byte is zero the entry is a single char. For unary 0x4241 the
                    // loop below writes 0x41 then 0x42.
                    if (((uint) unary & 0xFF00u) == 0u)
                    {
                        charIndex++;
                        utf8Index++;
                    }
                    else
                    {
                        unary >>= 8;
                        int i = charIndex + 1;
                        bool full = false;
                        do
                        {
                            if (!RangeChecks.IsIndexInBuffer(output, i))
                            {
                                full = true;
                                break;
                            }

                            output[i++] = (char) (byte) unary;
                            unary >>= 8;
                        } while ((byte) unary != 0);

                        if (full)
                        {
                            status = DecodeStatus.DestinationTooSmall;
                            break;
                        }

                        charIndex = i;
                        utf8Index++;
                    }

                    continue;
                }

                CodePoint unicodeCodePoint;
                bool checkDirect = true;
                // A lone surrogate has no code point by itself, so it is paired with the next char
                // when there is one.
                if (!CodePoint.TryFromChar(c, out unicodeCodePoint))
                {
                    int nextIndex = utf8Index + 1;
                    if (RangeChecks.IsIndexInRange(input, nextIndex))
                    {
                        if (!CodePoint.TryFromSurrogatePair(c, input[nextIndex], out unicodeCodePoint))
                        {
                            unicodeCodePoint = CodePoint.Replacement();
                            checkDirect = false;
                        }
                    }
                    else if (!from8to16 && char.IsHighSurrogate(c))
                    {
                        // At the end of input, outside from8to16 mode, a high surrogate may still
                        // be completed by a later call, so processing stops without consuming it.
                        status = DecodeStatus.NeedMoreData;
                        break;
                    }
                    else
                    {
                        unicodeCodePoint = CodePoint.Replacement();
                        checkDirect = false;
                    }
                }

                // The replacement value skips the direct path and always goes through the scanner.
                if (checkDirect && IsEncodable(unicodeCodePoint))
                {
                    int charsWritten;
                    if (!unicodeCodePoint.TryEncodeUtf16(output.Slice(charIndex), out charsWritten))
                    {
                        status = DecodeStatus.DestinationTooSmall;
                        break;
                    }

                    charIndex += charsWritten;
                    utf8Index += charsWritten;
                    continue;
                }

                // A negative result means the mapped form did not fit in the remaining output.
                int mappedResult = _scanner.ReadByteRun(unicodeCodePoint, output.Slice(charIndex));
                if (mappedResult < 0)
                {
                    status = DecodeStatus.DestinationTooSmall;
                    break;
                }

                charIndex += mappedResult;
                // Input advances by the UTF-16 length of the code point: two for a surrogate pair,
                // one otherwise.
                utf8Index += unicodeCodePoint.GetUtf16Length();
            }

            inEaten = utf8Index;
            outWritten = charIndex;
            return status;
        }

        /// <summary>
        /// Same structure as the char overload, but the input is decoded from bytes. The step size
        /// comes from bytesConsumed on the mapped path.
        /// </summary>
        public DecodeStatus EncodeBytes(ItemList<byte> input, SpanView<byte> output, out int inEaten, out int outWritten, bool from8to16)
        {
            CheckType();

            int utf8Index = 0;
            int unicodeIndex = 0;
            DecodeStatus status = DecodeStatus.Done;
            while (RangeChecks.IsIndexInRange(input, utf8Index))
            {
                uint utf8Char = input[utf8Index];
                ulong unary;
                if (_bitmap.clgy(utf8Char, out unary))
                {
                    // When avin accepts, the output index advances by the count held in the top
                    // byte of unary (unary >> 56).
                    if (RangeChecks.avin(output, unicodeIndex, unary))
                    {
                        unicodeIndex += (int) (unary >> 56);
                        utf8Index++;
                    }
                    else
                    {
                        // Otherwise the low bytes of unary are written one at a time until a zero
                        // byte. The do-while always writes at least one byte.
                        int i = unicodeIndex;
                        bool full = false;
                        do
                        {
                            if (!RangeChecks.IsIndexInBuffer(output, i))
                            {
                                full = true;
                                break;
                            }

                            output[i++] = (byte) unary;
                            unary >>= 8;
                        } while ((byte) unary != 0);

                        if (full)
                        {
                            status = DecodeStatus.DestinationTooSmall;
                            break;
                        }

                        unicodeIndex = i;
                        utf8Index++;
                    }

                    continue;
                }

                CodePoint utf8value;
                int bytesConsumed;
                DecodeStatus result = CodePoint.DecodeFromBytes(input.Slice(utf8Index), out utf8value, out bytesConsumed);
                // A decode failure other than an incomplete sequence at the end still goes on to
                // the scanner, with whatever value and length the decoder returned.
                if (result != DecodeStatus.Done)
                {
                    if (!from8to16 && result == DecodeStatus.NeedMoreData)
                    {
                        status = DecodeStatus.NeedMoreData;
                        break;
                    }
                }
                else if (IsEncodable(utf8value))
                {
                    int charsWritten;
                    if (!utf8value.TryEncodeUtf16(output.Slice(unicodeIndex), out charsWritten))
                    {
                        status = DecodeStatus.DestinationTooSmall;
                        break;
                    }

                    unicodeIndex += charsWritten;
                    utf8Index += charsWritten;
                    continue;
                }

                // Advances input by bytesConsumed from the decoder, so multi-byte sequences are
                // stepped over whole.
                int mappedValue = _scanner.ReadByteRun(utf8value, output.Slice(unicodeIndex));
                if (mappedValue < 0)
                {
                    status = DecodeStatus.DestinationTooSmall;
                    break;
                }

                unicodeIndex += mappedValue;
                utf8Index += bytesConsumed;
            }

            inEaten = utf8Index;
            outWritten = unicodeIndex;
            return status;
        }

        /// <summary>
        /// Returns how many bytes lead the input before the first one that stops the scan, or -1 if
        /// the whole input is accepted.
        /// </summary>
        public int DecodedLength(ItemList<byte> bytes)
        {
            int oldLength = bytes.GetLength();
            while (!bytes.IsEmpty())
            {
                CodePoint cp;
                int encodedLength;
                DecodeStatus status = CodePoint.DecodeFromBytes(bytes, out cp, out encodedLength);
                // Stops at a decode failure, at any sequence of 4 or more bytes, or at a code
                // point outside the set.
                if (status != DecodeStatus.Done || encodedLength >= 4 || !_charSet.ajpt((char) cp.AsInt()))
                {
                    break;
                }

                bytes = bytes.Slice(encodedLength);
            }

            // An empty input, or one consumed fully, gives -1.
            return !bytes.IsEmpty() ? (oldLength - bytes.GetLength()) : -1;
        }

        /// <summary>
        /// Returns the index of the first char not in the set, or -1 when every char is in it,
        /// including when the input is empty. For "ab&lt;" with '&lt;' excluded the result is 2.
        /// </summary>
        public unsafe int DecodedLength(ItemList<char> chars)
        {
            fixed (char* startPtr = &chars.bfbv())
            {
                int numChars = chars.GetLength();
                int index = 0;
                if (index < numChars)
                {
                    CheckType();

                    bool stopped = false;
                    // Checks blocks of 8 chars. The first miss inside a block fixes the index and
                    // skips the tail loop.
                    while (!stopped && numChars - index >= 8)
                    {
                        for (int offset = 0; offset < 8; offset++)
                        {
                            if (!_charSet.ajpt(startPtr[index + offset]))
                            {
                                index += offset;
                                stopped = true;
                                break;
                            }
                        }

                        if (!stopped)
                        {
                            index += 8;
                        }
                    }

                    while (!stopped && index < numChars)
                    {
                        if (!_charSet.ajpt(startPtr[index]))
                        {
                            break;
                        }

                        index++;
                    }
                }

                int result = index;
                if (result == numChars)
                {
                    result = -1;
                }

                return result;
            }
        }

        /// <summary>
        /// True when the code point is in the set, so it is written unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool IsEncodable(CodePoint value)
        {
            return _charSet.ajpr((uint) value.AsInt());
        }
    }
}
