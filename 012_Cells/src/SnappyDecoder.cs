/*
 * Decompresses a stream of chunks. Each chunk starts with a 4-byte header whose upper three bytes
 * give its length, and each chunk is decoded into its own array before all the arrays are joined.
 * Within a chunk, a 7-bit variable-length prefix gives the output size. DecodeElements then walks
 * tagged elements: literals copy bytes from the input, and back-references copy earlier output. A
 * fast loop reads four extra bytes at once while enough input remains, and a tail routine reads
 * the last few bytes one at a time. Malformed input raises InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SnappyDecoder
{
    private static readonly uint[] lengthMasks;

    private static readonly ushort[] opcodeTable;

    public byte[] DecompressStream(Stream stream)
    {
        List<byte[]> list = new List<byte[]>();
        byte[] array;
        while (true)
        {
            array = new byte[4];
            // Any read that returns fewer than 4 bytes, including end of stream, ends decoding.
            if (stream.Read(array, 0, 4) < 4)
            {
                break;
            }
            _ = array[0];
            // On a little-endian machine the shift drops byte 0 and keeps bytes 1–3. For example,
            // bytes 00 10 00 00 give 4096 >> 8 = 16. A set high bit in byte 3 makes the result
            // negative, which is rejected.
            int chunkLength = BitConverter.ToInt32(array, 0) >> 8;
            if (chunkLength < 0)
            {
                throw new InvalidOperationException(StringPool.Lookup(-188052717));
            }
            array = new byte[chunkLength];
            int readTotal = 0;
            // Read may return fewer bytes than asked, so the loop repeats. A zero return means the
            // stream ended inside a chunk.
            while (readTotal < chunkLength)
            {
                int readCount = stream.Read(array, readTotal, chunkLength - readTotal);
                if (readCount <= 0)
                {
                    throw new InvalidOperationException(StringPool.Lookup(-188052717));
                }
                readTotal += readCount;
            }
            byte[] item = DecompressBlock(array, 0, chunkLength);
            list.Add(item);
        }
        // A single chunk is returned without copying. No chunks at all lead to the join below,
        // which yields an empty array.
        if (list.Count == 1)
        {
            return list[0];
        }
        int totalLength = 0;
        foreach (byte[] block in list)
        {
            totalLength += block.Length;
        }
        array = new byte[totalLength];
        totalLength = 0;
        foreach (byte[] block in list)
        {
            Buffer.BlockCopy(block, 0, array, totalLength, block.Length);
            totalLength += block.Length;
        }
        return array;
    }

    /// <summary>
    /// Each prefix byte adds its low 7 bits, and a set high bit means another byte follows. For
    /// example, 80 01 gives 0 | (1 &lt;&lt; 7) = 128. The shift limit allows at most five bytes,
    /// and a fifth byte can push the value negative, which is rejected.
    /// </summary>
    internal byte[] DecompressBlock(byte[] input, int offset, int count)
    {
        int length = 0;
        int shift = 0;
        int position = 0;
        do
        {
            if (position >= offset + count || position >= input.Length || shift > 28)
            {
                throw new InvalidOperationException(StringPool.Lookup(-188052717));
            }
            length = length | ((input[position] & 0x7F) << shift);
            shift += 7;
            position++;
        }
        while ((input[position - 1] & 0x80u) != 0);
        if (length < 0)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188052717));
        }
        byte[] array = new byte[length];
        // The decoded byte count must match the declared length exactly.
        if (DecodeElements(input, position, count + offset - position, array, 0, array.Length) != array.Length)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188052717));
        }
        return array;
    }

    /// <summary>
    /// Returns the final output position, not a count; the caller passes an output offset of 0.
    /// </summary>
    internal int DecodeElements(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount)
    {
        int outputPosition;
        ushort entry;
        int inputEnd = inputOffset + inputCount;
        int inputPosition;
        outputPosition = outputOffset;
        inputPosition = inputOffset;
        // The fast loop stops 5 bytes early because ToUInt32 reads four bytes after the tag.
        // lengthMasks, indexed by the extra-byte count, keeps only the bytes actually used.
        while (inputPosition < inputEnd - 5)
        {
            byte tag = input[inputPosition++];
            // The table entry gives the extra-byte count in bits 11 and up, offset bits in bits
            // 8–10, and a length in the low 8 bits.
            entry = opcodeTable[tag];
            uint extra = BitConverter.ToUInt32(input, inputPosition) & lengthMasks[entry >> 11];
            inputPosition += entry >> 11;
            int length = entry & 0xFF;
            // Tags whose low two bits are 0 are literals; their length is the table length plus
            // the extra-byte value.
            if ((tag & 3) == 0)
            {
                int literalLength = (int)((long)length + (long)extra);
                CopyLiteral(input, inputPosition, output, outputPosition, literalLength);
                inputPosition += literalLength;
                outputPosition += literalLength;
            }
            else
            {
                // Masking with 0x700 keeps the offset bits already in place. For example, 0x300
                // plus extra 0x20 gives offset 0x320 = 800.
                int copyOffset = entry & 0x700;
                copyOffset += (int)extra;
                CopyMatch(output, length, outputPosition, outputCount, copyOffset);
                outputPosition += length;
            }
        }
        while (inputPosition < inputEnd)
        {
            int[] state = DecodeTailElement(input, inputPosition, output, outputCount, outputOffset, outputPosition);
            inputPosition = state[0];
            outputPosition = state[1];
        }
        return outputPosition;
    }

    /// <summary>
    /// Assembles the extra bytes little-endian, one byte at a time, reading no further than the tag
    /// requires. For example, two extra bytes 34 12 give 0x1234.
    /// </summary>
    private static int[] DecodeTailElement(byte[] input, int inputPosition, byte[] output, int outputCount, int outputOffset, int outputPosition)
    {
        byte tag = input[inputPosition++];
        ushort entry = opcodeTable[tag];
        byte extraBytes = (byte)(entry >> 11);
        uint extra = 0u;
        if (extraBytes >= 4)
        {
            extra = (uint)((input[inputPosition + 3] & 0xFF) << 24);
        }
        if (extraBytes >= 3)
        {
            extra |= (uint)((input[inputPosition + 2] & 0xFF) << 16);
        }
        if (extraBytes >= 2)
        {
            extra |= (uint)((input[inputPosition + 1] & 0xFF) << 8);
        }
        if (extraBytes >= 1)
        {
            extra |= (uint)(input[inputPosition] & 0xFF);
        }
        inputPosition += extraBytes;
        int length = entry & 0xFF;
        if ((tag & 3) == 0)
        {
            int literalLength = (int)((long)length + (long)extra);
            CopyLiteral(input, inputPosition, output, outputPosition, literalLength);
            inputPosition += literalLength;
            outputPosition += literalLength;
        }
        else
        {
            int copyOffset = entry & 0x700;
            copyOffset += (int)extra;
            CopyMatch(output, length, outputPosition, outputCount, copyOffset);
            outputPosition += length;
        }
        return new int[2] { inputPosition, outputPosition };
    }

    private static void CopyLiteral(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int count)
    {
        int destinationSpace = destination.Length - destinationOffset;
        int sourceSpace = source.Length - sourceOffset;
        if (count < 0 || sourceSpace < count || destinationSpace < count)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188052717));
        }
        // Copies 16 bytes even when count is smaller. The space checks keep these writes inside
        // both arrays, and output advances only by count.
        if (count <= 16 && destinationSpace >= 16 && sourceSpace >= 16)
        {
            Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, 8);
            Buffer.BlockCopy(source, sourceOffset + 8, destination, destinationOffset + 8, 8);
            return;
        }
        // Rounds down to a multiple of 8. For example, a count of 21 is copied as two 8-byte
        // blocks and then 5 single bytes.
        int alignedCount = (int)(count & 0xFFFFFFF8u);
        if (alignedCount <= 64)
        {
            for (int i = 0; i < alignedCount; i += 8)
            {
                Buffer.BlockCopy(source, sourceOffset + i, destination, destinationOffset + i, 8);
            }
            int remainder = count & 7;
            int j = 0;
            while (j < remainder)
            {
                destination[destinationOffset + alignedCount + j] = source[sourceOffset + alignedCount + j];
                j++;
            }
        }
        else
        {
            Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, count);
        }
    }

    private static void CopyMatch(byte[] buffer, int length, int position, int limit, int offset)
    {
        // The offset must point 1 to position bytes back, and the match must end by limit.
        if (offset <= 0 || offset > position || length < 0 || limit > buffer.Length || length > limit - position)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188052717));
        }
        int available = limit - position;
        int sourcePosition = position - offset;
        // With an offset of at least 8, the first block's source ends before its destination
        // starts. The second block may read bytes the first block just wrote, which repeats the
        // pattern correctly.
        if (length <= 16 && offset >= 8 && available >= 16)
        {
            Buffer.BlockCopy(buffer, sourcePosition, buffer, position, 8);
            Buffer.BlockCopy(buffer, sourcePosition + 8, buffer, position + 8, 8);
        }
        else if (available >= length + 10)
        {
            // With offset 3, the first loop copies at shifts 0 and 3 and stops at shift 9 with a
            // gap of 12. The second loop then moves 8-byte blocks whose source lies wholly behind
            // their destination. These blocks can write up to 7 bytes past length, which the
            // margin of 10 keeps within limit.
            CopyOverlapping(buffer, sourcePosition, position, length);
        }
        else
        {
            // Copying byte by byte repeats short patterns naturally. For example, an offset of 1
            // repeats a single byte.
            CopyBytes(buffer, sourcePosition, buffer, position, length);
        }
    }

    private static void CopyBytes(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int count)
    {
        do
        {
            destination[destinationOffset++] = source[sourceOffset++];
            count--;
        }
        while (count > 0);
    }

    private static void CopyOverlapping(byte[] buffer, int source, int destination, int length)
    {
        int shift;
        int i;
        for (shift = 0; destination + shift - source < 8; shift += destination + shift - source)
        {
            Buffer.BlockCopy(buffer, source, buffer, destination + shift, 8);
        }
        for (i = 0; i < length - shift; i += 8)
        {
            Buffer.BlockCopy(buffer, source + i, buffer, destination + shift + i, 8);
        }
    }
}
