/*
 * Parses encoded protected content and encodes it again under the "ContentInfo" name. Decrypt only
 * round-trips the structure. DecryptWithPassword also rewrites the algorithm parameters. When an
 * envelope is present, it replaces the envelope's key material with the bytes KeyDecryptor returns
 * for the given password, and keeps the envelope's payload and header.
 */
using System;
using System.IO;

internal sealed class DocumentDecryptor
{
    public DocumentDecryptor()
    {
    }

    public static byte[] Decrypt(byte[] contentBytes)
    {
        return GetEncoded(ProtectedContent.FromObject(contentBytes));
    }

    public static byte[] DecryptWithPassword(byte[] contentBytes, char[] psw)
    {
        ProtectedContent content = ProtectedContent.FromObject(contentBytes);
        AlgorithmIdentifier3 algidObj = content.GetAlgorithm();
        ByteSource2 parameters = ByteSource2.FromObject(algidObj.GetParameters());

        byte[] algid = parameters.GetOctets();

        // The parameter octets hold an encoded structure. They are parsed and encoded again, and
        // the result becomes both the new parameters and the algid passed to KeyDecryptor.
        algid = GetEncoded(AsnObject.FromByteArray(algid));
        parameters = new ByteSequence(algid);
        algidObj = new AlgorithmIdentifier3(algidObj.GetAlgorithm(), (NodeBase2)parameters);

        CryptoEnvelope envelope = content.GetEnvelope();

        // Without an envelope the password is never used, so a null psw is accepted.
        if (envelope != null)
        {
            if (psw == null)
            {
                throw new ArgumentNullException(StringTable2.Lookup(-2077796364), StringTable2.Lookup(-2077796897));
            }

            try
            {
                CertificateChain chain = envelope.GetKey().GetChain();
                byte[] payload = envelope.GetPayload().GetOctets();
                int header = envelope.GetHeader().GetIntValue();
                byte[] decrypted = KeyDecryptor.Decrypt(chain, payload, header, psw, false, algid);

                // Only the key material is replaced; the original payload and header objects are
                // reused.
                envelope = new CryptoEnvelope(new KeyMaterial(chain, (ByteSource2)new ByteSequence(decrypted)), envelope.GetPayload(), envelope.GetHeader());
            }
            catch (Exception ex)
            {
                // Any failure while reading or decrypting the key is rethrown as an IOException
                // whose message ends with the original exception's text.
                throw new IOException(StringTable2.Lookup(-2077796383) + ex.ToString());
            }
        }

        return GetEncoded(new ProtectedContent(algidObj, envelope));
    }

    private static byte[] GetEncoded(NodeBase2 obj)
    {
        return obj.GetEncoded("ContentInfo");
    }
}
