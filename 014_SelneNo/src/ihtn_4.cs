using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class BitStreamReader
{
    #region Fields

    // Inner stream for reading
    public readonly Stream BaseStream;

    // Current read/unget buffer
    protected BitBuffer buffer;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStreamReader"/> class.
    /// </summary>
    /// <exception cref="ArgumentNullException">input is null</exception>
    /// <exception cref="ArgumentOutOfRangeException">bufferSize must be 1 or larger</exception>
    public BitStreamReader(Stream input, int bufferSize = 4)
    {
        if (input == null)
        {
            throw new ArgumentNullException(nameof(input));
        }

        if (bufferSize <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferSize));
        }

        BaseStream = input;
        // A byte index of -1 marks that nothing is loaded yet, so the first ReadBits fills the
        // buffer.
        buffer.SetBuffer(new byte[bufferSize]);
        // The valid length starts at the full buffer size so BitPosition subtracts a whole buffer
        // after each full fill.
        buffer.SetValidLength(bufferSize);
        buffer.SetByteIndex(-1);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the position of the bit-level reader, in bits.
    /// </summary>
    public ulong BitPosition()
    {
        // While nothing is buffered, the position is the stream position in bits, which the formula
        // below would not give.
        if (buffer.GetByteIndex() == -1)
        {
            return (ulong)BaseStream.Position * 8ul;
        }

        // Bits before the buffer's start plus bits consumed inside it. Example: stream position 8
        // after a 4-byte fill, byte index 1, bit index 3 gives (8 - 4 + 1) * 8 + 3 = 43.
        return (ulong)((((BaseStream.Position - buffer.GetValidLength()) + buffer.GetByteIndex()) * 8) + buffer.GetBitIndex());
    }

    #endregion

    /// <summary>
    /// Seeks the specified position.
    /// </summary>
    /// <param name="position">The position to seek to.</param>
    public void SeekTo(long position)
    {
        BaseStream.Position = position;

        // The buffer and offset position must not be stale!
        buffer.Reset();
    }

    /// <summary>
    /// Determines whether byte aligned.
    /// </summary>
    /// <returns><c>true</c> if byte aligned; otherwise, <c>false</c>.</returns>
    public bool IsByteAligned()
    {
        // A bit index of 8 counts as aligned because the byte is fully consumed but not yet
        // advanced.
        if (buffer.GetBitIndex() != 0 && buffer.GetBitIndex() != 8)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Determines whether this instance has more data.
    /// </summary>
    /// <returns><c>true</c> if this instance has more data; otherwise, <c>false</c>.</returns>
    public bool HasMoreBits()
    {
        // A loaded byte with unread bits, or unread bytes after it, counts as data. Otherwise only
        // the stream position decides.
        if (buffer.GetByteIndex() >= 0 && (buffer.GetBitIndex() < 8 || buffer.GetByteIndex() + 1 < buffer.GetValidLength()))
        {
            return true;
        }
        else if (BaseStream.CanRead)
        {
            return BaseStream.Position < BaseStream.Length;
        }

        return false;
    }

    /// <summary>
    /// Reloads the buffer.
    /// </summary>
    /// <returns></returns>
    protected int FillBuffer()
    {
        // Near the end of the stream a fresh zeroed array is used, so bytes past the end read as
        // zero. The valid length shrinks to the bytes actually left.
        if (BaseStream.Position + buffer.GetBuffer().Length > BaseStream.Length)
        {
            buffer.SetBuffer(new byte[buffer.GetBuffer().Length]);
            buffer.SetValidLength((int)(BaseStream.Length - BaseStream.Position));
        }

        buffer.SetByteIndex(0);
        // Returns the byte count from Read. Callers here ignore it and rely on the zero padding.
        return BaseStream.Read(buffer.GetBuffer(), 0, buffer.GetBuffer().Length);
    }

    /// <summary>
    /// Reads the bits.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException">count must be between 0 and 32 - count</exception>
    public int ReadBits(int count)
    {
        // A count of 0 returns 0 without touching the buffer. Only 1 to 32 bits fit the int
        // result.
        if (count <= 0 || count > 32)
        {
            if (count == 0)
            {
                return 0;
            }

            throw new ArgumentOutOfRangeException(nameof(count));
        }

        int output = 0;
        var locCount = count;

        // Fill the state buffer if at the end
        if (buffer.GetByteIndex() < 0)
        {
            FillBuffer();
        }

        while (locCount > 0)
        {
            // If at the end of the buffer, read more in
            if (buffer.GetBitIndex() == 8)
            {
                buffer.SetBitIndex(0);
                buffer.SetByteIndex(buffer.GetByteIndex() + 1);

                // Reload the buffer
                if (buffer.GetByteIndex() == buffer.GetBuffer().Length)
                {
                    FillBuffer();
                }
            }

            // Count the bits that are in the current byte
            int partcount = Math.Min(locCount, 8 - buffer.GetBitIndex());

            // Add out the number of bits, and advance counters
            var mask = (1 << partcount) - 1;
            // Earlier bits shift left, so the first bit read ends up highest. With count 32 the
            // first bit lands in the sign bit and the result can be negative.
            output <<= partcount;
            // Bits are taken most-significant first. Example: byte 0xB4 (10110100), bit index 2,
            // partcount 3 gives (180 >> 3) & 7 = 6, the bits 110.
            output |= (buffer.GetBuffer()[buffer.GetByteIndex()] >> (8 - buffer.GetBitIndex() - partcount)) & mask;
            buffer.SetBitIndex(buffer.GetBitIndex() + partcount);

            // Adjust the remaining count
            locCount -= partcount;
        }

        return output;
    }

    /// <summary>
    /// Reads a string.
    /// </summary>
    /// <returns></returns>
    public string ReadNullTerminatedString()
    {
        string output = string.Empty;
        int readVal;
        do
        {
            // The do-while appends before testing, so the terminating zero character is part of
            // the returned string. Each byte maps to the char with the same code.
            readVal = ReadBits(8);
            char c = Convert.ToChar(readVal);
            output = output + c;
        }
        while (readVal != 0);

        return output;
    }

    /// <summary>
    /// Reads the bit.
    /// </summary>
    /// <returns></returns>
    public bool ReadBit()
    {
        return Convert.ToBoolean(ReadBits(1));
    }

    /// <summary>
    /// Peeks this instance.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <returns></returns>
    public int PeekBits(int count)
    {
        // BitBuffer is a struct, so this assignment snapshots the indices. Restoring it and the
        // stream position undoes the read.
        BitBuffer localCopy = buffer;
        localCopy.SetBasePosition(BaseStream.Position);
        int output = ReadBits(count);
        BaseStream.Position = localCopy.GetBasePosition();
        buffer = localCopy;
        return output;
    }

    /// <summary>
    /// Skips this instance.
    /// </summary>
    public void SkipBits(int bitCount)
    {
        int count = bitCount;

        // Check if we can skip straight to bits in the file
        int bytedistance = Math.Min(count, (buffer.GetBuffer().Length - Math.Max(buffer.GetByteIndex(), 0)) * 8 - buffer.GetBitIndex());
        int skipdistance = Math.Min(count, bytedistance);
        while (skipdistance > 32)
        {
            ReadBits(32);
            skipdistance -= 32;
            count -= 32;
        }

        ReadBits(skipdistance);

        count -= skipdistance;

        if (count == 0)
        {
            return;
        }

        // Skip the bytes
        BaseStream.Seek(count / 8, SeekOrigin.Current);

        count %= 8;

        // Load the buffer
        buffer.SetByteIndex(0);
        buffer.SetBitIndex(0);

        // When the seek lands at or past the end, byte index -1 makes the next ReadBits try to
        // refill.
        if (BaseStream.CanRead && BaseStream.Position < BaseStream.Length)
        {
            FillBuffer();
        }
        else
        {
            buffer.SetByteIndex(-1);
        }

        if (count == 0)
        {
            return;
        }

        // Skip the remaining bits
        ReadBits(count);
    }

    /// <summary>
    /// Peeks at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    public int ReadBitAt(long index)
    {
        BitBuffer localCopy = buffer;
        localCopy.SetBasePosition(BaseStream.Position);
        buffer.Reset();

        // Seek to position
        long byteDest = index / 8;
        long bitOffset = index % 8;
        BaseStream.Position = byteDest;
        int output = 0;
        // Reads bitOffset + 1 single bits and keeps the last, which is the bit at the index.
        for (int i = 0; i <= bitOffset; i++)
        {
            output = ReadBits(1);
        }

        // Restores the caller's stream position and buffer indices so the lookup leaves reading
        // position unchanged.
        BaseStream.Position = localCopy.GetBasePosition();
        buffer = localCopy;

        return output;
    }

    /// <summary>
    /// Represents sequential bites of data from the underlying stream
    /// </summary>
    protected struct BitBuffer
    {
        #region Fields

        // Current data buffer and position
        private byte[] data;
        private int validLength;
        private int byteIndex;
        private int bitIndex;

        // Base stream position of the buffer
        private long basePosition;
        #endregion

        #region Properties
        public readonly byte[] GetBuffer()
        {
            return data;
        }

        public void SetBuffer(byte[] value)
        {
            data = value;
        }

        public readonly int GetValidLength()
        {
            return validLength;
        }

        public void SetValidLength(int value)
        {
            validLength = value;
        }

        public readonly int GetByteIndex()
        {
            return byteIndex;
        }

        public void SetByteIndex(int value)
        {
            byteIndex = value;
        }

        public readonly int GetBitIndex()
        {
            return bitIndex;
        }

        public void SetBitIndex(int value)
        {
            bitIndex = value;
        }
        public readonly long GetBasePosition()
        {
            return basePosition;
        }

        public void SetBasePosition(long value)
        {
            basePosition = value;
        }

        #endregion

        /// <summary>
        /// Flushes (clears) the buffer.
        /// </summary>
        public void Reset()
        {
            this.SetBitIndex(0);
            // A byte index of -1 forces the next ReadBits to reload from the stream position.
            this.SetByteIndex(-1);

            for (int i = 0; i < this.GetBuffer().Length; i++)
            {
                this.GetBuffer()[i] = 0;
            }
        }

        public string ToHexString()
        {
            List<string> tmp = new List<string>();

            foreach (byte b in this.GetBuffer())
            {
                // convert each byte to its hex character equivalent
                string x = Convert.ToString(b, 16);

                // Hexadecimal format requires two digits, so 
                // pad single char strings with preceding zero
                tmp.Add(x.PadLeft(2, '0'));
            }

            // Example: bytes 0x0A and 0xFF give "0a ff".
            return string.Join(" ", tmp.ToArray());
        }
    }
}

