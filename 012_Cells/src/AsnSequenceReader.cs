/*
 * Turns a stream into certificate objects, one per call. ReadFromStream peeks at the first byte
 * through a pushback stream. A 0x30 byte sends the data to ReadSequence, any other byte sends it
 * to the shared RecordReader, and end of stream yields null. When the parsed set is a signed-data
 * wrapper, its inner items are kept in sequence and handed out by later calls on the same stream.
 * ReadAllFromStream repeats ReadFromStream until it returns null. Failures while parsing are
 * wrapped in LoadException.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Reads certificate data from DER encoded streams.
/// </summary>
internal sealed class AsnSequenceReader
{
    private static readonly RecordReader2 RecordReader = new RecordReader2(StringPool.Lookup(-188354081));

    /// <summary>
    /// Pending items of the last signed-data wrapper, or null when none are pending; it and
    /// sequenceIndex are reset whenever a different stream is passed in.
    /// </summary>
    private AttributeSet2 sequence;
    private int sequenceIndex;
    private Stream currentStream;

    private CertificateData ReadSequence(BinaryRecordReader reader)
    {
        ElementSet items = (ElementSet)(object)reader.ReadObject();
        if (items.Count() > 1)
        {
            // For a signed-data wrapper, items[1] holds the signed content, whose items become the
            // pending sequence and are returned from the first element set onward.
            if (items[0] is ObjectIdentifier && items[0].Equals(ResourceKeys.SignedDataId))
            {
                sequence = SignedContent.GetInstance(ElementSet.FromAsn1Object((Source)(object)items[1], true)).GetItems();
                return ReadNextFromSequence();
            }
        }
        return CreateResult(Converter2.FromObject(items));
    }

    private CertificateData ReadNextFromSequence()
    {
        if (sequence != null)
        {
            // Entries that are not element sets are skipped, and sequenceIndex moves past each
            // one, so the next call resumes after the last returned item.
            while (sequenceIndex < sequence.Count())
            {
                object item = sequence[sequenceIndex++];
                if (item is ElementSet)
                    return CreateResult(Converter2.FromObject(item));
            }
        }
        return null;
    }

    private CertificateData ReadRecordFromStream(Stream stream)
    {
        ElementSet items = RecordReader.ReadRecord(stream);
        if (items != null)
            return CreateResult(Converter2.FromObject(items));
        return null;
    }

    protected CertificateData CreateResult(Converter2 converter)
    {
        return new CertificateData(converter);
    }

    public CertificateData ParseBytes(byte[] data)
    {
        return ReadFromStream(new MemoryStream(data, false));
    }

    public ICollection ParseBytesToCollection(byte[] data)
    {
        return ReadAllFromStream(new MemoryStream(data, false));
    }

    public CertificateData ReadFromStream(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringPool.Lookup(-188449312));
        if (!stream.CanRead)
            throw new ArgumentException(StringPool.Lookup(-188450731), StringPool.Lookup(-188449291));

        if (currentStream == null || currentStream != stream)
        {
            currentStream = stream;
            sequence = null;
            sequenceIndex = 0;
        }

        try
        {
            if (sequence != null)
            {
                // Once every pending item is used, the state is cleared and null is returned,
                // which ends ReadAllFromStream even if the stream holds more data.
                if (sequenceIndex != sequence.Count())
                    return ReadNextFromSequence();

                sequence = null;
                sequenceIndex = 0;
                return null;
            }

            PushbackStream pushback = new PushbackStream(stream);
            int first = pushback.ReadByte();
            if (first < 0)
                return null;

            pushback.PushBack(first);
            if (first != 0x30)
                return ReadRecordFromStream(pushback);

            return ReadSequence(new BinaryRecordReader(pushback));
        }
        catch (Exception ex)
        {
            throw new LoadException(StringPool.Lookup(-188449282), ex);
        }
    }

    public ICollection ReadAllFromStream(Stream stream)
    {
        IList list = StreamUtil.CreateArrayList();
        CertificateData item;
        while ((item = ReadFromStream(stream)) != null)
        {
            list.Add(item);
        }
        return list;
    }
}
