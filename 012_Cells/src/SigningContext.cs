/*
 * Holds one set of signing credentials and checks either a file or a password challenge against
 * the stored signature. In both cases the header and challenge data are DER-encoded as a sequence,
 * written to a transport, and the transport's result is compared with the signature.
 */
using System;

internal sealed class SigningContext
{
    private readonly Credentials credentials;

    public SigningContext(CredentialSource source)
    {
        // Both constructors reject their input with ArgumentException: this one when the source
        // has no credentials, the other when the header has no algorithm.
        if (!source.HasCredentials())
        {
            throw new ArgumentException(StringPool.Lookup(-188286130));
        }
        credentials = source.GetCredentials();
    }

    public SigningContext(Credentials credentials)
    {
        if (credentials.GetHeader().GetAlgorithm() == null)
        {
            throw new ArgumentException(StringPool.Lookup(-188286130));
        }
        this.credentials = credentials;
    }

    public Header3 GetFirstPart()
    {
        return credentials.GetHeader();
    }

    public ChallengeData GetSecondPart()
    {
        return credentials.GetChallengeData();
    }

    public Credentials GetCredentials()
    {
        return credentials;
    }

    public bool HasSupportedAlgorithm()
    {
        return GetFirstPart().GetAlgorithm().GetOid().Equals(LookupKeys.LookupKey01);
    }

    public CertificateData[] GetPublicKeys()
    {
        KeyWrapper[] keys = credentials.GetKeys();
        if (keys == null)
        {
            // A null key array gives an empty result rather than null.
            return new CertificateData[0];
        }
        CertificateData[] result = new CertificateData[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            CertificateData certificate = new CertificateData(Converter2.Convert(keys[i].Serialize()));
            result[i] = certificate;
        }
        return result;
    }

    public bool Validate(EncryptedFileBase file)
    {
        Transport transport = file.Open();
        // The transport's content is cast to Verifier2, which checks the stored signature against
        // the encoded header and challenge data.
        return ((Verifier2)WriteParts(transport)).Verify(credentials.GetSignature().ToArray());
    }

    private object WriteParts(Transport transport)
    {
        ElementCollection elements = new ElementCollection();
        elements.Add(credentials.GetHeader());
        elements.Add(credentials.GetChallengeData());
        byte[] encoded = new DerSequence(elements).TrySerialize();
        transport.Stream().Write(encoded, 0, encoded.Length);
        transport.Stream().Flush();
        // The stream is flushed and closed before CreateContent is called, so the content is
        // created after all encoded bytes are written.
        StreamUtil.CloseStream(transport.Stream());
        object content = transport.CreateContent();
        return content;
    }

    public bool VerifySignature(Challenge challenge, char[] password)
    {
        // Only the algorithm whose OID equals LookupKeys.LookupKey01 is handled; any other
        // algorithm throws InvalidOperationException.
        if (!LookupKeys.LookupKey01.Equals(credentials.GetHeader().GetAlgorithm().GetOid()))
        {
            throw new InvalidOperationException(StringPool.Lookup(-188286162));
        }
        IResourceHost host = IResourceHost.FromObject(credentials.GetHeader().GetAlgorithm().GetParameters());
        // The challenge is first set up with the algorithm parameters and then with the password,
        // whose result supplies the transport.
        challenge.Initialize(host);
        object result = WriteParts(challenge.Initialize(password).GetTransport());
        return ByteUtil.AreEqual(((ByteResult)result).GetBytes(), credentials.GetSignature().ToArray());
    }
}