internal sealed class UsageContainer
{
    private IList<ApiRequestLog> usages;

    public UsageContainer()
    {
        this.Usages = new List<ApiRequestLog>();
    }

    public UsageContainer(List<ApiRequestLog> imageUsages)
    {
        this.Usages = imageUsages;
    }

    public IList<ApiRequestLog> Usages
    {
        get
        {
            return this.usages;
        }

        set
        {
            this.usages = value;
        }
    }
}

internal sealed class Margins : FilterableBase
{
    private ColorMatrixType source;

    private float left;

    private float top;

    private float right;

    private float bottom;

    public ColorMatrixType GetSource()
    {
        return this.source;
    }

    public void SetSource(ColorMatrixType value)
    {
        this.source = value;
    }

    public float GetLeft()
    {
        return this.left;
    }

    public void SetLeft(float value)
    {
        this.left = value;
    }

    public float GetTop()
    {
        return this.top;
    }

    public void SetTop(float value)
    {
        this.top = value;
    }

    public float GetRight()
    {
        return this.right;
    }

    public void SetRight(float value)
    {
        this.right = value;
    }

    public float GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(float value)
    {
        this.bottom = value;
    }
}

internal sealed class EnumNameParser : ValueConverter<FormatKind3>
{
    public override string Encode(FormatKind3 value)
    {
        switch (value)
        {
            case FormatKind3.Area:
                return "area";
            case FormatKind3.Hotspot:
                return "hotspot";
            case FormatKind3.AreaRegion:
                return "arearegion";
            case FormatKind3.None:
                return "none";
        }

        throw new ArgumentException("Unknown Hotspot Type");
    }

