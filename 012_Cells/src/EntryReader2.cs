/*
 * Reads records from a stream one per call and wraps each in a ValidityWindow. The first byte
 * picks the parser: 0x30 goes to a BinaryRecordReader, and any other byte goes to the shared
 * RecordReader2. A structured record whose first element equals ResourceKeys.ainy carries a nested
 * set. Its two-element entries are then handed out one per ReadObject call through pendingSet and
 * pendingIndex. That state is reset whenever a different stream is passed in.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class EntryReader2
{
    private AttributeSet2 pendingSet;
    private int pendingIndex;
    private Stream currentStream;
    private static readonly RecordReader2 recordReader = new RecordReader2(StringPool.Lookup(-188354439));

    private SourceContext ReadStructured(BinaryRecordReader reader)
    {
        ElementSet set = (ElementSet) reader.bate();
        if (set.Count() > 1)
        {
            // The nested set is unpacked only when there are at least two elements and the first
            // is that identifier. The caller then gets the first qualifying entry, or null if
            // there is none.
            if ((set[0] is ObjectIdentifier) && set[0].Equals(ResourceKeys.ainy))
            {
                this.pendingSet = ShapeStyle2.Wrap(ElementSet.FromAsn1Object((Source) set[1], true)).GetFillRef();
                return this.ReadNextPending();
            }
        }
        return new ValidityWindow(ReferenceObject.FromObject(set));
    }

    private SourceContext ReadNextPending()
    {
        if (this.pendingSet != null)
        {
            while (this.pendingIndex < this.pendingSet.Count())
            {
                object item = this.pendingSet[this.pendingIndex++];
                // Entries that are not two-element sources are skipped. pendingIndex has already
                // moved past them, so they are never revisited.
                if ((item is Source) && (((Source) item).GetCount() == 2))
                {
                    return new ValidityWindow(ReferenceObject.FromObject(ElementSet.FromAsn1Object((Source) item, false)));
                }
            }
        }
        return null;
    }

    private SourceContext ReadRaw(Stream stream)
    {
        ElementSet set = recordReader.ReadRecord(stream);
        if (set != null)
        {
            return new ValidityWindow(ReferenceObject.FromObject(set));
        }
        return null;
    }

    public SourceContext ReadFromBytes(byte[] data)
    {
        return this.ReadObject(new MemoryStream(data, false));
    }

    public ICollection ReadAllFromBytes(byte[] data)
    {
        return this.ReadAllObjects(new MemoryStream(data, false));
    }

    public SourceContext ReadObject(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188450752));
        }
        if (!stream.CanRead)
        {
            throw new ArgumentException(StringPool.Lookup(-188450731), StringPool.Lookup(-188450764));
        }
        // Passing a different stream drops any entries still pending from the previous one.
        if (this.currentStream == null)
        {
            this.currentStream = stream;
            this.pendingSet = null;
            this.pendingIndex = 0;
        }
        else if (this.currentStream != stream)
        {
            this.currentStream = stream;
            this.pendingSet = null;
            this.pendingIndex = 0;
        }
        try
        {
            if (this.pendingSet != null)
            {
                // Pending entries are handed out before the stream is read again. Once they run
                // out, one null is returned and the state is cleared, so ReadAllObjects stops
                // there; a later call resumes reading the stream.
                if (this.pendingIndex != this.pendingSet.Count())
                {
                    return this.ReadNextPending();
                }
                this.pendingSet = null;
                this.pendingIndex = 0;
                return null;
            }
            // The first byte is peeked and pushed back, so the chosen parser sees the record from
            // its start; a stream already at its end yields null.
            PushbackStream pushback = new PushbackStream(stream);
            int first = pushback.ReadByte();
            if (first < 0)
            {
                return null;
            }
            pushback.PushBack(first);
            if (first != 0x30)
            {
                return this.ReadRaw(pushback);
            }
            return this.ReadStructured(new BinaryRecordReader(pushback));
        }
        catch (Exception exception)
        {
            // Parsing failures are rethrown as LoadException with the full text of the original
            // exception. The argument checks above sit outside the try and throw their own
            // exceptions.
            throw new LoadException(exception.ToString());
        }
    }

    public ICollection ReadAllObjects(Stream stream)
    {
        IList list = StreamUtil.CreateArrayList();
        SourceContext item;
        // Collects records until the first null, which can mean end of stream or the end of a
        // nested set.
        while ((item = this.ReadObject(stream)) != null)
        {
            list.Add(item);
        }
        return list;
    }
}
