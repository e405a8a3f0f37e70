/*
 * Reads three length-prefixed byte arrays and a trailing signature from a stream. It checks the
 * signature with a verifier seeded by prefix and suffix bytes, then stores the arrays as key
 * parameters. Close is rejected with NotSupported.
 */
using System.IO;

internal sealed class SecureLicenseLoader : KeyExchange
{
    public override void Close()
    {
        throw new ErrorWrapper(ErrorCode.NotSupported);
    }

    public override void WriteStream(Stream stream)
    {
        HashInput hashInput = KeyProvider.GetHashInput();
        IBufferWriter3 verifier = CreateVerifier(encryptor, hashInput);
        // The three arrays are read through this wrapper, which also holds the verifier, while the
        // signature after them is read from the raw stream and not through the wrapper.
        Stream stream2 = new TeeStream2(stream, verifier, null);
        byte[] array = BigEndianIO.ReadByteArrayWithIntLength(stream2);
        byte[] array2 = BigEndianIO.ReadByteArrayWithIntLength(stream2);
        byte[] array3 = BigEndianIO.ReadByteArrayWithIntLength(stream2);
        byte[] signature = BigEndianIO.ReadByteArrayWithIntLength(stream);
        // The exception comes before the assignment below, so keyParameters keeps its previous
        // value on a mismatch.
        if (!verifier.Verify(signature))
        {
            throw new ErrorWrapper(ErrorCode.IntegrityCheckFailed);
        }
        BigNumber key = new BigNumber(1, array);
        BigNumber iv = new BigNumber(1, array2);
        BigNumber iv2 = new BigNumber(1, array3);
        keyParameters = ValidateKeyParameters(new OwnerBoundKey(iv2, new ItemSource(key, iv)));
    }

    protected IBufferWriter3 CreateVerifier(IEncryptor keyEncryptor, HashInput input)
    {
        IBufferWriter3 writer = keyEncryptor.DeriveKey(keySpec);
        // Prefix and then suffix go into the verifier before any stream bytes do, because the
        // verifier is built before the reads begin.
        writer.Update(input.Prefix, 0, input.Prefix.Length);
        writer.Update(input.Suffix, 0, input.Suffix.Length);
        return writer;
    }
}
