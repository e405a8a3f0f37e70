/*
 * Loads and saves a table of 16-byte entries, each holding a size and an id, whose location and
 * sizes are kept in DwgHeaderVariables. LoadEntries reads a block at the header's start offset and
 * decodes it with DataCodec. When the stored size is below the full length it also decompresses
 * the block with LzDecompressor2. It then adds one FileTimeRecord per entry to the shared
 * dictionary, keyed by id. SaveEntries writes the dictionary back uncompressed at the current
 * stream position and updates the header to match.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class EntryTableFile
{
    private readonly Stream stream;

    private readonly DwgHeaderVariables header;

    private readonly Dictionary<int, FileTimeRecord> entries;

    public EntryTableFile(Stream stream, DwgHeaderVariables header, Dictionary<int, FileTimeRecord> entries)
    {
        this.stream = stream;
        this.header = header;
        this.entries = entries;
    }

    public void LoadEntries()
    {
        FileTimeRecord record;
        byte[] numArray3;
        int num8;

        long value = this.header.GetOffset3();
        long position = this.header.GetOffset6();
        long length = this.header.GetOffset7();
        int numLongs = this.header.GetRevision();
        long streamLength = this.stream.Length;
        // Offset3 is the block start, Offset6 the stored size and Offset7 the full length.
        // Revision multiplies the 8-aligned stored size when the page count is computed.
        if (value < 0L || value > streamLength || position < 0L || length < 0L || numLongs < 0)
            throw new InvalidDataException();
        long available = streamLength - value;
        if (position > available)
            throw new InvalidDataException();
        long alignedSize = position + 7L & -8L;
        if (numLongs > 0 && alignedSize > available / numLongs)
            throw new InvalidDataException();
        // Example: a stored size of 100 with Revision 1 gives an aligned size of 104. That is (104
        // + 238) / 239 = 1 page, and 1 * 255 rounded up to 8 = 256 bytes read.
        long pageCountValue = (alignedSize * numLongs + 238L) / 239L;
        long lenValue = pageCountValue * 255L + 7L & -8L;
        if (lenValue > available || lenValue > int.MaxValue)
            throw new InvalidDataException();
        int pageCount = (int)pageCountValue;
        int len = (int)lenValue;

        byte[] numArray1 = new byte[len];

        this.stream.Position = value;
        int totalRead = 0;
        while (totalRead < len)
        {
            int bytesRead = this.stream.Read(numArray1, totalRead, len - totalRead);
            if (bytesRead <= 0)
                throw new InvalidDataException();
            totalRead += bytesRead;
        }

        DataCodec codec = new DataCodec();
        byte[] data = codec.Decode(numArray1, pageCount);

        // The decoded data must hold at least the smaller of stored size and full length, because
        // one of the two copies below takes that many bytes.
        if (data == null || (position < length ? position : length) > data.Length)
            throw new InvalidDataException();

        byte[] numArray2 = new byte[length];
        if (position < length)
        {
            numArray3 = new byte[position];
            System.Array.Copy(data, numArray3, position);
            LzDecompressor2 decompressor = new LzDecompressor2(numArray3, numArray2);
            if (!decompressor.TryDecompress())
                throw new InvalidDataException();
        }
        else
            System.Array.Copy(data, numArray2, length);

        // Entry offsets are not stored. Each record's written value is a running sum of earlier
        // sizes starting at FormatOffsets.FrameSize, so record order decides the offsets. The id
        // is taken as an absolute value, trailing bytes short of 16 are ignored, and a repeated id
        // makes Dictionary.Add throw.
        long nextSectNum = FormatOffsets.FrameSize;
        int num7 = (int)((long)numArray2.Length / 16L);
        for (num8 = 0; num8 < num7; ++num8)
        {
            record = new FileTimeRecord();
            record.SetModifiedTicks(ByteConverter.ReadInt64At(numArray2, num8 * 16));
            long num1 = ByteConverter.ReadInt64At(numArray2, num8 * 16 + 8);
            record.SetCreatedTicks(num1 > 0L ? num1 : -num1);
            record.SetWrittenTicks(nextSectNum);
            nextSectNum += record.GetModifiedTicks();
            this.entries.Add((int)record.GetCreatedTicks(), record);
        }
    }

    public void SaveEntries(ulong seed)
    {
        MemoryStream memoryStream = new MemoryStream();
        foreach (FileTimeRecord record in this.entries.Values)
        {
            long num = record.GetModifiedTicks();
            ByteConverter.WriteInt64(num, memoryStream);
            ByteConverter.WriteInt64(record.GetCreatedTicks(), memoryStream);
        }

        byte[] numArray = memoryStream.ToArray();
        ulong _size = Crc64Hasher.MixSeedForward(seed, (uint)numArray.Length);
        Crc64Hasher.ComputeReflected(numArray, _size);

        DataCodec codec = new DataCodec();
        byte[] outputData = codec.Encode(numArray);

        long length = (long)numArray.Length;
        long size = length;
        // The start is taken before Write moves the stream. Because the stored size equals the
        // full length, LoadEntries takes the plain copy path when it reads this block back.
        this.header.SetOffset3(this.stream.Position);
        this.header.SetOffset6(length);
        this.header.SetOffset7(size);
        this.header.SetRevision(1);
        ulong dataSize = BufferAlignment.ComputeBufferSize((ulong)outputData.Length);
        byte[] buffer = BufferAlignment.ExtendBuffer(outputData, dataSize, seed);
        this.stream.Write(buffer, 0, buffer.Length);
    }
}
