/*
 * Decodes a block-structured stream through an adaptive binary range decoder and serves the bytes
 * through the Stream read methods. Each block holds a 24-bit length, a unary adaptation setting of
 * up to two bits, and then one coded rank per position. A frequency-ordered symbol list turns each
 * rank into a byte, and one position is the origin marker. ReadBlock then restores the byte order
 * by an inverse Burrows-Wheeler walk over per-byte occurrence links, and Read copies finished
 * blocks out piece by piece. Initialize must attach the decoder and create the models before the
 * first Read, because the parameterless constructor leaves both unset.
 */
using System;
using System.IO;
using SelneNo.Extensions;

[Configuration(FormatKind.Binary)]
internal sealed class Bzip2DecompressStream : MemoryStream
{
    /// <summary>
    /// One adaptive probability model per decision; ReadBlock addresses indices 0 to 259 through
    /// its rank tree, and Initialize fills every slot.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte>[] models = new ComparableHolder<sbyte>[300];

    /// <summary>
    /// Identity table 0 to 255 stored as sbyte; each block clones it as the starting order of its
    /// symbol list.
    /// </summary>
    [Serialized]
    private static sbyte[] symbolTable;

    /// <summary>
    /// Grows to the largest block length seen; a smaller block reuses the existing array.
    /// </summary>
    [Serialized]
    private int bufferCapacity;

    /// <summary>
    /// Read cursor into block; together with remaining it tracks what is left of the current block,
    /// and Flush zeroes both, discarding the rest of that block.
    /// </summary>
    [Serialized]
    private int bufferPosition = 0;

    [Serialized]
    private byte[] block;

    /// <summary>
    /// Set once a zero block length is read; after that, Read returns 0 without touching the
    /// decoder.
    /// </summary>
    [Serialized]
    private bool endOfStream;

    [Serialized]
    private int remaining = 0;

    [Serialized]
    private BinaryRangeDecoder decoder;

    static Bzip2DecompressStream()
    {
        symbolTable = new sbyte[256];
        {
            for (int i = 0; i < symbolTable.Length; i++)
                symbolTable[i] = (sbyte)i;
        }
    }

    [DefaultConstructor]
    public Bzip2DecompressStream()
        : base()
    {
    }

    public Bzip2DecompressStream(Stream input)
    {
        Initialize(input);
    }

    public override void Flush()
    {
        bufferPosition = 0;
        remaining = 0;
    }

    public Bzip2DecompressStream Initialize(Stream input)
    {
        decoder = new BinaryRangeDecoder().Attach(input);
        {
            for (int i = 0; i < models.Length; i++)
                models[i] = new ComparableHolder<sbyte>();
        }
        return this;
    }

    /// <summary>
    /// Copies across block boundaries until count is met or the stream ends, so the returned total
    /// is below count only at end of stream.
    /// </summary>
    public override int Read(byte[] destination, int offset, int count)
    {
        if (endOfStream)
        {
            return 0;
        }
        int total = 0;
        while ((count > 0) && !endOfStream)
        {
            // A block decoded to N positions holds N-1 output bytes, hence the decrement. At end
            // of stream remaining is first set to 1, so the decrement lands on 0 and nothing is
            // copied.
            if (remaining == 0)
            {
                bufferPosition = 0;
                if (ReadBlock() == 0)
                {
                    remaining = 1;
                    endOfStream = true;
                }
                remaining--;
            }
            int length = (remaining > count) ? count : remaining;
            if (length > 0)
            {
                Array.Copy(block, bufferPosition, destination, offset, length);
                offset += length;
            }
            remaining -= length;
            bufferPosition += length;
            count -= length;
            total += length;
        }
        return total;
    }

    /// <summary>
    /// Returns -1 at end of stream, otherwise the byte as a value from 0 to 255.
    /// </summary>
    public override int ReadByte()
    {
        byte[] single = new byte[1];
        if (Read(single, 0, single.Length) != 1)
        {
            return -1;
        }
        return 255 & single[0];
    }

