/*
 * Reads entries one at a time from a byte stream and wraps each decoded set in a DatedEntry.
 * ReadItem peeks at the first byte: 48 goes through BinaryRecordReader or ByteStreamReader into
 * ReadSequence, and any other byte goes through the static RawReader. State is kept per stream.
 * When a sequence's first element equals ResourceKeys.ainy, its second element is expanded into
 * pendingSet, and later calls on the same stream return its members in order. ReadAllFromStream
 * keeps calling ReadItem until it returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class AsnReader
{
    private static readonly RecordReader2 RawReader = new RecordReader2(StringPool.Lookup(-188450328));

    /// <summary>
    /// Set in the constructor; it makes the sequence path use ByteStreamReader instead of
    /// BinaryRecordReader.
    /// </summary>
    private readonly bool useByteReader;

    private AttributeSet2 pendingSet;

    /// <summary>
    /// Index of the next pendingSet member to return. It is reset together with pendingSet whenever
    /// the stream changes or the set is used up.
    /// </summary>
    private int pendingIndex;

    private Stream currentStream;

    public AsnReader(bool useByteReader)
    {
        this.useByteReader = useByteReader;
    }

    private DatedEntry ReadRaw(Stream input)
    {
        ElementSet set = RawReader.ReadRecord(input);
        if (set != null)
        {
            return WrapItem(Converter3.bppl(set));
        }
        return null;
    }

    private DatedEntry ReadSequence(BinaryRecordReader reader)
    {
        ElementSet set = (ElementSet)reader.bate();
        // The set needs more than one element and an ObjectIdentifier first; otherwise the whole
        // set becomes one entry.
        if (set.Count() > 1 && set[0] is ObjectIdentifier && set[0].Equals(ResourceKeys.ainy))
        {
            pendingSet = dei.alto(ElementSet.FromAsn1Object((Source)set[1], true)).alts();
            return ReadNextPending();
        }
        return WrapItem(Converter3.bppl(set));
    }

    private DatedEntry ReadNextPending()
    {
        // Returns null when there is no pending set or all its members have been returned, so an
        // empty expanded set yields null at once.
        if (pendingSet == null || pendingIndex >= pendingSet.mmm())
        {
            return null;
        }
        int index = pendingIndex;
        pendingIndex = index + 1;
        return WrapItem(Converter3.bppl(pendingSet[index]));
    }

    protected DatedEntry WrapItem(Converter3 item)
    {
        return new DatedEntry(item);
    }

    public DatedEntry ReadFromBytes(byte[] data)
    {
        // Each call makes a new MemoryStream, so pending state from an earlier call is dropped and
        // only the first entry in the data is returned.
        return this.ReadItem(new MemoryStream(data, false));
    }

    public ICollection ReadAllFromBytes(byte[] data)
    {
        return this.ReadAllFromStream(new MemoryStream(data, false));
    }

    public DatedEntry ReadItem(Stream input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188448819));
        }
        if (!input.CanRead)
        {
            throw new ArgumentException(StringPool.Lookup(-188450731), StringPool.Lookup(-188448810));
        }
        // Switching to another stream drops any pending members left from the previous one.
        if (this.currentStream == null)
        {
            this.currentStream = input;
            this.pendingSet = null;
            this.pendingIndex = 0;
        }
        else if (this.currentStream != input)
        {
            this.currentStream = input;
            this.pendingSet = null;
            this.pendingIndex = 0;
        }
        DatedEntry result;
        try
        {
            if (this.pendingSet != null)
            {
                if (this.pendingIndex != this.pendingSet.mmm())
                {
                    result = this.ReadNextPending();
                    return result;
                }
                // When the expanded set is used up, the call clears the state and returns null.
                // ReadAllFromStream therefore stops here even if the stream holds more data.
                this.pendingSet = null;
                this.pendingIndex = 0;
                result = null;
                return result;
            }
            else
            {
                // The byte is peeked and then pushed back, so the chosen reader sees the whole
                // record; a negative read means the stream has ended.
                PushbackStream stream = new PushbackStream(input);
                int tagValue = stream.ReadByte();
                if (tagValue < 0)
                {
                    result = null;
                    return result;
                }
                stream.PushBack(tagValue);
                if (tagValue != 48)
                {
                    result = this.ReadRaw(stream);
                    return result;
                }
                BinaryRecordReader reader = this.useByteReader ? new ByteStreamReader(stream) : new BinaryRecordReader(stream);
                result = this.ReadSequence(reader);
                return result;
            }
        }
        catch (ConvertError)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new ConvertError(ex.ToString());
        }
    }

    public ICollection ReadAllFromStream(Stream input)
    {
        IList list = StreamUtil.CreateArrayList();
        DatedEntry entry;
        while ((entry = this.ReadItem(input)) != null)
        {
            list.Add(entry);
        }
        return list;
    }
}
