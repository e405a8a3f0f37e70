/*
 * Reads and edits a RIFF container held in the base reader's stream, requiring the root "RIFF"
 * chunk to carry the form type given at construction. Lookups walk the chunk tree from the root
 * and return the path as a stack: the root at the bottom, enclosing LIST chunks above it, and the
 * found chunk on top. Edits insert or remove bytes through the converter, then rewrite the size
 * field of every enclosing chunk on that path. Each operation rereads the root header from
 * position 0 rather than relying on an earlier stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;

internal class RiffReader : ByteOrderedReader
{
    private string formatName;

    public RiffReader(Stream stream, Encoding encoding, ByteOrder byteOrder, string format)
        : base(stream, encoding, byteOrder)
    {
        // The format must not be null; ReadRootChunk compares the file's form type against it.
        Guard.ThrowIfNull(format, "format");
        SetFormat(format);
    }

    internal string GetFormat()
    {
        return formatName;
    }

    private void SetFormat(string format)
    {
        formatName = format;
    }

    /// <summary>
    /// Any exception while reading the root header, not only a format error, gives false after a
    /// warning is logged.
    /// </summary>
    internal bool ValidateRiffHeader()
    {
        try
        {
            ReadRootChunk();
            return true;
        }
        catch
        {
            GalnoRas.Metadata.Logging.Logging.LogWarning("Invalid riff header ");
            return false;
        }
    }

    /// <summary>
    /// The top of the path is the matched chunk; null when nothing matched.
    /// </summary>
    internal DataChunk FindChunk(string name, int maxDepth)
    {
        Stack<DataChunk> stack = FindChunkPath(name, maxDepth);
        return stack.Count > 0 ? stack.Pop() : null;
    }

    internal Stack<DataChunk> FindChunkPath(string name, int maxDepth)
    {
        return BuildChunkPath(name, maxDepth, null);
    }

    /// <summary>
    /// Returns an empty stack when nothing matches. If name equals the root's chunk name, the stack
    /// holds only the root. A non-empty listName restricts a LIST match to lists of that type.
    /// </summary>
    internal Stack<DataChunk> BuildChunkPath(string name, int maxDepth, string listName)
    {
        Stack<DataChunk> chunks = new Stack<DataChunk>();
        RiffChunk rootChunk = ReadRootChunk();
        chunks.Push(rootChunk);
        if (name != rootChunk.GetChunkName())
        {
            // The search starts where ReadRootChunk left the stream, byte 12 past the form type,
            // and covers as many bytes as the root's size value.
            if (!SearchChunk(rootChunk.GetIndex(), name, chunks, 1, maxDepth, listName))
            {
                chunks.Clear();
            }
        }
        return chunks;
    }

    /// <summary>
    /// Removes the first match, then searches again from scratch until none is left. Deletion
    /// shifts later bytes, so an earlier path's offsets cannot be reused. true means at least one
    /// chunk was removed.
    /// </summary>
    internal bool RemoveChunk(string name, int maxDepth)
    {
        Stack<DataChunk> chunks = FindChunkPath(name, maxDepth);
        if (chunks.Count > 0)
        {
            DeleteChunk(chunks);
            RemoveChunk(name, maxDepth);
            return true;
        }
        return false;
    }

    internal DataChunk AppendChunk(string name, byte[] data)
    {
        RiffChunk rootChunk = ReadRootChunk();
        // The new chunk's offset is computed from the root's offset, header size and size value,
        // placing it after the existing root content.
        long position = rootChunk.GetOffset() + rootChunk.GetHeaderSize() + rootChunk.GetIndex();
        WriteChunk(position, name, data);

        DataChunk newChunk = new DataChunk(position, name, Convert.ToUInt32(data.Length), data);
        // Only the root's size grows, since the chunk is added at the top level.
        UpdateListSize((RiffListChunk)rootChunk, newChunk.GetHeaderSize() + newChunk.GetNextIndex());

        return newChunk;
    }

    /// <summary>
    /// The caller supplies the position and a stack of every enclosing chunk. Each one is popped
    /// and enlarged by the new chunk's total length, leaving the stack empty.
    /// </summary>
    internal DataChunk InsertChunk(string name, byte[] data, long position, Stack<DataChunk> chunks)
    {
        WriteChunk(position, name, data);
        DataChunk newChunk = new DataChunk(position, name, (uint)data.Length, data);
        while (chunks.Count > 0)
        {
            UpdateListSize((RiffListChunk)chunks.Pop(), newChunk.GetHeaderSize() + newChunk.GetNextIndex());
        }
        return newChunk;
    }

    /// <summary>
    /// Reads the data from the current stream position, which SearchChunk leaves just after the
    /// 8-byte header. Lengths above int.MaxValue throw because the byte read takes an int count.
    /// </summary>
    protected virtual DataChunk CreateChunk(long position, string name, uint length)
    {
        if (length > int.MaxValue)
        {
            throw new InvalidOperationException("The chunk is too long");
        }
        byte[] data = GetConverter().ReadBytes(ActiveStream(), (int)length);
        return new DataChunk(position, name, length, data);
    }

    /// <summary>
    /// Inserts the 4-byte id, the size in the converter's byte order, and the data. Odd lengths get
    /// a zero pad byte, so 5 data bytes occupy 4 + 4 + 5 + 1 = 14 bytes. The size field holds the
    /// unpadded length, and later bytes shift forward.
    /// </summary>
    private void WriteChunk(long chunkPosition, string name, byte[] data)
    {
        long position = chunkPosition;
        GetConverter().InsertBytes(ActiveStream(), position, GetConverter().GetBytes(name));
        position += 4;
        GetConverter().InsertBytes(ActiveStream(), position, GetConverter().ToBytes((uint)data.Length));
        position += 4;
        GetConverter().InsertBytes(ActiveStream(), position, data);
        if (!(data.Length % 2 == 0))
        {
            position += data.Length;
            GetConverter().InsertBytes(ActiveStream(), position, new byte[1] { 0 });
        }
    }

    /// <summary>
    /// Removes the chunk on top of the path, then shrinks each remaining enclosing chunk down to
    /// the root by the same amount.
    /// </summary>
    private void DeleteChunk(Stack<DataChunk> chunks)
    {
        DataChunk chunk = chunks.Pop();

        long chunkLengthDiff = chunk.GetHeaderSize() + chunk.GetNextIndex();
        GetConverter().RemoveBytes(ActiveStream(), chunk.GetOffset(), chunkLengthDiff);

        while (chunks.Count > 0)
        {
            RiffListChunk listChunk = (RiffListChunk)chunks.Pop();
            UpdateListSize(listChunk, -chunkLengthDiff);
        }
    }

    /// <summary>
    /// The size field sits 4 bytes after the chunk's id. The value written re-adds the 4 type-id
    /// bytes subtracted when root and list chunks are read. A negative difference cast to uint
    /// wraps, and the unsigned sum wraps back, so -10 lowers the size by 10.
    /// </summary>
    private void UpdateListSize(RiffListChunk chunk, long lengthDiff)
    {
        ActiveStream().Position = chunk.GetOffset() + 4;
        byte[] data = GetConverter().ToBytes(chunk.GetIndex() + (uint)lengthDiff + 4u);
        ActiveStream().Write(data, 0, data.Length);
    }

    /// <summary>
    /// Layout: "RIFF", a 4-byte size, then a 4-byte form type, leaving the stream at byte 12. The
    /// size minus 4 excludes the form type already read.
    /// </summary>
    private RiffChunk ReadRootChunk()
    {
        // riff header
        ActiveStream().Position = 0;
        string id = GetConverter().ReadString(ActiveStream(), 4);
        if (id != "RIFF")
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException(@"The root (RIFF) chunk is not found");
        }
        uint length = GetConverter().ReadUInt32(ActiveStream(), 4);
        string format = GetConverter().ReadString(ActiveStream(), 4);
        if (format != GetFormat())
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException(@"Unknown subformat of the Resource Interchange File Format (RIFF)");
        }
        return new RiffChunk(0, format, length - 4);
    }

    /// <summary>
    /// Scans sibling chunks over size bytes from the current position, clamped to the stream
    /// length. Each LIST is pushed while its contents are searched and popped if the target isn't
    /// inside, so a true result leaves exactly the path on the stack.
    /// </summary>
    private bool SearchChunk(uint size, string name, Stack<DataChunk> chunks, int depth, int maxDepth, string subchunksName)
    {
        long endPosition = ActiveStream().Position + size;
        if (endPosition > ActiveStream().Length)
        {
            endPosition = ActiveStream().Length;
        }
        // subchunks
        while (ActiveStream().Position < endPosition)
        {
            long subchunkLengthCorrection = 0;
            long curChunkPos = ActiveStream().Position;
            string subchunkId = GetConverter().ReadString(ActiveStream(), 4);
            uint subchunkLength = GetConverter().ReadUInt32(ActiveStream(), 4);
            // For a LIST the 4-byte list type is read and excluded from its length; the list
            // itself matches only when name is "LIST" and the type agrees.
            if (subchunkId == "LIST")
            {
                string subSubchunkId = GetConverter().ReadString(ActiveStream(), 4);
                subchunkLength -= 4; // list type id
                var listChunk = new RiffListChunk(curChunkPos, subSubchunkId, subchunkLength);
                chunks.Push(listChunk);
                if (subchunkId == name)
                {
                    if (string.IsNullOrEmpty(subchunksName) || subSubchunkId == subchunksName)
                    {
                        return true;
                    }
                }
                // A maxDepth of zero or less means no limit; at the limit, a list's contents are
                // skipped whole instead of searched.
                if (maxDepth > 0 && depth >= maxDepth)
                {
                    subchunkLengthCorrection = subchunkLength;
                }
                else if (SearchChunk(subchunkLength, name, chunks, depth + 1, maxDepth, subchunksName))
                {
                    return true;
                }
                // The recursive search already consumed the list's contents, so the correction
                // stays 0 here.
                chunks.Pop();
            }
            else
            {
                if (subchunkId == name)
                {
                    chunks.Push(CreateChunk(curChunkPos, subchunkId, subchunkLength));
                    return true;
                }
                subchunkLengthCorrection = subchunkLength;
                // Odd-length data is followed by a pad byte, so a length of 7 skips 8 bytes.
                if (!(subchunkLength % 2 == 0))
                {
                    subchunkLengthCorrection++;
                }
            }
            ActiveStream().Position += subchunkLengthCorrection;
        }
        // Ending anywhere but exactly on the computed end means some size field disagrees with the
        // actual contents.
        if (ActiveStream().Position != endPosition)
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("At least one of the list chunks has an incorrect length");
        }
        return false;
    }
}
