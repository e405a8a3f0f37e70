/*
 * Holds a list of child chunks parsed from a byte block, or a default list holding just one
 * TimestampRecord2 when no bytes are given or parsing throws. After either constructor,
 * ProcessObjects finds the first TimestampRecord2 among the children so the timestamp can be read
 * and changed. While the original bytes are held, GetCrc reports their length and WriteBody writes
 * them back unchanged. Once a timestamp is set through a found record, the bytes are dropped, and
 * size and output are rebuilt from the children as a 4-byte big-endian count followed by each
 * child's body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

[StringValue]
internal sealed class ChunkCollection : ChunkDescriptor
{
    /// <summary>
    /// Child chunks in stream order; they are only serialized when rawData is null.
    /// </summary>
    private ChunkDescriptor[] chunks;

    /// <summary>
    /// First TimestampRecord2 found in chunks, or null when there is none.
    /// </summary>
    private TimestampRecord2 timeRecord;
    /// <summary>
    /// Bytes given to the constructor; while non-null they take precedence over chunks in GetCrc
    /// and WriteBody.
    /// </summary>
    private byte[] rawData;

    public ChunkCollection()
    {
        InitDefaultObject();
        // Must follow InitDefaultObject because it walks chunks, which is null until then.
        ProcessObjects();
    }

    public ChunkCollection(byte[] rawTableBits)
    {
        // Kept even when parsing fails, so the output still repeats the input bytes.
        this.rawData = rawTableBits;
        try
        {
            this.chunks = CreatePlotSetting(rawTableBits);
        }
        catch
        {
            // Any parse exception replaces the children with the single default timestamp record.
            InitDefaultObject();
        }

        ProcessObjects();
    }

    /// <summary>
    /// Gets the date of any modifications done via API.
    /// </summary>
    /// <value>
    /// The date of modification via API, or .NET <see cref="DateTime.MinValue"/> it was not modified.
    /// </value>
    public DateTime GetTimestamp()
    {
        if (timeRecord != null)
        {
            return timeRecord.GetTimestamp();
        }

        // A zero tick count is the same value as DateTime.MinValue.
        return new DateTime(0L);
    }

    public void SetTimestamp(DateTime date)
    {
        // Without a timestamp record the call does nothing, and rawData stays in use.
        if (timeRecord != null)
        {
            timeRecord.SetTimestamp(date);
            // Dropping the raw bytes makes later size and write calls rebuild from chunks, so the
            // new timestamp is written.
            this.rawData = null;
        }
    }

    /// <summary>
    /// Object type code
    /// </summary>
    /// <returns></returns>
    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1936223588;
    }

    /// <summary>
    /// Size of memory, needed to save this class in byte
    /// </summary>
    /// <returns></returns>
    public override int GetCrc()
    {
        if (this.rawData != null)
        {
            return this.rawData.Length;
        }

        // Counts the 4-byte count plus each child's size and 16 more per child; children of 10 and
        // 7 give 4 + 26 + 23 = 53 before alignment.
        int
            size = 4; // size of cards
        foreach (var tmp in this.chunks)
        {
            size += tmp.GetCrc() + 16;
        }

        size = StreamPaddingHelper.Align(size);
        return size;
    }

    public override int GetFlags()
    {
        return 6;
    }

    internal ChunkDescriptor[] GetChildren()
    {
        return this.chunks;
    }

    public override void WriteBody(StreamContainer streamWrapper, int cantataVersion)
    {
        WriteOwnHeader(streamWrapper);
        if (this.rawData != null)
        {
            streamWrapper.Write(this.rawData);
        }
        else
        {
            // Count as a 4-byte big-endian integer, matching the 4 counted in GetCrc.
            streamWrapper.Write(BigEndianConverter.Int32ToBigEndianBytes(this.chunks.Length));
            foreach (var card in this.chunks)
            {
                card.WriteBody(streamWrapper, cantataVersion);
            }
        }
    }

    /// <summary>
    /// Inits the default object.
    /// </summary>
    private void InitDefaultObject()
    {
        var nod = new TimestampRecord2();
        this.chunks = new ChunkDescriptor[]
        {
            nod,
        };
    }

    /// <param name="stream">The stream.</param>
    /// <returns></returns>
    private ChunkDescriptor[] CreatePlotSetting(byte[] stream)
    {
        // Copies the bytes into a fresh stream at position 0 for the container to read from.
        MemoryStream st = new MemoryStream();
        st.Write(stream, 0, stream.Length);
        st.Position = 0;
        StreamContainer dwgContext = new StreamContainer(st, true);
        try
        {
            dwgContext.Seek(0, ZenviNor.SeekOrigin.Begin);
            var elements = new List<ChunkDescriptor>();
            int length;
            // The first 4 bytes give the number of child records that follow, big-endian.
            length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(dwgContext, 4), 0);
            for (int i = 0; i < length; i++)
            {
                ChunkDescriptor sthCard = HandlerRegistry4.LoadFromStream(dwgContext.Stream, 1);
                if (sthCard == null)
                {
                    // When the registry returns no chunk, reads a 16-byte header: its ints at
                    // offsets 0 and 4 build a PayloadChunk, and the int at offset 12 is the
                    // payload length read next.
                    byte[] buff = PsdStreamHelper.ReadExactBytes(dwgContext, 16);
                    sthCard = new PayloadChunk(BigEndianConverter.ReadInt32BigEndian(buff, 0), BigEndianConverter.ReadInt32BigEndian(buff, 4));
                    int size = BigEndianConverter.ReadInt32BigEndian(buff, 12);
                    (sthCard as PayloadChunk)
                        .SetData(
                            PsdStreamHelper.ReadExactBytes(dwgContext, size)
                        );
                }

                elements.Add(sthCard);
            }

            return elements.ToArray();
        }
        finally
        {
            // Disposed even when reading throws, and the exception still reaches the constructor's
            // catch.
            dwgContext.Dispose();
        }
    }

    /// <summary>
    /// Creates the preloaded objects.
    /// </summary>
    private void ProcessObjects()
    {
        foreach (var card in chunks)
        {
            // When nothing matches, the last assignment leaves timeRecord null; with no children
            // it keeps its current value.
            timeRecord =
                card as TimestampRecord2;
            if (timeRecord != null)
            {
                break;
            }
        }
    }
}