    public override bool TryParse(string text, out FormatKind3 value)
    {
        // Matching ignores case because the text is lowered first, and the names that Encode
        // returns parse back to the same value.
        var typeString = text.ToLower();

        switch (typeString)
        {
            case "area":
                value = FormatKind3.Area;
                return true;
            case "hotspot":
                value = FormatKind3.Hotspot;
                return true;
            case "arearegion":
                value = FormatKind3.AreaRegion;
                return true;
            case "none":
                value = FormatKind3.None;
                return true;
        }

        // Unrecognised text throws ArgumentException, so this method only ever returns true.
        throw new ArgumentException("Unknown Hotspot Type");
    }
}

internal sealed class TiffIfdLoader : TiffReaderBase2
{
    /// <summary>
    /// Reads the specified data.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="start">The start.</param>
    /// <param name="dataTypes">The data types.</param>
    public bool TryReadDataTypes(TiffStreamReader stream, long start, List<TiffDataType> dataTypes)
    {
        try
        {
            // Reads at most 8 bytes, fewer when the stream ends sooner, so short streams still
            // yield an identifier to compare.
            var identifier = stream.cvpu(start, Math.Min(8, stream.Length - start));
            if (StringDecoder.DecodeString(312534535).Equals(identifier))
            {
                // Either recognised identifier leads to the same read: the tag array starting 12
                // bytes past start.
                dataTypes.AddRange(TiffMetadataReader.ReadTagArray(stream, start + 12));
                return true;
            }
            else if (!StringDecoder.DecodeString(312534550).Equals(identifier))
            {
                return false;
            }

            dataTypes.AddRange(TiffMetadataReader.ReadTagArray(stream, start + 12));
            return true;
        }
        catch (Exception)
        {
            // Any failure, including truncated tag data, is reported as false rather than thrown.
            return false;
        }
    }
}

