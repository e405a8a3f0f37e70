/*
 * Reads CertificateInfo objects one at a time from bytes or a stream, telling DER from PEM by the
 * first byte. A first byte of 0x30, the DER SEQUENCE tag, goes to a DerSequenceReader, and any
 * other byte goes to the static PemReader. A SignedData container is expanded into a list held in
 * infos, and later calls with the same stream return its items in order through invocation. That
 * state belongs to the stream held in source, and passing a different stream object clears it.
 * EnumerateObjects and ReadAllObjectsFromStream repeat ReadNextObject until it returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PemParser
{
    private Asn1Collection infos;
    private int invocation;
    private Stream source;

    public PemParser()
    {
    }

    /// <summary>
    /// The flag is not stored; this behaves like the parameterless constructor.
    /// </summary>
    [Obsolete("Will be removed")]
    public PemParser(bool isBackwardCompatibleUsed)
    {
    }

    /// <summary>
    /// One reader for PEM input, shared by every instance.
    /// </summary>
    private static readonly PemReader pemReader = new PemReader(StringTable2.Lookup(-2077838688));

    private CertificateInfo FromSequence(DerSequenceReader reader)
    {
        ArgumentList container = (ArgumentList)reader.ReadObject();

        // Only a container with at least two items whose first is the SignedData identifier is
        // expanded; its second item supplies the list, and the first entry is returned right away.
        if (container.Count > 1 && container[0] is ResourceKey2 && container[0].Equals(Algorithms.SignedData))
        {
            infos = Asn1Converter.FromObject(ArgumentList.GetInstance((SourceStream)container[1], true)).GetItems();
            return GetFromList();
        }

        return new CertificateInfo(ObjectConverter.ToStructure(container));
    }

    private CertificateInfo FromPemStream(Stream stream)
    {
        ArgumentList root = pemReader.ReadObject(stream);
        if (root != null)
        {
            return new CertificateInfo(ObjectConverter.ToStructure(root));
        }

        return null;
    }

    private CertificateInfo GetFromList()
    {
        // Returns null when nothing is cached or every cached item has been returned; invocation
        // advances after each read.
        if (infos == null || invocation >= infos.Count)
        {
            return null;
        }

        return new CertificateInfo(ObjectConverter.ToStructure(infos[invocation++]));
    }

    public CertificateInfo ReadObject(byte[] data)
    {
        // Each call wraps data in a new read-only stream that differs from source, so cached state
        // is dropped and only the first object is returned.
        return ReadNextObject(new MemoryStream(data, false));
    }

    public IList<CertificateInfo> ReadAllObjects(byte[] data)
    {
        return ReadAllObjectsFromStream(new MemoryStream(data, false));
    }

    public CertificateInfo ReadNextObject(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        if (!stream.CanRead)
        {
            throw new ArgumentException("The stream must support reading", nameof(stream));
        }

        if (source == null)
        {
            source = stream;
            infos = null;
            invocation = 0;
        }
        else
        {
            if (!ReferenceEquals(source, stream))
            {
                source = stream;
                infos = null;
                invocation = 0;
            }
        }

        try
        {
            if (infos != null)
            {
                // Cached items are returned before any new read; once they run out, the cache is
                // cleared and null is returned, which ends EnumerateObjects.
                if (invocation != infos.Count)
                {
                    return GetFromList();
                }

                infos = null;
                invocation = 0;
                return null;
            }

            // One byte is read ahead to choose the format; end of stream yields null.
            int testByte = stream.ReadByte();
            if (testByte < 0)
            {
                return null;
            }

            // The byte is put back by seeking, or for a non-seekable stream by reading through a
            // PushbackStream for the rest of this call.
            if (stream.CanSeek)
            {
                stream.Seek(-1, SeekOrigin.Current);
            }
            else
            {
                PushbackStream pushbackStream = new PushbackStream(stream);
                pushbackStream.Unread(testByte);
                stream = pushbackStream;
            }

            if (testByte != 0x30)
            {
                return FromPemStream(stream);
            }

            using (DerSequenceReader reader = new DerSequenceReader(stream, int.MaxValue, true))
            {
                return FromSequence(reader);
            }
        }
        catch (ParsingException)
        {
            throw;
        }
        catch (Exception e)
        {
            // Other failures become a ParsingException carrying the original exception's text,
            // while a ParsingException passes through as it is.
            throw new ParsingException(e.ToString());
        }
    }

    public IList<CertificateInfo> ReadAllObjectsFromStream(Stream stream)
    {
        return new List<CertificateInfo>(EnumerateObjects(stream));
    }

    public IEnumerable<CertificateInfo> EnumerateObjects(Stream stream)
    {
        while (true)
        {
            CertificateInfo item = ReadNextObject(stream);
            if (item != null)
            {
                yield return item;
            }
            else
            {
                break;
            }
        }
    }
}
