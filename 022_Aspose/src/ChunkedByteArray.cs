using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class ChunkedByteArray : System.Collections.Generic.IEnumerable<byte>, System.Collections.IEnumerable, System.ICloneable
{
    private const int IDX_CHUNK_BITS = 20;

    private const int IDX_CHUNK_SIZE = 1048576;

    private const long IDX_CHUNK_MASK = 1048575L;

    private const int IDX_FILL_PAGE_SIZE = 4096;

    /// <summary>
    /// Chunks holding the buffer data.
    /// </summary>
    private byte[][] chunks;

    /// <summary>
    /// Total length of the buffer in bytes.
    /// </summary>
    private long bufferLength;

    /// <summary>
    /// Initializes a new buffer of the given size.
    /// </summary>
    /// <param name="size">Size of buffer instance</param>
    /// <exception cref="ArgumentOutOfRangeException"><strong>size</strong> is less than <strong>0</strong>.</exception>
    public ChunkedByteArray(long size)
    {
        if (size < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109670379), string.Format(StringTable.DecodeString(2109670166), size));
        }

        this.bufferLength = size;
        int chunkCount = GetChunkCount(size);
        this.chunks = new byte[chunkCount][];
        for (int i = 0; i < chunkCount; i++)
        {
            int chunkSize = GetChunkSize(i, size);
            this.chunks[i] = new byte[chunkSize];
        }
    }

    /// <summary>
    /// Initializes a new buffer with a copy of the given bytes.
    /// </summary>
    /// <param name="data">Intialized buffer data</param>
    public ChunkedByteArray(byte[] data) : this((long)data.Length)
    {
        if (data.Length > 0)
        {
            CopyFromArray(data, 0, this, 0L, data.Length);
        }
    }

    /// <summary>
    /// Initializes a new buffer with the bytes of the given integers.
    /// </summary>
    /// <param name="data">Intialized buffer data</param>
    public ChunkedByteArray(int[] data) : this((long)(data.Length * 4))
    {
        if (data.Length > 0)
        {
            int count = data.Length;
            for (int part = 0; part < 4; part++)
            {
                byte[] bytes = new byte[count];
                Buffer.BlockCopy(data, count * part, bytes, 0, count);
                CopyFromArray(bytes, 0, this, count * part, count);
            }
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkedByteArray" /> class.
    /// </summary>
    /// <param name="size">Size of buffer instance</param>
    /// <param name="defaultValue">Default value of every byte element.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Size cannot be a negative number.</exception>
    public ChunkedByteArray(long size, byte defaultValue) : this(size)
    {
        this.Fill(defaultValue);
    }

    #region [ Properties ]

    private static string overflowMessage = StringTable.DecodeString(2109670203);

    /// <summary>
    /// Gets one-side length of buffer instance.
    /// </summary>
    /// <returns>Length of the buffer.</returns>
    public long GetLength()
    {
        return bufferLength;
    }

    /// <summary>
    /// Check length of buffer
    /// </summary>
    /// <param name="size">Length of buffer</param>
    /// <exception cref="Exception">Gets thrown when length of buffer is too long.</exception>
    internal static void EnsureIntRange(long size)
    {
        if (size > int.MaxValue || size < 0L)
        {
            throw new Exception(overflowMessage);
        }
    }

    /// <summary>
    /// Check buffer size
    /// </summary>
    /// <param name="size">Buffer size</param>
    /// <param name="sizeName">Buffer identifier</param>
    /// <exception cref="Exception">Gets thrown when buffer size is too long..</exception>
    internal static void ThrowIfOutOfIntRange(long size, string sizeName)
    {
        if (size > int.MaxValue || size < 0L)
        {
            throw new Exception(overflowMessage + StringTable.DecodeString(2109491798) + sizeName);
        }
    }

    /// <summary>
    /// Buffer chunk count
    /// </summary>
    public int ChunkCount()
    {
        if (this.chunks == null)
        {
            return 0;
        }

        return this.chunks.Length;
    }

    /// <summary>
    /// Gets or sets byte in specific position.
    /// </summary>
    /// <param name="index">Index of buffer.</param>
    /// <returns>Byte at the position.</returns>
    public byte this[long index]
    {
        get
        {
            CheckIndex(index);
            int chunkIndex = GetChunkIndex(index);
            int chunkOffset = GetChunkOffset(index);
            return chunks[chunkIndex][chunkOffset];
        }

        set
        {
            CheckIndex(index);
            int chunkIndex = GetChunkIndex(index);
            int chunkOffset = GetChunkOffset(index);
            chunks[chunkIndex][chunkOffset] = value;
        }
    }

    #endregion

    #region [ Utils ]

    /// <summary>
    /// Generate default fill buffer array
    /// </summary>
    /// <param name="size">Size of array</param>
    /// <param name="defaultValue">Default value of every byte element.</param>
    /// <returns>Default array for filling</returns>
    private static byte[] CreateFillArray(int size, byte defaultValue)
    {
        byte[] bytes = new byte[size];
        
        if (defaultValue != 0)
        {
            for (int i = 0; i < size; i++)
            {
                bytes[i] = defaultValue;
            }
        }

        return bytes;
    }

    /// <summary>
    /// Fill buffer range
    /// </summary>
    /// <param name="value"> The value to assign to each byte of buffer.</param>
    public void Fill(byte value)
    {
        byte[] pattern = CreateFillArray(IDX_FILL_PAGE_SIZE, value);
        int remaining;
        int offset;
        int count;
        foreach (var chunk in this.chunks)
        {
            if (chunk.Length == 0)
            {
                break;
            }

            remaining = chunk.Length;
            offset = 0;
            int patternLength = pattern.Length;
            while (remaining > 0)
            {
                count = Math.Min(patternLength, remaining);
                Buffer.BlockCopy(pattern, 0, chunk, offset, count);
                offset += count;
                remaining -= count;
            }
        }
    }

    /// <summary>
    /// Export as a single byte array.
    /// </summary>
    /// <returns>System byte array</returns>
    public byte[] ToArray()
    {
        if (bufferLength > int.MaxValue)
        {
            throw new Exception(string.Format(StringTable.DecodeString(2109670061), bufferLength));
        }

        long offset;
        byte[] result = new byte[bufferLength];
        offset = 0L;
        foreach (var chunk in this.chunks)
        {
            Buffer.BlockCopy(chunk, 0, result, (int)offset, chunk.Length);
            offset += chunk.Length;
        }

        return result;
    }

    /// <summary>
    /// Export as a single int array.
    /// </summary>
    /// <returns>System int array</returns>
    internal int[] ToIntArray()
    {
        ChunkedByteArray.EnsureIntRange(this.GetLength() / 4L);

        long count = this.GetLength() / 4L;
        int[] result = new int[count];
        int offset = 0;
        foreach (var chunk in this.chunks)
        {
            Buffer.BlockCopy(chunk, 0, result, offset, chunk.Length);
            offset += chunk.Length;
        }

        return result;
    }

    /// <summary>
    /// Copies the contents of the buffer to another system byte array.
    /// </summary>
    /// <param name="destination">The array into which the data is copied.</param>
    /// <param name="destinationIndex">The index in the destination array at which copying begins.</param>
    /// <exception cref="ArgumentException"><strong>destinationIndex</strong> is out of array range.</exception>
    public void CopyTo(byte[] destination, int destinationIndex)
    {
        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109670140));
        }

        if (destinationIndex < 0 || destinationIndex + bufferLength > destination.Length)
        {
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109670123), destination.Length, destinationIndex + bufferLength));
        }

        long offset = 0L;

        foreach (var chunk in this.chunks)
        {
            Buffer.BlockCopy(chunk, 0, destination, (int)(destinationIndex + offset), chunk.Length);
            offset += chunk.Length;
            EnsureIntRange(offset);
        }
    }

    /// <summary>
    /// Copies the contents of the buffer to another system byte array.
    /// </summary>
    /// <param name="destination">The array into which the data is copied.</param>
    /// <param name="srcIndex">The index in the buffer at which copying begins.</param>
    /// <param name="count">The total number of involved bytes to copy.</param>
    /// <exception cref="ArgumentNullException"><strong>destination</strong> is <strong>null</strong>.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><strong>srcIndex</strong> is out of acceptable range.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><strong>count</strong> is out of acceptable range.</exception>
    /// <exception cref="ArgumentException"><strong>count</strong> is large than length of array <strong>destination</strong>.</exception>
    public void CopyTo(byte[] destination, long srcIndex, int count)
    {
        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109669973));
        }

        if (srcIndex < 0L || srcIndex >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669952), string.Format(StringTable.DecodeString(2109669967), bufferLength - 1L));
        }

        if (count < 0 || srcIndex + count > bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669786), string.Format(StringTable.DecodeString(2109669761), bufferLength - srcIndex));
        }

        if (destination.Length < count)
        {
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109669803), count, destination.Length));
        }

        long position = srcIndex;
        int remaining, bytesToCopy;
        int destinationOffset = 0;
        remaining = count;
        while (remaining > 0)
        {
            int chunkIndex = GetChunkIndex(position);
            int chunkOffset = GetChunkOffset(position);

            bytesToCopy = Math.Min(IDX_CHUNK_SIZE - chunkOffset, remaining);

            Buffer.BlockCopy(this.chunks[chunkIndex], chunkOffset, destination, destinationOffset, bytesToCopy);

            position += bytesToCopy;
            destinationOffset += bytesToCopy;
            remaining -= bytesToCopy;
        }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public System.Collections.Generic.IEnumerator<byte> GetEnumerator()
    {
        foreach (var chunk in this.chunks)
        {
            foreach (byte item in chunk)
            {
                yield return item;
            }
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Creates another copy of Buffer.
    /// </summary>
    /// <returns>Copy of the buffer.</returns>
    public object Clone()
    {
        ChunkedByteArray copy = new ChunkedByteArray(this.bufferLength);
        Copy(this, 0L, copy, 0L, this.GetLength());
        return copy;
    }

    public void ClearAll()
    {
        foreach (byte[] chunk in this.chunks)
        {
            Array.Clear(chunk, 0, chunk.Length);
        }
    }

    /// <summary>
    /// Clears specific range of the buffer with zeros.
    /// </summary>
    /// <param name="startPos">Start position</param>
    /// <param name="length">Length of range</param>
    public void ClearRange(long startPos, long length)
    {
        int startChunk = GetChunkIndex(startPos);
        int endChunk = GetChunkIndex(startPos + length);
        int i;
        for (i = startChunk + 1; i < endChunk; i++)
        {
            Array.Clear(this.chunks[i], 0, this.chunks[i].Length);
        }

        int offset;
        if (startChunk == endChunk)
        {
            offset = GetChunkOffset(startPos);
            Array.Clear(this.chunks[endChunk], offset, (int)length);
        }
        else
        {
            int startOffset = GetChunkOffset(startPos);
            Array.Clear(this.chunks[startChunk], startOffset, this.chunks[startChunk].Length - startOffset);
            offset = GetChunkOffset(startPos + length);
            if (offset > 0)
            {
                Array.Clear(this.chunks[endChunk], 0, offset);
            }
        }
    }

    /// <summary>
    /// Resize buffer
    /// </summary>
    /// <param name="newSize">New size of Buffer</param>
    /// <exception cref="ArgumentOutOfRangeException"><strong>newSize</strong> is less than 0.</exception>
    public void Resize(long newSize)
    {
        if (newSize < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669654), string.Format(StringTable.DecodeString(2109670166), newSize));
        }

        if (newSize == bufferLength)
        {
            return;
        }

        int newChunkCount = GetChunkCount(newSize);
        byte[][] newChunks = new byte[newChunkCount][];
        int keptCount = Math.Min(this.chunks.Length, newChunkCount);
        for (int i = 0; i < keptCount; i++)
        {
            int chunkSize = GetChunkSize(i, newSize);
            newChunks[i] = new byte[chunkSize];
            int copyLength = Math.Min(this.chunks[i].Length, chunkSize);
            Array.Copy(this.chunks[i], 0, newChunks[i], 0, copyLength);
        }

        for (int j = keptCount; j < newChunkCount; j++)
        {
            int chunkSize = GetChunkSize(j, newSize);
            newChunks[j] = new byte[chunkSize];
        }

        this.chunks = newChunks;
        this.bufferLength = newSize;
    }

    /// <summary>
    /// Returns a buffer containing the given data of the original buffer
    /// </summary>
    /// <param name="index">Index of Buffer.</param>
    /// <param name="length">Length of data</param>
    public ChunkedByteArray Slice(long index, long length)
    {
        if (index < 0L || index >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669661), string.Format(StringTable.DecodeString(2109669967), bufferLength - 1L));
        }

        if (length < 0L || index + length > bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669640), string.Format(StringTable.DecodeString(2109669761), bufferLength - index));
        }

        ChunkedByteArray result = new ChunkedByteArray(length);
        long sourcePos = index;
        long targetPos = 0L;
        int bytesToCopy;
        while (length > 0L)
        {
            int chunkIndex = GetChunkIndex(sourcePos);
            int chunkOffset = GetChunkOffset(sourcePos);

            bytesToCopy = (int)Math.Min(IDX_CHUNK_SIZE - chunkOffset, length);

            Array.Copy(this.chunks[chunkIndex], chunkOffset, result.chunks[GetChunkIndex(targetPos)], GetChunkOffset(targetPos), bytesToCopy);

            sourcePos += bytesToCopy;
            targetPos += bytesToCopy;
            length -= bytesToCopy;
        }

        return result;
    }

    /// <summary>
    /// Returns a system byte array containing the given data of the original buffer
    /// </summary>
    /// <param name="index">Index of Buffer.</param>
    /// <param name="length">Length of data</param>
    public byte[] ReadBytes(long index, long length)
    {
        if (index < 0L || index >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669687), string.Format(StringTable.DecodeString(2109669967), bufferLength - 1L));
        }

        if (length < 0L || index + length > bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669666), string.Format(StringTable.DecodeString(2109669761), bufferLength - index));
        }

        byte[] result = new byte[length];
        long sourcePos = index;
        int targetPos = 0;
        int bytesToCopy;
        while (length > 0L)
        {
            int chunkIndex = GetChunkIndex(sourcePos);
            int chunkOffset = GetChunkOffset(sourcePos);

            bytesToCopy = (int)Math.Min(IDX_CHUNK_SIZE - chunkOffset, length);

            Buffer.BlockCopy(this.chunks[chunkIndex], chunkOffset, result, targetPos, bytesToCopy);

            sourcePos += bytesToCopy;
            targetPos += bytesToCopy;
            length -= bytesToCopy;
        }

        return result;
    }

    /// <summary>
    /// Search the specified value within the buffer and returns the position of its first occurrence
    /// </summary>
    /// <param name="value">Value to search</param>
    /// <returns>Index of first occurrence of value</returns>
    public long IndexOfByte(byte value)
    {
        long offset = 0;
        foreach (byte[] chunk in this.chunks)
        {
            int found = Array.IndexOf<byte>(chunk, value);
            if (found >= 0)
            {
                return offset + found;
            }

            offset += chunk.Length;
        }

        return -1;
    }

    /// <summary>
    /// Search the specified value within the preferred position and returns the position of its first occurrence
    /// </summary>
    /// <param name="value">Value to search</param>
    /// <param name="start">Preferred position to begin the search</param>
    /// <returns>Index of first occurrence of value</returns>
    public long IndexOfByteFrom(byte value, long start)
    {
        if (start < 0L || start >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669673), string.Format(StringTable.DecodeString(2109669967), bufferLength - 1L));
        }

        long position = start;
        int startChunk = GetChunkIndex(start);
        int startOffset = GetChunkOffset(start);
        for (int i = startChunk; i < this.chunks.Length; i++)
        {
            byte[] chunk = this.chunks[i];
            int searchFrom = i == startChunk ? startOffset : 0;
            int found = Array.IndexOf<byte>(chunk, value, searchFrom);
            if (found >= 0)
            {
                return position + (found - searchFrom);
            }

            position += chunk.Length - searchFrom;
        }

        return -1;
    }

    /// <summary>
    /// Returns a boolean value, which shows whether the index is out of range or not.
    /// </summary>
    /// <param name="index">Index of buffer</param>
    /// <returns><c>true</c> if the index lies within the buffer.</returns>
    public bool IsValidIndex(long index)
    {
        return index >= 0L && index < bufferLength;
    }

    /// <summary>
    /// Gets byte array of specific page number
    /// </summary>
    /// <param name="page">Page Index.</param>
    /// <returns>Byte array of the page.</returns>
    /// <exception cref="IndexOutOfRangeException"><strong>page</strong> is out of range.</exception>
    private byte[] GetChunk(int page)
    {
        if (page < 0 || page >= this.chunks.Length)
        {
            throw new IndexOutOfRangeException(string.Format(StringTable.DecodeString(2109669716), page, chunks.Length - 1));
        }

        return this.chunks[page];
    }

    /// <summary>
    /// Sets byte array(whole page) of specific page number
    /// </summary>
    /// <param name="page">Page index</param>
    /// <param name="bytes">System.Byte Array</param>
    /// <exception cref="IndexOutOfRangeException"><strong>page</strong> is out of range.</exception>
    /// <exception cref="ArgumentNullException"><strong>bytes</strong> is <strong>null</strong>.</exception>
    /// <exception cref="ArgumentException"><strong>bytes</strong> doesn't match inner page size.</exception>
    private void SetChunk(int page, byte[] bytes)
    {
        if (page < 0 || page >= this.chunks.Length)
        {
            throw new IndexOutOfRangeException(string.Format(StringTable.DecodeString(2109669716), page, chunks.Length - 1));
        }

        if (bytes == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109669521));
        }

        if (bytes.Length != this.chunks[page].Length)
        {
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109669532), bytes.Length, this.chunks[page].Length));
        }

        Array.Copy(bytes, this.chunks[page], bytes.Length);
    }

    /// <summary>
    /// Gets count of pages which is needed by a buffer of the given size
    /// </summary>
    /// <param name="size">Buffer size.</param>
    /// <returns>Needed pages.</returns>
    private static int GetChunkCount(long size)
    {
        if (size == 0)
        {
            return 0;
        }
        else
        {
            return (int)((size + IDX_CHUNK_SIZE - 1) >> IDX_CHUNK_BITS);
        }
    }

    /// <summary>
    /// Gets the size of a specific page
    /// </summary>
    /// <param name="page">Page index.</param>
    /// <param name="size">Size of the whole buffer.</param>
    /// <returns>Size of the page.</returns>
    private static int GetChunkSize(int page, long size)
    {
        long pageStart = ((long)page << IDX_CHUNK_BITS);
        long pageEnd = Math.Min(pageStart + IDX_CHUNK_SIZE, size);
        return (int)(pageEnd - pageStart);
    }

    /// <summary>
    /// Gets page number by buffer position
    /// </summary>
    /// <param name="index">Position in buffer in bytes.</param>
    /// <returns>Page number</returns>
    private static int GetChunkIndex(long index)
    {
        return (int)(index >> IDX_CHUNK_BITS);
    }

    /// <summary>
    /// Gets page offset by buffer position
    /// </summary>
    /// <param name="index">Position in buffer in bytes.</param>
    /// <returns>The byte offset into page.</returns>
    private static int GetChunkOffset(long index)
    {
        return (int)(index & IDX_CHUNK_MASK);
    }

    /// <summary>
    /// Check index of buffer
    /// </summary>
    /// <param name="index">Index of buffer</param>
    /// <exception cref="IndexOutOfRangeException"><strong>index</strong> is out of range.</exception>
    private void CheckIndex(long index)
    {
        if (index < 0L || index >= bufferLength)
        {
            throw new IndexOutOfRangeException(string.Format(StringTable.DecodeString(2109669584), index, bufferLength - 1L));
        }
    }

    /// <summary>
    /// Returns a System.String that represents the current buffer.
    /// </summary>
    /// <returns>A System.String that represents the current buffer.</returns>
    public override string ToString()
    {
        return string.Format(StringTable.DecodeString(2109669611), bufferLength, chunks.Length);
    }

    /// <summary>
    /// Copies the sequence of bytes from one Buffer to aother.
    /// </summary>
    /// <param name="source">Source Buffer where bytes are copied from.</param>
    /// <param name="srcIndex">Buffer offset where bytes are copied from.</param>
    /// <param name="destination">Destination Buffer where bytes are copied to.</param>
    /// <param name="destIndex">Destination buffer offset where bytes are copied to.</param>
    /// <param name="count">Bytes count to be copied.</param>
    internal static void Copy(ChunkedByteArray source, long srcIndex, ChunkedByteArray destination, long destIndex, long count)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109669431));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109669410));
        }

        if (srcIndex < 0 || (srcIndex >= source.bufferLength && source.GetLength() > 0))
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669417), string.Format(StringTable.DecodeString(2109669460), source.bufferLength - 1L));
        }

        if (destIndex < 0 || (destIndex >= destination.bufferLength && destination.GetLength() > 0))
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109669474), string.Format(StringTable.DecodeString(2109669481), destination.bufferLength - 1L));
        }

        if (count < 0 || srcIndex + count > source.bufferLength || destIndex + count > destination.bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671348), string.Format(StringTable.DecodeString(2109671331), Math.Min(source.bufferLength - srcIndex, destination.bufferLength - destIndex)));
        }

        if (count == 0)
        {
            return;
        }

        // Special cases where source and target buffers are the same
        if (source == destination && destIndex > srcIndex && destIndex < srcIndex + count)
        {
            byte[] temp = new byte[count];
            long readPos = srcIndex;
            int tempIndex = 0;
            long remaining = count;
            while (remaining > 0)
            {
                int readChunk = GetChunkIndex(readPos);
                int readOffset = GetChunkOffset(readPos);

                int readCount = (int)Math.Min(IDX_CHUNK_SIZE - readOffset, remaining);

                Buffer.BlockCopy(source.chunks[readChunk], readOffset, temp, tempIndex, readCount);

                readPos += readCount;
                tempIndex += readCount;
                remaining -= readCount;
            }

            tempIndex = 0;
            long writePos = destIndex;
            remaining = count;
            while (remaining > 0)
            {
                int writeChunk = GetChunkIndex(writePos);
                int writeOffset = GetChunkOffset(writePos);

                int writeCount = (int)Math.Min(IDX_CHUNK_SIZE - writeOffset, remaining);

                Buffer.BlockCopy(temp, tempIndex, destination.chunks[writeChunk], writeOffset, writeCount);

                writePos += writeCount;
                tempIndex += writeCount;
                remaining -= writeCount;
            }
        }
        else
        {
            do
            {
                int sourceChunk = GetChunkIndex(srcIndex);
                int sourceOffset = GetChunkOffset(srcIndex);

                int targetChunk = GetChunkIndex(destIndex);
                int targetOffset = GetChunkOffset(destIndex);

                int bytesToCopy = (int)Math.Min(Math.Min(IDX_CHUNK_SIZE - sourceOffset, IDX_CHUNK_SIZE - targetOffset), count);

                Buffer.BlockCopy(source.chunks[sourceChunk], sourceOffset, destination.chunks[targetChunk], targetOffset, bytesToCopy);

                srcIndex += bytesToCopy;
                destIndex += bytesToCopy;
                count -= bytesToCopy;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Copies the sequence of bytes from a Buffer into System.Byte[].
    /// </summary>
    /// <param name="source">Source Buffer where bytes are copied from.</param>
    /// <param name="srcIndex">Buffer offset where bytes are copied from.</param>
    /// <param name="destination">Destination System.Byte[] array where bytes are copied to.</param>
    /// <param name="destIndex">Destination System.Byte[] array offset where bytes are copied to.</param>
    /// <param name="count">Bytes count to be copied.</param>
    internal static void CopyToArray(ChunkedByteArray source, long srcIndex, byte[] destination, int destIndex, int count)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671370));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671409));
        }

        if (srcIndex < 0 || srcIndex >= source.bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671420), string.Format(StringTable.DecodeString(2109669460), source.bufferLength - 1L));
        }

        if (destIndex < 0 || destIndex >= destination.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671403), string.Format(StringTable.DecodeString(2109669481), destination.Length - 1));
        }

        if (count < 0 || srcIndex + count > source.bufferLength || destIndex + count > destination.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671190), string.Format(StringTable.DecodeString(2109671331), Math.Min(source.bufferLength - srcIndex, destination.Length - destIndex)));
        }

        if (count == 0)
        {
            return;
        }

        {
            long sourcePos = srcIndex;
            int targetPos = destIndex;
            int remaining = count;
            while (remaining > 0)
            {
                int chunkIndex = GetChunkIndex(sourcePos);
                int chunkOffset = GetChunkOffset(sourcePos);

                int bytesToCopy = Math.Min(IDX_CHUNK_SIZE - chunkOffset, remaining);

                Buffer.BlockCopy(source.chunks[chunkIndex], chunkOffset, destination, targetPos, bytesToCopy);

                sourcePos += bytesToCopy;
                targetPos += bytesToCopy;
                remaining -= bytesToCopy;
            }
        }
    }

    /// <summary>
    /// Copies the sequence of bytes from a System.Byte[] into Buffer.
    /// </summary>
    /// <param name="source">Source System.Byte[] array where bytes are copied from.</param>
    /// <param name="srcIndex">System.Byte[] array offset where bytes are copied from.</param>
    /// <param name="destination">Destination Buffer where bytes are copied to.</param>
    /// <param name="destIndex">Destination Buffer offset where bytes are copied to.</param>
    /// <param name="count">Bytes count to be copied.</param>
    internal static void CopyFromArray(byte[] source, int srcIndex, ChunkedByteArray destination, long destIndex, int count)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671197));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671176));
        }

        if (srcIndex < 0 || srcIndex >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671223), string.Format(StringTable.DecodeString(2109669460), source.Length - 1));
        }

        if (destIndex < 0 || destIndex >= destination.bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671202), string.Format(StringTable.DecodeString(2109669481), destination.bufferLength - 1L));
        }

        if (count < 0 || srcIndex + count > source.Length || destIndex + count > destination.bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671209), string.Format(StringTable.DecodeString(2109671331), Math.Min(source.Length - srcIndex, destination.bufferLength - destIndex)));
        }

        if (count == 0)
        {
            return;
        }

        {
            int sourcePos = srcIndex;
            long targetPos = destIndex;
            int remaining = count;
            while (remaining > 0)
            {
                int chunkIndex = GetChunkIndex(targetPos);
                int chunkOffset = GetChunkOffset(targetPos);

                int bytesToCopy = Math.Min(IDX_CHUNK_SIZE - chunkOffset, remaining);

                Buffer.BlockCopy(source, sourcePos, destination.chunks[chunkIndex], chunkOffset, bytesToCopy);

                sourcePos += bytesToCopy;
                targetPos += bytesToCopy;
                remaining -= bytesToCopy;
            }
        }
    }

    internal static ChunkedByteArray Duplicate(ChunkedByteArray source)
    {
        var copy = new ChunkedByteArray(source.GetLength());
        Copy(source, 0L, copy, 0L, source.GetLength());

        return copy;
    }

    internal float ReadSingle(long position)
    {
        return BitConverter.ToSingle(this.ReadBytes(position, 4L), 0);
    }

    internal ushort ReadUInt16(long position)
    {
        return BitConverter.ToUInt16(this.ReadBytes(position, 2L), 0);
    }

    private string ReadUnicodeStringCore(long position)
    {
        byte[] chunk = this.GetChunk(GetChunkIndex(position));
        int charCount = BigEndianConverter.ReadInt32(this.ReadBytes(position, 4L), 0);
        var bytes = new byte[charCount * 2];
        if (bytes.Length > 0)
        {
            this.CopyTo(bytes, position + 4L, bytes.Length);
        }
        for (var i = 0; i < charCount; i++)
        {
            byte temp = bytes[i * 2];
            bytes[i * 2] = bytes[i * 2 + 1];
            bytes[i * 2 + 1] = temp;
        }

        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetString(bytes, 0, bytes.Length);
    }

    internal string ReadUnicodeString(long position)
    {
        return ReadUnicodeStringCore(position);
    }

    private string ReadPrefixedStringCore(long position)
    {
        byte[] chunk = this.GetChunk(GetChunkIndex(position));
        short byteCount = BigEndianConverter.ReadInt16(this.ReadBytes(position, 2L), 0);
        byte[] bytes = new byte[byteCount];
        if (bytes.Length > 0)
        {
            this.CopyTo(bytes, position + 2L, bytes.Length);
        }
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(bytes, 0, bytes.Length);
    }

    internal  string ReadPrefixedStringValue(long position)
    {
        return ReadPrefixedStringCore(position);
    }

    internal void WriteTo(Stream stream, long index, long count)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671252));
        }

        if (index < 0 || index >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671235), string.Format(StringTable.DecodeString(2109671246), bufferLength - 1L));
        }

        if (count < 0 || index + count > bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671057), string.Format(StringTable.DecodeString(2109671331), bufferLength - index));
        }

        if (count == 0)
        {
            return;
        }

        {
            long position = index;
            long remaining = count;
            while (remaining > 0)
            {
                int chunkIndex = GetChunkIndex(position);
                int chunkOffset = GetChunkOffset(position);
                int bytesToWrite = (int)Math.Min(IDX_CHUNK_SIZE - chunkOffset, remaining);
                stream.Write(this.chunks[chunkIndex], chunkOffset, bytesToWrite);
                position += bytesToWrite;
                remaining -= bytesToWrite;
            }
        }
    }

    internal void WriteTo(StreamContainer container, long index, long count)
    {
        if (container == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671068));
        }

        if (index < 0 || index >= bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671051), string.Format(StringTable.DecodeString(2109671246), bufferLength - 1L));
        }

        if (count < 0 || index + count > bufferLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671094), string.Format(StringTable.DecodeString(2109671331), bufferLength - index));
        }

        if (count == 0)
        {
            return;
        }

        {
            long position = index;
            long remaining = count;
            while (remaining > 0)
            {
                int chunkIndex = GetChunkIndex(position);
                int chunkOffset = GetChunkOffset(position);
                int bytesToWrite = (int)Math.Min(IDX_CHUNK_SIZE - chunkOffset, remaining);
                container.Write(this.chunks[chunkIndex], chunkOffset, bytesToWrite);
                position += bytesToWrite;
                remaining -= bytesToWrite;
            }
        }
    }

    internal void ReadFrom(byte[] data)
    {
        Resize(data.LongLength);
        CopyFromArray(data, 0, this, 0, data.Length);
    }

    internal long ReadFromStream(long position, int count, Stream stream)
    {
        if (count == 0)
        {
            return 0;
        }

        EnsureIntRange(position);
        EnsureIntRange(count);
        EnsureIntRange(count + position);

        byte[] bytes  = new byte[count];
        int bytesRead = stream.Read(bytes, 0, count);
        ChunkedByteArray.CopyFromArray(bytes, 0, this, position, count);
        return bytesRead;
    }

    internal long ReadFromContainer(long position, int count, StreamContainer container)
    {
        if (count == 0)
        {
            return 0;
        }

        EnsureIntRange(position);
        EnsureIntRange(count);
        EnsureIntRange(count + position);

        byte[] bytes = new byte[count];
        int bytesRead = container.Read(bytes, 0, count);
        ChunkedByteArray.CopyFromArray(bytes, 0, this, position, count);

        return bytesRead;
    }

    #endregion
}