internal sealed class MappedArrayAccessor<T> : DataStream<T> where T : struct
{
    private readonly long blockSize;
    private bool useStreamFallback;

    public MappedArrayAccessor(MemoryMappedAccessor accessor, long blockSize) : base(accessor)
    {
        this.blockSize = blockSize;
        this.useStreamFallback = false;
    }

    public override void ReadBlock(int index, CacheEntry<T> entry)
    {
        // Runs TransferBlock under the write lock, so block transfers do not overlap.
        this.bkku.InvokeWithWriteLock<int, T[], MemoryMappedFileAccess, AccessorAction, StreamAction>(this.TransferBlock, index, entry.GetData(), MemoryMappedFileAccess.Write, WriteView, WriteView);
    }

    public override void WriteBlock(int index, CacheEntry<T> entry)
    {
        this.bkku.InvokeWithWriteLock<int, T[], MemoryMappedFileAccess, AccessorAction, StreamAction>(this.TransferBlock, index, entry.GetData(), MemoryMappedFileAccess.Read, ReadView, ReadView);
    }

    public override void SetCapacity(long capacity)
    {
        this.bkku.InvokeWithReadLock<long>(this.UpdateFileLength, capacity);
    }

    private static void ReadView(T[] data, MemoryMappedViewAccessor view)
    {
        view.ReadArray(0, data, 0, data.Length);
    }

