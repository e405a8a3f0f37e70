/*
 * Compresses a stream in blocks of up to 4096 input bytes and restores it. Compress writes one
 * leading 0x01 byte, then creates a compressor per block that tokenizes it into literals and
 * back-references, collected in groups of up to eight, and writes either a compressed chunk or a
 * raw chunk padded to 4096 bytes. Decompress skips the leading byte and reads each chunk by its
 * 12-bit size field plus 3, using bit 15 to tell compressed from raw.
 */
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Implements LZ-style compression and decompression in chunks of up to 4096 bytes.
/// </summary>
internal sealed class LzCompressor
{
    private readonly byte[] data;
    private readonly BinaryWriter writer;
    private int tokenSize;
    private readonly List<TokenGroup> groups = new List<TokenGroup>();
    private TokenGroup currentGroup = new TokenGroup();

    private LzCompressor(byte[] input, BinaryWriter output)
    {
        this.data = input;
        this.writer = output;
    }

    /// <summary>
    /// Decompresses compressed data.
    /// </summary>
    internal static void Decompress(Stream input, MemoryStream output)
    {
        BinaryReader reader = new BinaryReader(input);
        BinaryWriter outWriter = new BinaryWriter(output);

        reader.ReadByte();

        // The loop stops with one byte left, so a single trailing byte is never read as a chunk.
        while (reader.BaseStream.Position < reader.BaseStream.Length - 1)
        {
            byte flags;
            int bit, chunkStart, chunkSize;
            // Back-references are resolved against output written since this chunk began, so a
            // reference never reaches into an earlier chunk.
            int outputStart = (int)outWriter.BaseStream.Position;
            chunkStart = (int)reader.BaseStream.Position;

            ushort header = reader.ReadUInt16();
            // The size includes the 2-byte header: header 0xa005 is compressed with size 8,
            // leaving 6 bytes of groups.
            chunkSize = (header & 0x0fff) + 3;

            if ((header >> 15) != 0)
            {
                while (reader.BaseStream.Position < chunkStart + chunkSize)
                {
                    flags = reader.ReadByte();

                    for (bit = 0; bit < 8 && reader.BaseStream.Position < chunkStart + chunkSize; ++bit)
                    {
                        // Flag bits are used from the least significant up: 0 means one literal
                        // byte, 1 means a two-byte reference.
                        if ((flags & 1) == 0)
                        {
                            byte literal = reader.ReadByte();
                            outWriter.Write(literal);
                        }
                        else
                        {
                            ushort reference = reader.ReadUInt16();
                            int position = (int)outWriter.BaseStream.Position - outputStart;
                            LzBackReference.CopyBackReference(reference, position, outWriter);
                        }
                        flags >>= 1;
                    }
                }
            }
            else
            {
                // Raw header 0x3fff has bit 15 clear and size 0xfff + 3 = 4098, so 4096 bytes
                // follow, matching WriteRaw's padding.
                outWriter.Write(reader.ReadBytes(chunkSize - 2));
            }
        }
    }

    /// <summary>
    /// Compresses data in chunks of up to 4096 bytes.
    /// </summary>
    internal static void Compress(Stream input, MemoryStream output)
    {
        BinaryWriter outWriter = new BinaryWriter(output);
        outWriter.Write((byte)0x01);
        BinaryReader reader = new BinaryReader(input);

        try
        {
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                // A 10000-byte input becomes blocks of 4096, 4096 and 1808 bytes.
                int count = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
                if (count > 4096)
                {
                    count = 4096;
                }
                LzCompressor compressor = new LzCompressor(reader.ReadBytes(count), outWriter);
                compressor.CompressChunk();
            }
        }
        finally
        {
            // Disposing the reader also closes the input stream; the output writer is not
            // disposed.
            reader.Dispose();
        }
    }

    private void CompressChunk()
    {
        this.Tokenize();
        // A token size of 4096 or more means the compressed form would not be smaller, so the
        // block is written raw.
        if (this.tokenSize >= 4096)
        {
            this.WriteRaw();
        }
        else
        {
            this.WriteTokens();
        }
    }

    private void Tokenize()
    {
        this.groups.Clear();
        this.tokenSize = 0;
        int position = 0;

        // tokenSize counts encoded token bytes plus one flag byte per group; stopping at 4096 may
        // leave input untokenized, which is harmless because that case is written raw.
        while (position < this.data.Length && this.tokenSize < 4096)
        {
            LzBackReference token = this.FindToken(position);
            position += token.GetLength();
            this.AddToken(token);
            this.tokenSize += token.GetBytes().Length;
        }

        if (this.currentGroup.GetCount() > 0)
        {
            this.groups.Add(this.currentGroup);
            ++this.tokenSize;
        }
    }

    private void AddToken(LzBackReference token)
    {
        // Eight tokens fill one flag byte, so a full group is stored, counted as one flag byte,
        // and replaced.
        if (this.currentGroup.GetCount() == 0x08)
        {
            this.groups.Add(this.currentGroup);
            this.currentGroup = new TokenGroup();
            ++this.tokenSize;
        }

        this.currentGroup.Add(token);
    }

    /// <summary>
    /// Finds the best repeated portion of data in the input to create a compression token.
    /// </summary>
    private LzBackReference FindToken(int position)
    {
        int candidate, bestLength, current, matchLength, source;
        int start = position;
        int bestStart;
        int length = this.data.Length;

        candidate = start - 1;
        bestLength = 0;
        bestStart = 0;

        // Brute-force search over every earlier position; since only strictly longer matches
        // replace the best, ties keep the nearest candidate. A match may run past the current
        // position, overlapping the bytes it copies.
        for (; candidate >= 0; --candidate)
        {
            source = candidate;
            current = start;
            matchLength = 0;

            for (; current < length && this.data[current] == this.data[source]; ++source, ++current)
            {
                ++matchLength;
            }

            if (matchLength > bestLength)
            {
                bestLength = matchLength;
                bestStart = candidate;
            }
        }

        // Matches shorter than 3 bytes become literals; position 0 is always a literal because no
        // earlier data exists.
        if (bestLength >= 0x03)
        {
            return LzBackReference.FromBackReference(position, bestStart, bestLength);
        }

        return LzBackReference.FromLiteral(this.data[position]);
    }

    /// <summary>
    /// Writes out the chunk uncompressed, padded to 4096 bytes.
    /// </summary>
    private void WriteRaw()
    {
        this.writer.Write((ushort)0x3fff);
        this.writer.Write(this.data);

        // The zero padding is part of the chunk and comes back from Decompress as data.
        for (int padding = 4096 - this.data.Length, i = 0; i < padding; ++i)
        {
            this.writer.Write((byte)0);
        }
    }

    /// <summary>
    /// Writes out the chunk header and all token groups to the output stream.
    /// </summary>
    private void WriteTokens()
    {
        // The decoder adds 3 to the size field, so tokenSize - 1 covers the tokens plus the 2-byte
        // header: tokenSize 100 gives 0xa063, decoded as 99 + 3 = 102.
        ushort header = (ushort)(0xa000 | (this.tokenSize - 1));
        this.writer.Write(header);

        foreach (TokenGroup group in this.groups)
        {
            this.writer.Write(group.GetBytes());
        }
    }
}