    /// <summary>
    /// Reads a bits-wide number, most significant bit first, choosing each bit's model from the
    /// prefix read so far. With start 9 and bits 2, the first bit uses models[9] and the second
    /// models[10] or models[11]. The bits 1 then 0 take value from 1 to 3 to 6 and return 6 - 4 =
    /// 2.
    /// </summary>
    private int DecodeSymbol(int start, int bits)
    {
        int value = 1;
        int limit = 1 << bits;
        start--;
        while (value < limit)
        {
            int bit = decoder.DecodeBit(models[start + value]);
            value = (value << 1) | bit;
        }
        return value - limit;
    }

    private int ReadBlock()
    {
        // The 24 bits are read without models; 0 ends the stream, and any length above 4194304 is
        // rejected.
        remaining = ReadBits(24);
        if (remaining == 0)
        {
            return 0;
        }
        if (remaining > 4194304)
        {
            throw new IOException(StringTable.GetString(1522909241));
        }
        if (bufferCapacity < remaining)
        {
            bufferCapacity = remaining;
            block = new byte[bufferCapacity];
        }
        else
            if (block == null)
            {
                block = new byte[bufferCapacity];
            }
        // A unary 0, 1 or 2 that sets how fast increment grows. Each symbol adds increment >>
        // adaptShift, so an increment of 4 becomes 8, 6 or 5.
        int adaptShift = 0;
        if (decoder.DecodeBit() != 0)
        {
            adaptShift++;
            if (decoder.DecodeBit() != 0)
            {
                adaptShift++;
            }
        }
        // symbols is the rank-ordered byte list, and frequencies keeps scores only for ranks 0 to
        // 3. rank starts at 3, so the first position uses context 2.
        byte[] symbols = (byte[])symbolTable.Clone();
        int[] frequencies = new int[4];
        int increment = 4;
        int rank = 3;
        int origin = -1;
        {
            for (int i = 0; i < remaining; i++)
            {
                // The previous rank, capped at 2, picks among three models for each of the first
                // two decisions.
                int context = 2;
                if (context > rank)
                {
                    context = rank;
                }
                int model = 0;
                // Ranks are coded as escape flags: models[context] gives rank 0 and models[3 +
                // context] rank 1. Flags at models 6, 8, 12, 20, 36, 68 and 132 then open ranges
                // starting at 2, 4, 8, 16, 32, 64 and 128, and DecodeSymbol reads the offset
                // within a range from the models that follow its flag.
                if (decoder.DecodeBit(models[model + context]) != 0)
                {
                    rank = 0;
                    block[i] = (byte)symbols[rank];
                }
                else
                {
                    model += 3;
                    if (decoder.DecodeBit(models[model + context]) != 0)
                    {
                        rank = 1;
                        block[i] = (byte)symbols[rank];
                    }
                    else
                    {
                        model += 3;
                        if (decoder.DecodeBit(models[model]) != 0)
                        {
                            rank = 2 + DecodeSymbol(model + 1, 1);
                            block[i] = (byte)symbols[rank];
                        }
                        else
                        {
                            model += 2;
                            if (decoder.DecodeBit(models[model]) != 0)
                            {
                                rank = 4 + DecodeSymbol(model + 1, 2);
                                block[i] = (byte)symbols[rank];
                            }
                            else
                            {
                                model += 4;
                                if (decoder.DecodeBit(models[model]) != 0)
                                {
                                    rank = 8 + DecodeSymbol(model + 1, 3);
                                    block[i] = (byte)symbols[rank];
                                }
                                else
                                {
                                    model += 8;
                                    if (decoder.DecodeBit(models[model]) != 0)
                                    {
                                        rank = 16 + DecodeSymbol(model + 1, 4);
                                        block[i] = (byte)symbols[rank];
                                    }
                                    else
                                    {
                                        model += 16;
                                        if (decoder.DecodeBit(models[model]) != 0)
                                        {
                                            rank = 32 + DecodeSymbol(model + 1, 5);
                                            block[i] = (byte)symbols[rank];
                                        }
                                        else
                                        {
                                            model += 32;
                                            if (decoder.DecodeBit(models[model]) != 0)
                                            {
                                                rank = 64 + DecodeSymbol(model + 1, 6);
                                                block[i] = (byte)symbols[rank];
                                            }
                                            else
                                            {
                                                model += 64;
                                                if (decoder.DecodeBit(models[model]) != 0)
                                                {
                                                    rank = 128 + DecodeSymbol(model + 1, 7);
                                                    block[i] = (byte)symbols[rank];
                                                }
                                                else
                                                {
                                                    // When every flag is 0 the position is the origin
                                                    // marker. It stores 0, records its index and skips
                                                    // the list update, leaving rank at 256, which the
                                                    // next position caps to context 2.
                                                    rank = 256;
                                                    block[i] = 0x0;
                                                    origin = i;
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Past 268435456 every score is shifted right by 24, which keeps them from
                // overflowing.
                increment += increment >> adaptShift;
                if (increment > 268435456)
                {
                    increment >>= 24;
                    frequencies[0] >>= 24;
                    frequencies[1] >>= 24;
                    frequencies[2] >>= 24;
                    frequencies[3] >>= 24;
                    {
                        for (int k = 4; k < frequencies.Length; k++)
                        {
                            frequencies[k] >>= 24;
                        }
                    }
                }
                // A rank within the top four adds its old score to the new increment; a deeper
                // rank starts from the increment alone.
                int score = increment;
                if (rank < 4)
                {
                    score += frequencies[rank];
                }
                // The symbol moves up, first unconditionally to slot 3 and then past every top
                // slot whose score does not exceed its own; each entry it passes slides down one
                // slot.
                int position = rank;
                while (position >= 4)
                {
                    symbols[position] = symbols[position - 1];
                    position--;
                }
                while ((position > 0) && ((-1 & score) >= (-1 & frequencies[position - 1])))
                {
                    symbols[position] = symbols[position - 1];
                    frequencies[position] = frequencies[position - 1];
                    position--;
                }
                symbols[position] = block[i];
                frequencies[position] = score;
            }
        }
        // The marker must have been seen and cannot sit at index 0; otherwise the block is
        // rejected.
        if ((origin < 1) || (origin >= remaining))
        {
            throw new IOException(StringTable.GetString(1522909241));
        }
        // Each link packs a byte into its top 8 bits and, in its low 24 bits, the number of times
        // that byte occurred earlier in the block; the marker gets no link.
        int[] links = new int[remaining];
        int[] counts = new int[256];
        {
            for (int k = 0; k < origin; k++)
            {
                sbyte symbol = (sbyte)block[k];
                links[k] = (symbol << 24) | (counts[255 & symbol] & 16777215);
                counts[255 & symbol]++;
            }
        }
        {
            for (int k = origin + 1; k < remaining; k++)
            {
                sbyte symbol = (sbyte)block[k];
                links[k] = (symbol << 24) | (counts[255 & symbol] & 16777215);
                counts[255 & symbol]++;
            }
        }
        // counts become starting indices in byte order, beginning at 1 because slot 0 belongs to
        // the marker. With two 5 bytes and one 9 byte, byte 5 starts at 1 and byte 9 at 3.
        int total = 1;
        {
            for (int k = 0; k < 256; k++)
            {
                int count = counts[k];
                counts[k] = total;
                total += count;
            }
        }
        // Starting at index 0, each link yields the previous output byte and the next index, so
        // the block is rewritten back to front into slots remaining-2 down to 0.
        int index = 0;
        int output = remaining - 1;
        while (output > 0)
        {
            int link = links[index];
            sbyte symbol = (sbyte)((int)((uint)(links[index]) >> 24));
            block[--output] = (byte)symbol;
            index = counts[255 & symbol] + (link & 16777215);
        }
        // In a consistent block the walk ends exactly at the marker's index.
        if (index != origin)
        {
            throw new IOException(StringTable.GetString(1522909241));
        }
        return remaining;
    }

    /// <summary>
    /// Uses the same bit tree as DecodeSymbol, but every bit comes from the decoder's unmodelled
    /// DecodeBit.
    /// </summary>
    private int ReadBits(int bits)
    {
        int value = 1;
        int limit = 1 << bits;
        while (value < limit)
        {
            int bit = decoder.DecodeBit();
            value = (value << 1) | bit;
        }
        return value - limit;
    }
}
