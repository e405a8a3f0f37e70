/*
 * Exposes a read-only, seekable view of length bytes taken from a base stream in fixed-size
 * sectors. Read limits the request to the bytes left before length, then copies sector by sector
 * from the arrays that dhjm() returns, moving position forward by each copied piece. ReadSector
 * seeks the base stream to a sector's byte offset, reads one sector and keeps it in a small
 * dictionary cache under the caller's key. Position is the only moving state, and Seek, the
 * Position property and Read all share it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZenbeMex.XAttr;

internal sealed partial class ChunkedStream : Stream
{
    /// <summary>
    /// Constructor
    /// </summary>
    internal ChunkedStream(Stream baseStream, WriterBase2 writer, uint startSector, int length, int sectorSize)
    {
        this.writer = writer;
        this.length = length;
        this.startSector = startSector;
        this.baseStream = baseStream;
        this.sectorSize = sectorSize;
        position = 0;
    }

    public override void Flush()
    {
        throw new NotImplementedException();
    }

    public override void Close()
    {
        throw new NotImplementedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                position = offset;
                break;

            case SeekOrigin.Current:
                position += offset;
                break;

            case SeekOrigin.End:
                // Measures relative to the end: with a length of 1000, an offset of -10 gives 990.
                // No bounds check is made here; Read clamps reads that fall outside the stream.
                position = length + offset;
                break;

        }
        return position;
    }
    public override void SetLength(long value)
    {
        throw new NotImplementedException();
    }

    public override int ReadByte()
    {
        byte[] buffer = new byte[1];
        // A zero-byte read means position is at or past length, so this returns the -1 that Stream
        // uses for end of stream.
        if (Read(buffer, 0, 1) == 0)
            return -1;
        return buffer[0];
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Example: length 1000, position 990 and count 50 give 10. A position at or past length
        // gives zero or a negative value, which the next line turns into 0, so Read returns 0.
        int available = Math.Min(count, (int)(length - position));
        available = Math.Max(available, 0);

        long bytesRead;
        int target;
        long chunk;


        bytesRead = 0;
        target = offset;

        while (available > bytesRead)
        {
            byte[] sector = dhjm();

            // Offset inside the current sector. With sectorSize 512 and position 700 it is 188, so
            // at most 324 bytes come from this sector before the loop moves on to the next one.
            int sectorOffset = (int)position % sectorSize;
            chunk = Math.Min(sectorSize - sectorOffset, available - bytesRead);
            Array.Copy(sector, sectorOffset, buffer, target, chunk);

            position += chunk;
            bytesRead += chunk;
            target += (int)chunk;

        }

        return (int)(bytesRead);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotImplementedException();
    }

    public override void WriteByte(byte value)
    {
        throw new NotImplementedException();
    }

    public override bool CanRead
    {
        [DisplayName]
        get { return true; }
    }

    public override bool CanSeek
    {
        [DisplayName]
        get { return true; }
    }

    public override bool CanWrite
    {
        [DisplayName]
        get { return false; }
    }

    public override long Length
    {
        [DisplayName]
        get { return length; }
    }

    public override long Position
    {
        [DisplayName]
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }

    private static bool IsSpecialSector(uint sector)
    {
        return sector == 0xFFFFFFFE || sector == uint.MaxValue;
    }

    private byte[] ReadSector(long key, uint sector)
    {
        BinaryReader reader = new BinaryReader(baseStream);
        // BinaryReader.ReadBytes returns fewer than sectorSize bytes when the base stream ends
        // early, and that shorter array is cached and returned as it is.
        baseStream.Position = SectorConverter.ToByteOffset(sector, sectorSize);
        byte[] data = reader.ReadBytes(sectorSize);

        // Evicts only when more than CacheCapacity entries are held, and removes whichever key the
        // dictionary enumerates first. The break stops after one removal, because going on with
        // the enumeration after a removal would throw. Add throws if the key is already cached.
        if (cache.Count > CacheCapacity)
        {
            foreach (long cachedKey in cache.Keys)
            {
                cache.Remove(cachedKey);
                break;
            }
        }
        cache.Add(key, data);

        return data;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly long length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint startSector;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WriterBase2 writer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int sectorSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream baseStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint currentSector;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<long, byte[]> cache = new Dictionary<long, byte[]>(CacheCapacity);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int currentIndex = int.MinValue;
    private static readonly int CacheCapacity = 10;
}
