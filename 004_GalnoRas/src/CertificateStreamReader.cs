/*
 * Reads certificates from a stream or byte array, choosing PEM or DER parsing from the first byte
 * and wrapping each result in an AttributeHolder. DER input whose outer sequence is a SignedData
 * structure is not returned as a single certificate. Its certificate set is kept in fields and
 * handed out one entry per ReadCertificate call on the same stream. Passing a different stream
 * resets that state. A null result marks the end, and ReadCertificateList relies on it to stop.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class CertificateStreamReader
{
    /// <summary>
    /// Static, so one PemReader2 set up for the "CERTIFICATE" label is shared by every instance.
    /// </summary>
    private static readonly PemReader2 pemReader = new PemReader2("CERTIFICATE");

    private Asn1Collection signedDataCertificates;

    private int signedDataIndex;

    /// <summary>
    /// The stream passed on the previous call; comparing against it tells a continued read from a
    /// new one.
    /// </summary>
    private Stream currentStream;

    private AttributeHolder ReadDerCertificate(Asn1InputStream asnStream)
    {
        // A top-level object that is not an EncodableSequence throws here, and ReadCertificate
        // wraps that in CertificateException.
        EncodableSequence sequence = (EncodableSequence)asnStream.ccgp();
        if (sequence.GetCount() > 1 && sequence[0] is ObjectIdentifier && sequence[0].Equals(ObjectIdentifiers5.SignedData))
        {
            // Element 1 is parsed as the explicitly tagged SignedData content, and OptionalFirst
            // supplies the certificate set; a null set makes the next step return null.
            signedDataCertificates = TaggedSequence3.FromObject(EncodableSequence.FromParser((Asn1TaggedObject)sequence[1], true)).OptionalFirst();
            return GetNextSignedDataCertificate();
        }
        return CreateCertificate(CertificateEntry2.bush(sequence));
    }

    private AttributeHolder GetNextSignedDataCertificate()
    {
        if (signedDataCertificates != null)
        {
            // The index advances before the type test, so entries that are not sequences are
            // skipped for good and never retried.
            while (signedDataIndex < signedDataCertificates.GetCount())
            {
                object obj = signedDataCertificates[signedDataIndex++];
                if (obj is EncodableSequence)
                {
                    return CreateCertificate(CertificateEntry2.bush(obj));
                }
            }
        }
        return null;
    }

    private AttributeHolder ReadPemCertificate(Stream stream)
    {
        EncodableSequence encoding = pemReader.tia(stream);
        if (encoding != null)
        {
            return CreateCertificate(CertificateEntry2.bush(encoding));
        }
        return null;
    }

    protected AttributeHolder CreateCertificate(CertificateEntry2 seq)
    {
        return new AttributeHolder(seq);
    }

    public AttributeHolder ReadCertificateFromBytes(byte[] input)
    {
        // Each call wraps the bytes in a new read-only MemoryStream, which never matches
        // currentStream, so a SignedData input yields only its first certificate here;
        // ReadCertificatesFromBytes returns them all.
        return ReadCertificate(new MemoryStream(input, false));
    }

    public ICollection ReadCertificatesFromBytes(byte[] input)
    {
        return ReadCertificateList(new MemoryStream(input, false));
    }

    public AttributeHolder ReadCertificate(Stream inStream)
    {
        if (inStream == null)
        {
            throw new ArgumentNullException("inStream");
        }
        if (!inStream.CanRead)
        {
            throw new ArgumentException("inStream must be read-able", "inStream");
        }
        if (currentStream == null)
        {
            currentStream = inStream;
            signedDataCertificates = null;
            signedDataIndex = 0;
        }
        else if (currentStream != inStream)
        {
            currentStream = inStream;
            signedDataCertificates = null;
            signedDataIndex = 0;
        }
        try
        {
            if (signedDataCertificates != null)
            {
                // With a set of two entries, the first two calls return entry 0 and then entry 1.
                // The third call finds the index equal to the count, clears the state and returns
                // null, which ends a list read.
                if (signedDataIndex == signedDataCertificates.GetCount())
                {
                    signedDataCertificates = null;
                    signedDataIndex = 0;
                    return null;
                }
                return GetNextSignedDataCertificate();
            }
            PushBackStream pushBackStream = new PushBackStream(inStream);
            int num = pushBackStream.ReadByte();
            if (num < 0)
            {
                return null;
            }
            // The peeked byte is given back to pushBackStream so the chosen parser sees the input
            // from its first byte.
            pushBackStream.__naa9b36814f3b7a6ace63065a(num);
            // A DER certificate begins with the SEQUENCE tag 0x30 (48); any other first byte is
            // read as PEM.
            if (num != 48)
            {
                return ReadPemCertificate(pushBackStream);
            }
            return ReadDerCertificate(new Asn1InputStream(pushBackStream));
        }
        catch (Exception exception)
        {
            throw new CertificateException("Failed to read certificate", exception);
        }
    }

    public ICollection ReadCertificateList(Stream inStream)
    {
        AttributeHolder certificate;
        IList list = EnvironmentHelpers.NewList();
        while ((certificate = ReadCertificate(inStream)) != null)
        {
            list.Add(certificate);
        }
        return list;
    }
}
