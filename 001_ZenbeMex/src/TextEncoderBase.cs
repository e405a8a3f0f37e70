/*
 * Escapes text by scanning for the first rune that CanEncode flags, passing everything before it
 * through unchanged, and handing the rest to EncodeCore. EncodeCore decodes rune by rune and
 * either copies a rune as it is or escapes it with TryEncodeScalar. The string, TextWriter, byte
 * and char entry points all share this prefix-then-encode pattern. Subclasses supply the abstract
 * members, among them CanEncode, which decides what is escaped, and GetMaxCharCount, which sizes
 * the pooled buffer used for TextWriter output.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex.XAttr;

internal abstract partial class TextEncoderBase
{
    protected TextEncoderBase()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CLSCompliant(false)]
    public unsafe abstract bool TryEncodeRune(int c, char* output, int output_length, out int chars_written);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [CLSCompliant(false)]
    public unsafe abstract int GetByteCount(char* chars, int num_chars);

    /// <summary>
    /// True means the code point must be escaped: FindInvalidIndex stops at it and EncodeCore
    /// routes it to TryEncodeScalar.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract bool CanEncode(int c);

    /// <summary>
    /// In this class it only sizes the WriteEncodedChunks buffer, which never drops below 1024.
    /// </summary>
    public abstract int GetMaxCharCount();

    /// <summary>
    /// Escapes one scalar into the char scratch output with TryEncodeScalar, then re-decodes those
    /// chars rune by rune. For each rune it writes the value from Utf8Helper.dgqe one byte at a
    /// time, lowest byte first, until the shifted value is zero: 0xA2C2 writes 0xC2 then 0xA2, and
    /// 0 writes a single zero byte. Returns false with 0 bytes written when utf8_output runs out,
    /// even if some bytes were already stored.
    /// </summary>
    private bool EncodeToUtf8Bytes(uint c, ArraySlice<char> output, ArraySlice<byte> utf8_output, out int bytes_written)
    {
        if (!TryEncodeScalar(c, output, out int charsWritten))
        {
            ThrowInvalidSurrogates();
        }

        // Limits the scratch output to the chars actually produced.
        output = output.eney(0, charsWritten);

        int utf8EncodedTotalCount = 0;
        while (!output.enen())
        {
            // Process each UTF-16 char in the output one at a time.
            if (Rune.eyro((ReadOnlyBuffer<char>)output, out Rune rune, out int runeCharsRead) != OperationStatus.Done)
            {
                ThrowInvalidSurrogates();
            }

            uint runeValue = (uint)Utf8Helper.dgqe((uint)rune.eyrs());
            uint nextValue;

            do
            {
                if (IndexChecks.IsListIndexValid(utf8_output, utf8EncodedTotalCount))
                {
                    utf8_output[utf8EncodedTotalCount++] = (byte)(runeValue);
                }
                else
                {
                    bytes_written = 0;
                    return false;
                }

                nextValue = runeValue >> 8;
                runeValue = nextValue;
            } while (nextValue != 0);

            output = output.enex(runeCharsRead);
        }

        bytes_written = utf8EncodedTotalCount;
        return true;
    }

    public virtual string EncodeString(string value)
    {
        if (value == null)
            ThrowHelper2.ThrowIfNull(ArgumentInfo.value);

        // A negative index means no rune needs escaping, and the original string instance is
        // returned.
        int charCountUntilFirstToEncode = FindInvalidIndex(ArrayUtils.evxr(value));

        if (charCountUntilFirstToEncode < 0)
        {
            // Source doesn't need encoding.
            return value;
        }

        return EncodeFromIndex(ArrayUtils.evxr(value), charCountUntilFirstToEncode);
    }

    public void WriteFullString(TextWriter output, string value)
    {
        // Covers the whole string; value.Length is read before WriteEncoded's null checks run.
        WriteEncoded(output, value, 0, value.Length);
    }

    public virtual void WriteEncoded(TextWriter output, string value, int offset, int count)
    {
        if (output == null) ThrowHelper2.ThrowIfNull(ArgumentInfo.output);
        if (value == null) ThrowHelper2.ThrowIfNull(ArgumentInfo.value);
        ValidateRange(offset, count, value.Length);

        // The clean prefix is written straight through and only the rest goes to
        // WriteEncodedChunks. If only '<' needed escaping, "ab<c" with offset 0 and count 4 would
        // write "ab" and then encode "<c".
        int idx = FindInvalidIndex(ArrayUtils.evxr(value, offset, count));

        if (idx < 0)
        {
            // Source doesn't need encoding.
            idx = count;
        }

        TextWriterHelper.djpm(output, value, offset, idx);

        if (idx != count)
        {
            WriteEncodedChunks(output, ArrayUtils.evxr(value, offset + idx, count - idx));
        }
    }

    public virtual OperationStatus EncodeBytes(ReadOnlyBuffer<byte> bytes, ArraySlice<byte> utf8Destination, out int bytesRead, out int bytesWritten, bool isFinalBlock)
    {
        ReadOnlyBuffer<byte> firstSequence = bytes;
        // The scan is clamped to the destination length so the unchanged prefix copied below
        // always fits.
        if (utf8Destination.GetLength() < bytes.GetLength())
        {
            firstSequence = bytes.Slice(0, utf8Destination.GetLength());
        }

        int charCountUntilFirstToEncode = FindInvalidIndex(firstSequence);

        if (charCountUntilFirstToEncode < 0)
        {
            // The provided source doesn't need encoding.
            charCountUntilFirstToEncode = firstSequence.GetLength();
        }

        ReadOnlyBuffer<byte> utf8ShouldBeCopiedFully = bytes.Slice(0, charCountUntilFirstToEncode);
        utf8ShouldBeCopiedFully.CopyTo(utf8Destination);

        // Equal only when the whole input was clean and fit, leaving nothing for EncodeCore.
        if (charCountUntilFirstToEncode == bytes.GetLength())
        {
            bytesRead = bytes.GetLength();
            bytesWritten = bytes.GetLength();
            return OperationStatus.Done;
        }

        OperationStatus status = EncodeCore(
            bytes.Slice(charCountUntilFirstToEncode),
            utf8Destination.enex(charCountUntilFirstToEncode),
            out int localBytesRead,
            out int localBytesWritten,
            isFinalBlock);

        // Counts from EncodeCore are relative to the remainder, so the copied prefix length is
        // added back.
        bytesRead = (charCountUntilFirstToEncode + localBytesRead);
        bytesWritten = (charCountUntilFirstToEncode + localBytesWritten);
        return status;
    }

    public virtual OperationStatus EncodeBytes(ReadOnlyBuffer<char> chars, ArraySlice<char> destination, out int charsRead, out int charsWritten, bool isFinalBlock)
    {
        ReadOnlyBuffer<char> firstSequence = chars;

        if (destination.GetLength() < chars.GetLength())
        {
            firstSequence = chars.Slice(0, destination.GetLength());
        }

        int charCountUntilFirstToEncode = FindInvalidIndex(firstSequence);

        if (charCountUntilFirstToEncode < 0)
        {
            // The provided source doesn't need encoding.
            charCountUntilFirstToEncode = firstSequence.GetLength();
        }

        ReadOnlyBuffer<char> charsShouldBeCopiedFully = chars.Slice(0, charCountUntilFirstToEncode);
        charsShouldBeCopiedFully.CopyTo(destination);

        if (charCountUntilFirstToEncode == chars.GetLength())
        {
            charsRead = chars.GetLength();
            charsWritten = chars.GetLength();
            return OperationStatus.Done;
        }

        // The remainder starts at the first rune to escape. For 10 clean chars into a 6-char
        // destination, 6 are copied here; EncodeCore then stops when writing into the empty rest
        // fails, giving 6 read and 6 written.
        OperationStatus status = EncodeCore(
            chars.Slice(charCountUntilFirstToEncode),
            destination.enex(charCountUntilFirstToEncode),
            out int localCharsRead,
            out int localCharsWritten,
            isFinalBlock);

        charsRead = (charCountUntilFirstToEncode + localCharsRead);
        charsWritten = (charCountUntilFirstToEncode + localCharsWritten);
        return status;
    }

    /// <summary>
    /// Walks the input one rune at a time: runes that CanEncode rejects are written as they are,
    /// and the rest are escaped through TryEncodeScalar. It stops with NeedMoreData on a split rune
    /// in a non-final block, or with DestinationTooSmall when either write fails. Other decode
    /// failures fall through to the escaping step with the rune the decoder produced.
    /// </summary>
    private protected virtual OperationStatus EncodeCore(ReadOnlyBuffer<char> chars, ArraySlice<char> destination, out int charsRead, out int charsWritten, bool isFinalBlock)
    {
        int totalCharsRead = chars.GetLength();
        int destinationLength = destination.GetLength();
        OperationStatus result = OperationStatus.Done;

        while (!chars.IsEmpty())
        {
            OperationStatus decodeStatus = Rune.eyro(chars, out Rune rune, out int charsConsumed);
            if (decodeStatus != OperationStatus.Done)
            {
                if (!isFinalBlock && decodeStatus == OperationStatus.NeedMoreData)
                {
                    result = OperationStatus.NeedMoreData;
                    break;
                }
            }
            else if (!CanEncode(rune.eyrs()))
            {
                // The rune doesn't need to be escaped, so it is written out as it is.
                if (!rune.eyro(destination, out int runeCharsWritten))
                {
                    result = OperationStatus.DestinationTooSmall;
                    break;
                }

                chars = chars.Slice(charsConsumed);
                destination = destination.enex(charsConsumed);
                continue;
            }

            if (!TryEncodeScalar((uint)rune.eyrs(), destination, out int bytesWritten))
            {
                result = OperationStatus.DestinationTooSmall;
                break;
            }

            chars = chars.Slice(charsConsumed);
            destination = destination.enex(bytesWritten);
        }

        // Both counts come from what remains of each buffer, so they stay correct whichever branch
        // ended the loop.
        charsRead = (totalCharsRead - chars.GetLength());
        charsWritten = (destinationLength - destination.GetLength());
        return result;
    }

    private void WriteEncodedChunks(TextWriter output, ReadOnlyBuffer<char> value)
    {
        // The rented buffer holds at least 1024 chars, at least GetMaxCharCount() and at least the
        // input length; each pass encodes as much as fits and writes it out.
        int bufferSize = Math.Max(GetMaxCharCount(), 1024);
        char[] buffer = ArrayBufferFactory<char>.GetInstance().Rent(Math.Max(value.GetLength(), bufferSize));

        ArraySlice<char> encodedChars = (ArraySlice<char>)buffer;

        do
        {
            EncodeCore(value, encodedChars, out int valueConsumed, out int encodedCharsWritten, true);

            // A pass that writes nothing would loop forever, so it is treated as invalid surrogate
            // input and throws.
            if (encodedCharsWritten == 0 || encodedCharsWritten > encodedChars.GetLength())
            {
                ThrowInvalidSurrogates();
            }

            output.Write(buffer, 0, encodedCharsWritten);

            value = value.Slice(valueConsumed);
        } while (!value.IsEmpty());

        ArrayBufferFactory<char>.GetInstance().Return(buffer, false);
    }

    /// <summary>
    /// Returns the byte offset of the first rune that fails to decode or that CanEncode flags, or
    /// -1 when every rune passes; two clean one-byte runes followed by a flagged one give 2.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual int FindInvalidIndex(ReadOnlyBuffer<byte> value)
    {
        int valueCount = value.GetLength();

        while (!value.IsEmpty())
        {
            if (Rune.eyro(value, out Rune rune, out int bytesConsumed) != OperationStatus.Done
                || CanEncode(rune.eyrs()))
            {
                break;
            }

            value = value.Slice(bytesConsumed);
        }

        return (!value.IsEmpty()) ? valueCount - value.GetLength() : -1;
    }

    /// <summary>
    /// All or nothing: when output is shorter than the string, nothing is copied and 0 is reported.
    /// </summary>
    internal static bool TryCopyString(string previouslyValidated, ArraySlice<char> output, out int charsWritten)
    {
        if (output.GetLength() < previouslyValidated.Length)
        {
            charsWritten = 0;
            return false;
        }

        for (int i = 0; i < previouslyValidated.Length; i++)
        {
            output[i] = previouslyValidated[i];
        }

        charsWritten = previouslyValidated.Length;
        return true;
    }

    /// <summary>
    /// Writes value as a single char, keeping only its low 16 bits, and reports length 1; if
    /// output.enen() holds, nothing is written and 0 is reported.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool TryWriteChar(int value, ArraySlice<char> output, out int expectedEscapeSequenceLength)
    {
        if (output.enen())
        {
            expectedEscapeSequenceLength = 0;
            return false;
        }

        output[0] = (char)value;
        expectedEscapeSequenceLength = 1;
        return true;
    }

    /// <summary>
    /// Requires 0 &lt;= index &lt;= expectedInputLength and 0 &lt;= length &lt;=
    /// expectedInputLength - index. A 10-char string with offset 8 accepts count 2 but throws for
    /// 3. Subtracting instead of adding index + length cannot overflow.
    /// </summary>
    private static void ValidateRange(int index, int length, int expectedInputLength)
    {
        if (index < 0 || index > expectedInputLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246182740));
        }

        if (length < 0 || length > expectedInputLength - index)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246182721));
        }
    }

    [dvv]
    private static void ThrowInvalidSurrogates()
    {
        throw new ArgumentException(ExceptionMessages2.cwes());
    }
}
