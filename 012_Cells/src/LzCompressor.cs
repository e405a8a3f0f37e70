/*
 * Compresses and decompresses byte streams with a chunked LZ scheme: a leading 1 byte, then chunks
 * of at most 4096 input bytes, each behind a 2-byte header. A chunk is either copied raw and
 * padded to 4096 or stored as groups of a flag byte and up to eight literal bytes or 2-byte copy
 * tokens. SetWindowSize splits a token between offset and length by how far into the chunk's
 * uncompressed data the position lies; both directions call it for each copy token so they agree.
 * Both read the source from start to its end, and results land in CompressedStream or
 * DecompressedStream.
 */
using System.IO;
using System;
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal sealed class LzCompressor
{
    internal Stream CompressedStream;
    internal Stream DecompressedStream;
    /// <summary>
    /// bitCount, lengthMask, offsetMask and maxLength are set together by SetWindowSize and
    /// describe the current token split.
    /// </summary>
    int bitCount;
    int lengthMask;
    int offsetMask;
    int maxLength;
    /// <summary>
    /// During Compress these track the output stream position and input array index; chunkStart is
    /// the input index where the current chunk began.
    /// </summary>
    int outputPosition;
    int inputPosition;
    int chunkStart;
    byte[] input;
    /// <summary>
    /// bitCount is the number of offset bits, ceil(log2(position - start)) but at least 4; the
    /// other bits of 16 hold length minus 3. Example: 100 bytes into a chunk gives 7 offset bits,
    /// lengthMask 511 and maxLength 514; 10 bytes gives 4 bits, lengthMask 4095 and maxLength 4098.
    /// </summary>
    internal void SetWindowSize(int position, int start)
    {
        int difference = position - start;
        bitCount = (int)Math.Ceiling(Math.Log(difference, 2));
        bitCount = Math.Max(bitCount, 4);
        lengthMask = (int)(65535 >> bitCount);
        offsetMask = ~lengthMask;
        maxLength = (int)((65535 >> bitCount) + 3);
    }
    /// <summary>
    /// Tries every earlier position in the chunk and measures how far it matches forward from
    /// inputPosition up to end; the source may run into the bytes being matched, giving overlapping
    /// copies. The longest wins, ties keeping the earliest. Matches under 3 bytes return {0, 0},
    /// which EncodeToken treats as a literal; otherwise {distance back, length capped at
    /// maxLength}.
    /// </summary>
    int[] FindMatch(int end)
    {
        int candidate = chunkStart;
        int bestLength = 0;
        int current;
        int length;
        int other;
        int bestCandidate = 0;
        for (; candidate < inputPosition; candidate++)
        {
            other = candidate;
            current = inputPosition;
            length = 0;
            for (; current < end; current++, other++)
            {
                if (input[current] != input[other])
                {
                    break;
                }
                length++;
            }
            if (length > bestLength)
            {
                bestLength = length;
                bestCandidate = candidate;
            }
        }
        if (bestLength >= 3)
        {
            SetWindowSize(inputPosition, chunkStart);
            int matchLength = Math.Min(bestLength, maxLength);
            int offset = inputPosition - bestCandidate;
            return new int[] { offset, matchLength };
        }
        else
        {
            return new int[2];
        }
    }
    /// <summary>
    /// Packs offset - 1 into the high bitCount bits and length - 3 into the low ones. Example:
    /// bitCount 7, offset 5, length 4 gives (4 &lt;&lt; 9) | 1 = 2049.
    /// </summary>
    int PackCopyToken(int offset, int length)
    {
        int shift = 0, lengthBits = 0;
        SetWindowSize(inputPosition, chunkStart);
        int offsetBits = offset - 1;
        int lengthBitCount = 16 - bitCount;
        shift = lengthBitCount;
        lengthBits = length - 3;
        return (offsetBits << shift) | lengthBits;
    }
    /// <summary>
    /// ORs value into position bit of flags; called with 1 to mark a token as a copy.
    /// </summary>
    int SetFlagBit(int bit, int value, int flags)
    {
        int mask = value << bit;
        int result = flags & ~mask;
        result = result | mask;
        return result;
    }
    /// <summary>
    /// Emits a 2-byte copy token if two bytes fit before outputLimit, otherwise a literal if one
    /// byte fits. When the token does not fit, outputPosition becomes outputLimit, which ends the
    /// chunk loop and makes Compress fall back to a raw chunk.
    /// </summary>
    int EncodeToken(int outputLimit, int inputEnd, int bit, int flags)
    {
        int offset;
        int[] match = FindMatch(inputEnd);
        int matchOffset = match[0];
        offset = matchOffset;
        int matchLength = match[1];
        int length = matchLength;
        if (offset > 0)
        {
            if (outputPosition + 1 < outputLimit)
            {
                int token = PackCopyToken(offset, length);
                // Only the first two bytes of the int's BitConverter form are written, so the
                // token has to fit in 16 bits.
                CompressedStream.Write(BitConverter.GetBytes(token), 0, 2);
                flags = SetFlagBit(bit, 1, flags);
                outputPosition += 2;
                inputPosition += length;
            }
            else
            {
                outputPosition = outputLimit;
            }
        }
        else
        {
            if (outputPosition < outputLimit)
            {
                CompressedStream.WriteByte(input[inputPosition]);
                outputPosition++;
                inputPosition++;
            }
            else
            {
                outputPosition = outputLimit;
            }
        }
        return flags;
    }
    internal void Compress(Stream source, int start)
    {
        MemoryStream output;
        int chunkHeaderPosition;
        int chunkEnd;
        int bit;
        int flags;
        int padding;
        int compressed;
        int index;
        int outputLimit;
        int rawLength;
        byte[] zeros = new byte[2];
        outputPosition = 0;
        inputPosition = 0;
        // The whole remainder of the source from start is read into input; output begins with the
        // signature byte 1.
        input = new byte[(int)(source.Length - start)];
        source.Seek(start, SeekOrigin.Begin);
        source.Read(input, 0, input.Length);
        output = new MemoryStream();
        CompressedStream = output;
        output.WriteByte(1);
        outputPosition++;
        int inputLength = input.Length;
        while (inputPosition < inputLength)
        {
            chunkHeaderPosition = outputPosition;
            chunkStart = inputPosition;
            // outputLimit allows 2 header bytes plus 4096 data bytes; the header slot is written
            // as zeros now and patched once the chunk's size is known.
            outputLimit = chunkHeaderPosition + 4098;
            outputPosition = chunkHeaderPosition + 2;
            output.Write(zeros, 0, 2);
            chunkEnd = Math.Min(chunkStart + 4096, inputLength);
            while (inputPosition < chunkEnd && outputPosition < outputLimit)
            {
                // Each group reserves a flag byte, encodes up to eight tokens, then patches that
                // byte through GetBuffer with one bit set per copy token.
                int flagPosition = outputPosition;
                flags = 0;
                output.Write(zeros, 0, 1);
                outputPosition++;
                for (bit = 0; bit <= 7; bit++)
                {
                    if (inputPosition < chunkEnd && outputPosition < outputLimit)
                    {
                        flags = EncodeToken(outputLimit, chunkEnd, bit, flags);
                    }
                }
                output.GetBuffer()[flagPosition] = (byte)flags;
            }
            compressed = 0;
            // Leftover input means the compressed form hit outputLimit, so the chunk is rewritten
            // after its header as raw bytes zero-padded to 4096, the fixed size Decompress reads
            // for raw chunks, ending exactly at outputLimit.
            if (inputPosition < chunkEnd)
            {
                int last = chunkEnd - 1;
                outputPosition = chunkHeaderPosition + 2;
                output.Seek(outputPosition, SeekOrigin.Begin);
                inputPosition = chunkStart;
                padding = 4096;
                rawLength = last - inputPosition + 1;
                output.Write(input, inputPosition, rawLength);
                inputPosition += rawLength;
                outputPosition += rawLength;
                padding -= rawLength;
                for (index = 0; index < padding; index++)
                {
                    output.WriteByte(0);
                }
                outputPosition += padding;
                compressed = 0;
            }
            else
            {
                compressed = 1;
            }
            // The header holds the chunk size minus 3 in the low bits, the compressed flag in bit
            // 15 and the constant 12288. Example: compressed data running 100 bytes after the
            // header gives size 102 and a header of 99 | 32768 | 12288.
            int header = outputPosition - chunkHeaderPosition - 3 | (compressed << 15) | 12288;
            output.Flush();
            System.Array.Copy(BitConverter.GetBytes(header), 0, output.GetBuffer(), chunkHeaderPosition, 2);
        }
        output.Flush();
    }
    internal void Decompress(Stream source, int start)
    {
        int position = 0;
        int written = 0;
        byte[] data = new byte[(int)(source.Length - start)];
        source.Seek(start, SeekOrigin.Begin);
        source.Read(data, 0, data.Length);
        // An empty input or a first byte other than 1 is rejected as invalid data.
        if (data.Length == 0 || data[position] != 1)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240868));
        }
        position++;
        MemoryStream output = new MemoryStream();
        DecompressedStream = output;
        while (position < data.Length)
        {
            int chunkPosition = position;
            if (chunkPosition + 2 > data.Length)
            {
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240868));
            }
            ushort header = BitConverter.ToUInt16(data, chunkPosition);
            // The low 12 bits plus 3 give the chunk's total size including its header, clipped to
            // the data; bit 15 selects compressed or raw.
            int chunkSize = (header & 4095) + 3;
            bool isCompressed = (header & 32768) != 0;
            // Marks where this chunk's output begins, so each copy token's split is computed from
            // bytes produced within the chunk, as Compress measured it from chunkStart.
            int chunkOutputStart = written;
            int chunkEnd = Math.Min(data.Length, chunkPosition + chunkSize);
            position = chunkPosition + 2;
            if (isCompressed)
            {
                while (position < chunkEnd)
                {
                    byte flagByte = data[position];
                    position++;
                    if (position < chunkEnd)
                    {
                        for (int bit = 0; bit <= 7; bit++)
                        {
                            if (position < chunkEnd)
                            {
                                if (((flagByte >> bit) & 1) == 0)
                                {
                                    output.Write(data, position, 1);
                                    position++;
                                    written++;
                                }
                                else
                                {
                                    SetWindowSize(written, chunkOutputStart);
                                    if (position + 2 > data.Length)
                                    {
                                        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240868));
                                    }
                                    ushort token = BitConverter.ToUInt16(data, position);
                                    int length = (token & lengthMask) + 3;
                                    int offsetPart = token & offsetMask;
                                    int shift = 16 - bitCount;
                                    int offset = (offsetPart >> shift) + 1;
                                    // A copy reaching before the start of all output is rejected.
                                    int copyStart = written - offset;
                                    if (copyStart < 0)
                                    {
                                        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240868));
                                    }
                                    // When length exceeds offset the source overlaps the bytes
                                    // being produced, so after the first offset bytes the rest are
                                    // copied one at a time from bytes just written; e.g. offset 1,
                                    // length 5 repeats the last byte five times.
                                    if (length > offset)
                                    {
                                        output.Write(output.GetBuffer(), copyStart, offset);
                                        for (; offset < length; offset++)
                                        {
                                            output.WriteByte(output.GetBuffer()[copyStart + offset]);
                                        }
                                    }
                                    else
                                    {
                                        output.Write(output.GetBuffer(), copyStart, length);
                                    }
                                    written += length;
                                    position += 2;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A raw chunk is read as exactly 4096 bytes after its header; fewer remaining
                // bytes is invalid data.
                int rawSize = 4096;
                if (position + rawSize > data.Length)
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240868));
                }
                output.Write(data, position, rawSize);
                position += rawSize;
                written += rawSize;
            }
        }
    }
}
