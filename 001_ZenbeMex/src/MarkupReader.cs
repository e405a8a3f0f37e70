/// <summary>
/// Reads content items from bytes or a stream, parsing DER when the first byte is 48 and PEM
/// otherwise. A DER sequence whose first element equals Algorithms.aggk is not returned itself.
/// Instead, its second element becomes a set held in pendingSet, and later ReadSingle calls on the
/// same stream return that set's ArgumentList items before reading the stream again. currentStream
/// ties this pending state to one stream, and Enumerate calls ReadSingle until it returns null.
/// </summary>
internal sealed class MarkupReader
{
    /// <summary>
    /// pendingIndex is 0 whenever pendingSet is null, because every place that clears the set also
    /// resets the index.
    /// </summary>
    private Asn1Collection pendingSet;
    private int pendingIndex;
    private System.IO.Stream currentStream;

    public MarkupReader()
    {
    }

    /// <summary>
    /// This field is static, so one PEM reader serves every instance.
    /// </summary>
    private static readonly PemReader pemReader = new PemReader(StringTable2.Lookup(-2077776829));

    private ContentItem2 ReadSequence(DerSequenceReader reader)
    {
        ArgumentList sequence = (ArgumentList)reader.fbyx();
        if (sequence.Count > 1 && sequence[0] is ResourceKey2 && sequence[0].Equals(Algorithms.aggk))
        {
            pendingSet = Asn1Converter.alwx(ArgumentList.amml((SourceStream)sequence[1], true)).alxa();
            return ReadNextFromSet();
        }

        return new ContentItem2(IPositionHolder.epdw(sequence));
    }

    private ContentItem2 ReadPem(System.IO.Stream input)
    {
        ArgumentList item = pemReader.ReadObject(input);
        if (item != null)
        {
            return new ContentItem2(IPositionHolder.epdw(item));
        }

        return null;
    }

    private ContentItem2 ReadNextFromSet()
    {
        if (pendingSet != null)
        {
            // Items that are not ArgumentList are skipped, and null comes back when none remain.
            while (pendingIndex < pendingSet.Count)
            {
                Asn1Collection set = pendingSet;
                object item = set[pendingIndex++];
                if (item is ArgumentList)
                {
                    return new ContentItem2(IPositionHolder.epdw(item));
                }
            }
        }

        return null;
    }

    public ContentItem2 Read(byte[] data)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data, false))
        {
            return ReadSingle(stream);
        }
    }

    public System.Collections.Generic.IList<ContentItem2> ReadAll(byte[] data)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data, false))
        {
            return ReadAllFrom(stream);
        }
    }

    public ContentItem2 ReadSingle(System.IO.Stream input)
    {
        if (input == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077839317));
        }

        if (!input.CanRead)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077836185), StringTable2.Lookup(-2077839328));
        }

        // A new or different stream drops any pending set, so items taken from one stream are
        // never returned while reading another.
        if (currentStream == null)
        {
            currentStream = input;
            pendingSet = null;
            pendingIndex = 0;
        }
        else if (currentStream != input)
        {
            currentStream = input;
            pendingSet = null;
            pendingIndex = 0;
        }

        try
        {
            if (pendingSet != null)
            {
                // Once the set is drained, this call clears it and returns null, which ends
                // Enumerate. The next call reads the stream again.
                if (pendingIndex != pendingSet.Count)
                {
                    return ReadNextFromSet();
                }

                pendingSet = null;
                pendingIndex = 0;
                return null;
            }
            else
            {
                int firstByte = input.ReadByte();
                if (firstByte < 0)
                {
                    return null;
                }

                // The first byte is only peeked at. A seekable stream is moved back one byte;
                // otherwise the byte is pushed back through a PushbackStream, which stands in for
                // input for the rest of this call.
                if (input.CanSeek)
                {
                    input.Seek(-1L, System.IO.SeekOrigin.Current);
                }
                else
                {
                    PushbackStream pushback = new PushbackStream(input);
                    pushback.bjtt(firstByte);
                    input = pushback;
                }

                if (firstByte != 48)
                {
                    return ReadPem(input);
                }
                else
                {
                    using (DerSequenceReader sequenceReader = new DerSequenceReader(input, int.MaxValue, true))
                    {
                        return ReadSequence(sequenceReader);
                    }
                }
            }
        }
        catch (AppException)
        {
            // AppException passes through as is, and any other exception is wrapped in one, so
            // callers see a single exception type.
            throw;
        }
        catch (System.Exception error)
        {
            throw new AppException(StringTable2.Lookup(-2077839267), error);
        }
    }

    public System.Collections.Generic.IList<ContentItem2> ReadAllFrom(System.IO.Stream input)
    {
        return new System.Collections.Generic.List<ContentItem2>(Enumerate(input));
    }

    public System.Collections.Generic.IEnumerable<ContentItem2> Enumerate(System.IO.Stream input)
    {
        ContentItem2 item;
        while ((item = ReadSingle(input)) != null)
        {
            yield return item;
        }
    }
}
