/*
 * Holds a payload byte array, an optional tag list and a list of records, and moves them to and
 * from a stream. WriteTo writes the payload first, or a single zero byte when it is empty. Tags
 * follow only when present, then a length-prefixed block of serialized record chunks. ReadFrom
 * reads in the same order: a length byte and that many payload bytes, tags only when the message
 * says they exist, then one chunk that it splits into parsed records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class DataPacket
{
    protected readonly byte[] payload;
    protected readonly IList tags;
    protected readonly IList records;

    /// <summary>
    /// Stores the given references as they are, so the getters hand back the same array and lists
    /// the caller passed in.
    /// </summary>
    public DataPacket(byte[] payload, IList tags, IList records)
    {
        this.payload = payload;
        this.tags = tags;
        this.records = records;
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public IList GetTags()
    {
        return this.tags;
    }

    public IList GetRecords()
    {
        return this.records;
    }

    public void WriteTo(Stream stream)
    {
        // A null or empty payload is written as the single byte 0, which ReadFrom reads back as a
        // length of zero and turns into an empty array.
        if ((this.payload == null) || (this.payload.Length == 0))
        {
            StreamIO.Write((byte) 0, stream);
        }
        else
        {
            StreamIO.WriteBytes(this.payload, stream);
        }
        // Nothing is written for null tags, so the reader has to learn from the message whether a
        // tag list follows.
        if (this.tags != null)
        {
            StreamIO.Write(this.tags, false, stream);
        }
        // With no records only the integer 0 is written, so the block has a length of zero and
        // holds no chunks.
        if ((this.records == null) || (this.records.Count < 1))
        {
            StreamIO.Write(0, stream);
        }
        else
        {
            // All records are serialized before any output because their combined size must be
            // written ahead of the chunks.
            int num;
            IList strings = StreamUtil.CreateListWithCapacity(this.records.Count);
            num = 0;
            IEnumerator enumerator = this.records.GetEnumerator();
            while (enumerator.MoveNext())
            {
                byte[] buffer = ((SerializableBase)enumerator.Current).SerializeAs(StringPool.Lookup(-188219456));
                strings.Add(buffer);
                // Each record counts its length plus 2 bytes, so records of 10 and 20 bytes give a
                // total of 34.
                num += buffer.Length + 2;
            }
            // The total is checked before it is written, so a failing check leaves no partial
            // record block on the stream.
            StreamIO.CheckLength(num);
            StreamIO.Write(num, stream);
            IEnumerator enumerator2 = strings.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                StreamIO.WriteChunk((byte[]) enumerator2.Current, stream);
            }
        }
    }

    public static DataPacket ReadFrom(BaseMessage message, Stream input)
    {
        int num;
        MemoryStream stream;
        // The payload length comes from one byte, so a payload read here holds at most 255 bytes.
        int num2 = StreamIO.ReadByte(input);
        byte[] payload = new byte[num2];
        for (num = 0; num < num2; num++)
        {
            payload[num] = StreamIO.ReadByte(input);
        }
        IList tags = null;
        if (StreamIO.HasTags(message))
        {
            tags = StreamIO.ReadList(false, input);
        }
        // Records is always a list, even when the block is empty, so callers never get null for
        // it.
        IList records = StreamUtil.CreateArrayList();
        // The whole record block arrives as one chunk and is wrapped read-only, so the loop below
        // can stop at its end.
        stream = new MemoryStream(StreamIO.ReadChunk(input), false);
        while (stream.Position < stream.Length)
        {
            // Each inner chunk is parsed as an ASN.1 object and then converted into a record.
            Asn1Object item = StreamIO.ParseObject(StreamIO.ReadChunk(stream));
            records.Add(AlternateKey.FromObject(item));
        }
        return new DataPacket(payload, tags, records);
    }
}
