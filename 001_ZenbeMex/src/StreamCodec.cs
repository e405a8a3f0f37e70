/*
 * Signs and verifies messages through ChainFactory, with SetKey storing a signing key when passed
 * true and a verification key when passed false. Encrypt returns a signature's payload, and
 * VerifySignature parses the signature bytes before checking them.
 */
using System;
using System.IO;

internal sealed class StreamCodec : ICipher
{
    private HashTreeSegment signingKey;
    private KeyExchangeInfo verificationKey;

    public StreamCodec()
    {
    }

    public void SetKey(bool forSigning, ICipherParameters2 parameters)
    {
        if (forSigning)
        {
            signingKey = (HashTreeSegment)parameters;
            return;
        }
        verificationKey = (KeyExchangeInfo)parameters;
    }

    public byte[] Encrypt(byte[] message)
    {
        try
        {
            return ChainFactory.Sign(signingKey, message).GetPayload();
        }
        catch (IOException ex)
        {
            // Rethrown as a plain Exception with a table prefix added; the original exception is
            // not kept as the inner exception.
            throw new Exception(StringTable.Get(1246141939) + ex.Message);
        }
    }

    public bool VerifySignature(byte[] message, byte[] signature)
    {
        try
        {
            return ChainFactory.Verify(verificationKey, EncryptedBlock.GetInstance(signature), message);
        }
        catch (InvalidDataException ex)
        {
            // Parse and I/O failures both surface the same way, with the same prefix.
            throw new Exception(StringTable.Get(1246114117) + ex.Message);
        }
        catch (IOException ex)
        {
            throw new Exception(StringTable.Get(1246114117) + ex.Message);
        }
    }
}
