/*
 * Reads serialized DataModel records from a stream or a byte array. ReadFromStream checks the
 * stream and peeks one byte through a PushbackStream to detect the end. It then parses one record
 * with BinaryRecordReader and Deserializer.caav. ReadListFromStream repeats this until the end is
 * reached.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class RecordLoader2
{
    private Stream currentStream;
    private DataModel ReadRecord(Stream source)
    {
        Stream stream = source;
        BinaryRecordReader reader = new BinaryRecordReader(stream);
        return new DataModel(Deserializer.caav((ElementSet)reader.bate()));
    }

    public DataModel ReadObjectFromBytes(byte[] data)
    {
        return ReadFromStream(new MemoryStream(data, writable: false));
    }

    public ICollection ReadListFromBytes(byte[] data)
    {
        return ReadListFromStream(new MemoryStream(data, writable: false));
    }

    public DataModel ReadFromStream(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188450759));
        }
        if (!stream.CanRead)
        {
            throw new ArgumentException(StringPool.Lookup(-188450731), StringPool.Lookup(-188450814));
        }
        if (currentStream == null)
        {
            currentStream = stream;
        }
        else if (currentStream != stream)
        {
            currentStream = stream;
        }
        // The argument checks above throw directly; any failure inside this block surfaces as a
        // LoadException carrying the inner exception's text.
        try
        {
            PushbackStream pushback = new PushbackStream(stream);
            // A negative byte means the stream is exhausted, so null is returned and an empty byte
            // array yields null or an empty list. The byte is pushed back so the parser still sees
            // it.
            int first = pushback.ReadByte();
            if (first < 0)
            {
                return null;
            }
            pushback.PushBack(first);
            return ReadRecord(pushback);
        }
        catch (Exception ex)
        {
            throw new LoadException(ex.ToString());
        }
    }

    public ICollection ReadListFromStream(Stream stream)
    {
        DataModel item = null;
        IList list = StreamUtil.CreateArrayList();
        while ((item = ReadFromStream(stream)) != null)
        {
            list.Add(item);
        }
        return list;
    }
}
