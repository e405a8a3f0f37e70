/*
 * Reads a fixed number of values from a compressed section of a stream. The constructor notes
 * where the section ends, reads a 16-bit value from the raw stream, and then points the shared
 * reader at a checksum-computing decompressor. Each ReadCurrent passes the next index to the
 * generator, which reads through that reader. Dispose must run once reading is done: it restores
 * the raw stream, checks the stored checksum and seeks past the section.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Fbx;

/// <internal/>
internal sealed class CompressedPropertyValue<T0> : IDataCursor<T0>, IDisposable
{
    private readonly long endPosition;
    private readonly BinaryStreamReader7 reader;
    private readonly Stream baseStream;
    private readonly AdlerChecksumStream decompressor;
    private readonly Generator<T0> generator;

    private int rowCount;
    private int columnCount;

    /// <internal/>
    public CompressedPropertyValue(BinaryStreamReader7 reader, int count, int length, Generator<T0> t)
    {
        this.baseStream = reader.GetStream();
        // The length covers the 16-bit value, the compressed data and the 4-byte checksum at the
        // end, because the end is measured from before the ReadShort call.
        this.endPosition = this.baseStream.Position + length;
        this.decompressor = new AdlerChecksumStream(reader.GetStream(), CompressionMode4.Decompress, true);
        this.SetColumnCount(count);
        reader.ReadShort();
        this.reader = reader;
        this.reader.SetStream(this.decompressor);
        this.generator = t;
    }

    /// <internal/>
    public int RowCount()
    {
        return this.rowCount;
    }

    private void SetRowCount(int value)
    {
        this.rowCount = value;
    }


    /// <internal/>
    public int ColumnCount()
    {
        return this.columnCount;
    }

    private void SetColumnCount(int value)
    {
        this.columnCount = value;
    }

    /// <internal/>
    public T0 ReadCurrent()
    {
        // RowCount is the index of the next value and ColumnCount is the total, so reading past
        // the total throws.
        if (this.RowCount() >= this.ColumnCount())
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923362603));
        }

        try
        {
            int current = this.RowCount();
            // The index is advanced before the generator runs, so a failed read still consumes it.
            this.SetRowCount(current + 1);

            T0 result = this.generator(current);
            return result;
        }
        catch (pet)
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923361751));
        }
    }

    public void Dispose()
    {
        this.reader.SetStream(this.baseStream);

        const int checksumSize = 4; // Adler32

        this.reader.GetStream().Position = this.endPosition - checksumSize;
        this.reader.EnsureBytes(checksumSize, false);

        int checksum = 0;

        for (int i = 0; i < checksumSize; i++)
        {
            // Bytes are combined most significant first, so 01 02 03 04 gives 0x01020304.
            checksum = (checksum << 8) + this.reader.GetBuffer()[i]; // Checksum is stored in big-endian order.
        }

        if (checksum != this.decompressor.ticclXsXYKOseY4())
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923361784));
        }

        // On success, leaves the stream at the end of the section whether or not all values were
        // read.
        this.reader.GetStream().Seek(this.endPosition, SeekOrigin.Begin);
    }
}
