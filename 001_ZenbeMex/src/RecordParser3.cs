/*
 * Parses a chunked binary stream. A three-word signature decides between container mode and a
 * plain stream that must begin with the 16-bit value -177. In container mode a header chunk must
 * carry a marker word, and then each chunk is read as a 32-bit length, a 32-bit type and a body.
 * Only one chunk type is recorded, and only after a marker chunk type has appeared exactly once
 * before it. Call Parse before GetOffsets, FirstOffset or FirstLength; Parse throws unless it
 * recorded at least one chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;


internal sealed class RecordParser3
{
    /// <summary>
    /// The stream is shared by all the methods and is read sequentially. Parse sets its position
    /// both to rewind it and to jump between chunks.
    /// </summary>
    private IBinaryStream stream;

    /// <summary>
    /// Holds offsets of the recorded chunks.
    /// </summary>
    private System.Collections.Generic.List<int> offsets;
    /// <summary>
    /// Holds lengths of the recorded chunks.
    /// </summary>
    System.Collections.Generic.List<int> lengths;
    /// <summary>
    /// Parse sets this to true when the signature matches and to false on the plain-stream
    /// fallback.
    /// </summary>
    public bool IsContainer;

    public RecordParser3(IBinaryStream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Copies each recorded int offset into a new long array, in the order the chunks appeared.
    /// </summary>
    public long[] GetOffsets()
    {
        int storagesCount = offsets.Count;
        long[] offsetCollection = new long[storagesCount];
        for (int i = 0; i < storagesCount; i++)
        {
            offsetCollection[i] = offsets[i];
        }
        return offsetCollection;
    }
    /// <summary>
    /// This is the position just after the first recorded chunk's length and type fields. For
    /// example, a chunk starting at 100 is reported as 108.
    /// </summary>
    public int FirstOffset()
    {
        return offsets[0];
    }
    /// <summary>
    /// This is the chunk's full length field, which includes its 8 header bytes.
    /// </summary>
    public int FirstLength()
    {
        return lengths[0];
    }

    public void Parse()
    {
        int curPos, len;
        long value = 0;
        bool stop;
        bool compoundStorageMarkerFound = false;
        stop = false;
        try
        {
            // The || evaluation stops reading at the first word that does not match. The position
            // is then reset to 0, so a partial read does no harm.
            if (this.stream.ReadUInt32() != 12 ||
                this.stream.ReadUInt32() != 1783636000 ||
                this.stream.ReadUInt32() != 218793738)
            {
                this.stream.SetPosition(0);
                if (this.stream.ReadInt16() != -177)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076509215));
                }
                this.IsContainer = false;
                // The stream is rewound so the caller reads the plain data from its first byte.
                this.stream.SetPosition(0);
                return;
            }

            this.IsContainer = true;
            if (!TryReadHeader())
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076509659));
            }

            while (!stop)
            {
                curPos = this.stream.GetPosition();
                len = this.stream.ReadUInt32();
                // A chunk that ends exactly at the stream's end makes this pass the last one, and
                // no jump follows it.
                if (curPos + len == this.stream.GetLength())
                {
                    stop = true;
                }
                int chunkType = this.stream.ReadUInt32();

                if (len == 0)
                {
                    // means the end of the file has been reached.
                    stop = true;
                    // The remaining length is measured from after the type field, not from curPos.
                    len = this.stream.GetLength() - this.stream.GetPosition();
                }
                else if (len == 1)
                {
                    // A length of 1 announces a 64-bit length. That length is read and then an
                    // IOException is thrown, so such chunks always end parsing.
                    value = this.stream.ReadUInt64();
                    throw new IOException(StringTable2.Lookup(-2076509577));
                }
                else if (len < 8)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    value = 0;
                }

                switch (chunkType)
                {
                    // This type is recorded only after the marker type at 855 has been seen. The
                    // marker itself is allowed only once.
                    case 1785737827:
                        if (!compoundStorageMarkerFound)
                        {
                            throw new InvalidOperationException(StringTable2.Lookup(-2076509542));
                        }
                        RecordChunk(curPos, len, value);
                        break;
                    case 1785737832:
                        if (compoundStorageMarkerFound)
                        {
                            throw new InvalidOperationException(StringTable2.Lookup(-2076509496));
                        }
                        ValidateChunk(curPos, len, value);
                        compoundStorageMarkerFound = true;
                        break;
                    case 1685074537:
                        ReadStringChunk(len);
                        break;

                    case 2020437024:
                        ReadLongChunk(len);
                        break;

                    case 1970628964:
                        ReadDataChunk(len);
                        break;

                    case 1969843814:
                        ReadPaddingChunk(len);
                        break;

                    case 1920099697:
                        ReadEndChunk(len);
                        break;

                    // Unknown types are logged with their hexadecimal value and skipped, so
                    // parsing goes on.
                    default:
                        Logger2.bkad().aogh(2, StringTable2.Lookup(-2076508911) + System.Convert.ToString(chunkType, 16));
                        break;
                }
                if (!stop)
                {
                    //go to the next chunk
                    this.stream.SetPosition(curPos + len);
                }
            }
        }
        catch (EndOfStreamException ex)
        {
            // A truncated stream surfaces as InvalidOperationException, with the
            // EndOfStreamException kept as its inner exception.
            throw new InvalidOperationException(StringTable2.Lookup(-2076508866), ex);
        }
        if (this.offsets == null || this.offsets.Count == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076508805));
        }
        return;
    }

    /// <summary>
    /// Reads the header's size and format words. It returns false on a wrong format, throws on size
    /// 0 or on the 64-bit size form, and otherwise skips two words. It then scans the remaining
    /// (size - 16) / 4 words for the marker; a size of 24 scans 2 words. It returns true only if
    /// the marker is among them.
    /// </summary>
    public bool TryReadHeader()
    {
        bool found = false;
        this.stream.GetPosition();

        int size = this.stream.ReadUInt32();
        if (size == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076508799));
        }

        int format = this.stream.ReadUInt32();

        if (format != 1718909296)
        {
            return false;
        }

        if (size == 1)
        {
            stream.ReadUInt64();
            throw new IOException(StringTable2.Lookup(-2076509577));
        }

        int Reserved = stream.ReadUInt32();
        int Version = stream.ReadUInt32();
        // Every word is read even after the marker is found. This leaves the stream at the end of
        // the header for the chunk loop in Parse.
        for (int i = (size - 16) / 4; i > 0; i--)
        {
            int marker = stream.ReadUInt32();
            if (marker == 1785737760)
            {
                found = true;
            }
        }
        if (!found)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks that the header chunk is not empty.
    /// </summary>
    /// <param name="chunk_start_move_back_pos"></param>
    /// <param name="chunk_length"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool ValidateChunk(long chunk_start_move_back_pos, int chunk_length, long value)
    {
        // Throws for a zero length and otherwise returns true. Parse ignores the return value.
        if (chunk_length == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076508768));
        }
        return true;
    }

    /// <summary>
    /// Remembers the current position and the length of the chunk.
    /// </summary>
    /// <param name="chunkStartMoveBackPos"></param>
    /// <param name="chunkLength"></param>
    /// <param name="value"></param>
    public bool RecordChunk(long chunkStartMoveBackPos, int chunkLength, long value)
    {
        // The position here is just past the chunk's length and type fields. The stored length is
        // the full length field, and both lists are created on first use.
        int pictPos = this.stream.GetPosition();
        if (this.offsets == null)
            this.offsets = new System.Collections.Generic.List<int>(10);
        this.offsets.Add(pictPos);

        if (this.lengths == null)
            this.lengths = new System.Collections.Generic.List<int>(10);
        this.lengths.Add(chunkLength);
        return true;
    }

    public void ReadStringChunk(int chunk_len)
    {
    }

    public void ReadLongChunk(int chunk_len)
    {
    }

    public void ReadDataChunk(int chunk_len)
    {
    }

    public void ReadPaddingChunk(int chunk_len)
    {
    }

    public void ReadEndChunk(int chunk_len)
    {
    }
}
