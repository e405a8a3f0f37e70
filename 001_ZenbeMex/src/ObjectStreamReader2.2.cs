/*
 * Reads DocumentSecurity items one at a time from DER or PEM input. ReadNext peeks at one byte. A
 * first byte of 48 (0x30, the DER SEQUENCE tag) goes through ReadFromSequence, and any other byte
 * goes through the shared PemReader. When a sequence is marked as signed data, its certificate set
 * is stored in fields. That call and later ReadNext calls on the same stream then return entries
 * from the set one by one until it runs out. Passing a different stream discards this state, so a
 * set is only drained by calling repeatedly with the same stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ObjectStreamReader2
{
    public ObjectStreamReader2()
    {
    }

    private DocumentSecurity ReadFromSequence(DerSequenceReader reader)
    {
        ArgumentList item = (ArgumentList)reader.ReadObject();
        // Only a sequence with more than one element, whose first element is a ResourceKey2 equal
        // to Algorithms.SignedData, is unpacked; any other sequence becomes a single item.
        if (item.Count > 1 && item[0] is ResourceKey2 && item[0].Equals(Algorithms.SignedData))
        {
            // The certificate collection from the second element is kept for later calls, and the
            // first usable entry is returned right away.
            this.certificates = Asn1Converter.GetInstance(ArgumentList.GetInstance((SourceStream)item[1], true)).GetCertificates();
            return this.ReadNextFromSet();
        }
        return new DocumentSecurity(EntryData2.GetInstance(item));
    }

    private DocumentSecurity ReadNextFromSet()
    {
        if (this.certificates != null)
        {
            // Entries that are not tagged objects with tag number 2 are passed over. The cursor
            // still advances past them, so they are never looked at again.
            while (this.certificateIndex < this.certificates.Count)
            {
                SourceStream entry = this.certificates[this.certificateIndex++].ToAsn1Object() as SourceStream;
                if (entry != null && entry.GetTagNumber() == 2)
                {
                    return new DocumentSecurity(EntryData2.GetInstance(ArgumentList.GetInstance(entry, false)));
                }
            }
        }
        // Returns null when no entry qualifies, but leaves the fields set; ReadNext clears them on
        // its next call.
        return null;
    }

    private DocumentSecurity ReadPem(Stream stream)
    {
        ArgumentList item = ObjectStreamReader2.pemReader.ReadObject(stream);
        if (item != null)
        {
            return new DocumentSecurity(EntryData2.GetInstance(item));
        }
        return null;
    }

    public DocumentSecurity ReadItem(byte[] data)
    {
        // Wraps the bytes in a read-only MemoryStream. The stream is seekable, so the peeked byte
        // is put back by seeking.
        return this.ReadNext(new MemoryStream(data, false));
    }

    public IList<DocumentSecurity> ReadAll(byte[] data)
    {
        return this.ReadAllFrom(new MemoryStream(data, false));
    }

    public DocumentSecurity ReadNext(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077836182));
        }
        if (!stream.CanRead)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077836185), StringTable2.Lookup(-2077836154));
        }
        // A first call, or a call with a different stream, drops any certificate set left over
        // from before.
        if (this.currentStream == null)
        {
            this.currentStream = stream;
            this.certificates = null;
            this.certificateIndex = 0;
        }
        else if (this.currentStream != stream)
        {
            this.currentStream = stream;
            this.certificates = null;
            this.certificateIndex = 0;
        }
        DocumentSecurity result;
        try
        {
            if (this.certificates != null)
            {
                // An exhausted set is cleared and null is returned. This ends a ReadAllFrom loop
                // even if the stream holds more data after the signed-data sequence.
                if (this.certificateIndex != this.certificates.Count)
                {
                    result = this.ReadNextFromSet();
                }
                else
                {
                    this.certificates = null;
                    this.certificateIndex = 0;
                    result = null;
                }
            }
            else
            {
                int firstByte = stream.ReadByte();
                // End of stream at the peek yields null.
                if (firstByte < 0)
                {
                    result = null;
                }
                else
                {
                    // The peeked byte is put back so the parser sees the whole object. A stream
                    // that cannot seek is wrapped in a PushbackStream, and that wrapper is used
                    // only for this call.
                    if (stream.CanSeek)
                    {
                        stream.Seek(-1L, SeekOrigin.Current);
                    }
                    else
                    {
                        PushbackStream pushbackStream = new PushbackStream(stream);
                        pushbackStream.Unread(firstByte);
                        stream = pushbackStream;
                    }
                    if (firstByte != 48)
                    {
                        result = this.ReadPem(stream);
                    }
                    else
                    {
                        result = this.ReadFromSequence(new DerSequenceReader(stream));
                    }
                }
            }
        }
        catch (AppException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any failure other than AppException is rethrown as AppException carrying the
            // original exception's text.
            throw new AppException(ex.ToString());
        }
        return result;
    }

    public IList<DocumentSecurity> ReadAllFrom(Stream stream)
    {
        List<DocumentSecurity> list = new List<DocumentSecurity>();
        DocumentSecurity item;
        // Keeps reading until ReadNext yields null.
        while ((item = this.ReadNext(stream)) != null)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// A single PemReader shared by all instances.
    /// </summary>
    private static readonly PemReader pemReader = new PemReader(StringTable2.Lookup(-2077776755));

    /// <summary>
    /// Certificate set being handed out across ReadNext calls; null when no signed-data set is
    /// pending.
    /// </summary>
    private Asn1Collection certificates;

    /// <summary>
    /// Position of the next certificate entry to examine.
    /// </summary>
    private int certificateIndex;

    /// <summary>
    /// The stream the pending set belongs to; a call with any other stream resets the set.
    /// </summary>
    private Stream currentStream;
}