    private static void WriteView(T[] data, MemoryMappedViewAccessor view)
    {
        view.WriteArray(0, data, 0, data.Length);
    }

    private static void ReadView(T[] data, MemoryMappedViewStream view)
    {
        int i;
        // Elements are packed back to back, sizeOfT bytes apart. Element i starts at i * sizeOfT
        // in the staging buffer.
        int sizeOfT = TypeIdCache<T>.Id;
        using var ms = new ByteBuffer8();

        ms.SetLength(data.Length * sizeOfT);
        // The view is copied into a staging buffer sized for exactly data.Length elements before
        // unmarshalling.
        view.CopyTo(ms, (int)ms.Length);

        for (i = 0; i < data.Length; i++)
        {
            data[i] = (T)Marshal.PtrToStructure(StructMarshal<T>.bcos(i * sizeOfT, ms.WgnZVQ4lL1adF7EXkhaPY9vlGgCBRp()), StructMarshal<T>.bcor);
        }
    }

    private static void WriteView(T[] data, MemoryMappedViewStream view)
    {
        int i;
        int sizeOfT = TypeIdCache<T>.Id;
        using var ms = new ByteBuffer8();
        ms.SetLength(data.Length * sizeOfT);

        for (i = 0; i < data.Length; i++)
        {
            IntPtr ptr = StructMarshal<T>.bcos(i * sizeOfT, ms.WgnZVQ4lL1adF7EXkhaPY9vlGgCBRp());
            Marshal.StructureToPtr(data[i], ptr, false);
            Marshal.DestroyStructure(ptr, StructMarshal<T>.bcor);
        }

        // The marshalled elements reach the view only here, after all of them are written into the
        // staging buffer.
        ms.CopyTo(view, (int)ms.Length);
    }

    private void TransferBlock(MemoryMappedAccessor file, int index, T[] data, MemoryMappedFileAccess access, AccessorAction accessorAction, StreamAction streamAction)
    {
        // This check runs before either transfer path, so the stream fallback keeps the same
        // capacity limit.
        if (this.blockSize * index + ((long)data.Length * TypeIdCache<T>.Id) > file.GetDataLength())
        {
            throw new ArgumentOutOfRangeException(nameof(index), "Data exceeds capacity, specify a smaller length.");
        }

        if (useStreamFallback is true)
        {
            this.TransferViaStream(file, index, data, access, streamAction);
            return;
        }

        try
        {
            using MemoryMappedViewAccessor accessor = file.GetMappedFile().CreateViewAccessor(this.blockSize * index, this.blockSize, access);
            accessorAction(data, accessor);
        }
        catch (ArgumentException)
        {
            // Once an ArgumentException occurs here, the flag stays set and all later transfers on
            // this instance use view streams.
            useStreamFallback = true;
            this.TransferViaStream(file, index, data, access, streamAction);
        }
    }

    private void TransferViaStream(MemoryMappedAccessor file, int index, T[] data, MemoryMappedFileAccess access, StreamAction streamAction)
    {
        using MemoryMappedViewStream s = file.GetMappedFile().CreateViewStream(this.blockSize * index, this.blockSize, access);
        streamAction(data, s);
    }

    private void UpdateFileLength(TempFileBackedStorage file, long length)
    {
        file.UpdateLength(length);
    }

    /// <summary>
    /// Represents an action against a memory-mapped file view stream.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="view">The view stream.</param>
    private delegate void StreamAction(T[] data, MemoryMappedViewStream view);

    /// <summary>
    /// Represents an action against a memory-mapped file view accessor.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="view">The view accessor.</param>
    private delegate void AccessorAction(T[] data, MemoryMappedViewAccessor view);
}
