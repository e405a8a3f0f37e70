/*
 * Reads and writes a length-prefixed run of TypedValue records, rejecting any record whose type
 * code AppendTag refuses. WriteTo buffers all records in memory so the total length can be written
 * ahead of them. ReadFrom reads that length, takes exactly that many bytes, and parses records
 * until they are used up.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class RecordCollection2
{
    /// <summary>
    /// The list passed in is stored as is, so later changes by the caller show through GetRecords.
    /// </summary>
    protected readonly IList records;

    public RecordCollection2(IList shapes)
    {
        if (shapes == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188376575));
        }
        records = shapes;
    }

    public IList GetRecords()
    {
        return records;
    }

    public void WriteTo(Stream stream)
    {
        MemoryStream memoryStream = new MemoryStream();
        byte[] array = StreamIO.azds;
        // Each item's type code is checked against the codes gathered so far before the item is
        // written. A rejected code stops the write with code 80, before anything reaches the
        // output stream.
        foreach (TypedValue item in GetRecords())
        {
            array = AppendTag(array, item.GetTypeCode());
            if (array == null)
            {
                throw new ProtocolException2((byte)80);
            }
            item.WriteTo(memoryStream);
        }
        StreamIO.azea(memoryStream.Length);
        StreamIO.azdz((int)memoryStream.Length, stream);
        StreamHelpers.WriteMemoryTo(memoryStream, stream);
    }

    public static RecordCollection2 ReadFrom(Stream stream)
    {
        int num = StreamIO.azea(stream);
        // A length below 1 is rejected, so an empty run cannot be read back.
        if (num < 1)
        {
            throw new ProtocolException2((byte)50);
        }
        // The record bytes are read up front into a read-only stream, so parsing stays within the
        // declared length.
        MemoryStream memoryStream = new MemoryStream(StreamIO.azec(num, stream), writable: false);
        byte[] array = StreamIO.azds;
        IList list = StreamUtil.CreateArrayList();
        while (memoryStream.Position < memoryStream.Length)
        {
            TypedValue typedValue = TypedValue.Read(memoryStream);
            array = AppendTag(array, typedValue.GetTypeCode());
            if (array == null)
            {
                throw new ProtocolException2((byte)47);
            }
            list.Add(typedValue);
        }
        return new RecordCollection2(list);
    }

    private static byte[] AppendTag(byte[] bytes, byte tag)
    {
        // Returns null when dow.aovu rejects the tag or ByteUtil.mha holds for the codes so far.
        // Otherwise the result of mhc becomes the array passed in for the next record.
        if (!dow.aovu(tag) || ByteUtil.mha(bytes, tag))
        {
            return null;
        }
        return ByteUtil.mhc(bytes, tag);
    }
}
