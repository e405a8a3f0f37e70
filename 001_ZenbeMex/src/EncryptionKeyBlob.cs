/*
 * Keeps an encryption key's bytes in one array and hands out fixed slices of it or a
 * codec-transformed result. The blob is given either as one array or as five arrays joined end to
 * end. The slice accessors read a 32-byte header, an 8-byte salt, an encrypted key twice the
 * scope's hash size long, a verifier, and a final 32-byte signature.
 */
using System;

/// <summary>
/// Holds the blob of an encryption key.
/// </summary>
internal sealed class EncryptionKeyBlob : ScopedNodeBase
{
	public EncryptionKeyBlob(ElementKind3 type, byte[] encryptedWholeFile) : base(true, type)
	{
		blobData = ByteArrayHelper.Clone(encryptedWholeFile);
	}

    public EncryptionKeyBlob(ElementKind3 type, byte[] encryptedWholeFile, byte[] encryptionHeader, byte[] saltValue, byte[] encryptedVerifier, byte[] encryptedVerifierHash) : base(true, type)
    {
        // The blob holds exactly the five inputs back to back in argument order; a null argument
        // throws here before anything is copied.
        int wholeFileSize = encryptedWholeFile.Length
            + encryptionHeader.Length
            + saltValue.Length
            + encryptedVerifier.Length
            + encryptedVerifierHash.Length;

        blobData = new byte[wholeFileSize];

        int offset = 0;

        Array.Copy(encryptedWholeFile, 0, blobData, offset, encryptedWholeFile.Length);
        offset += encryptedWholeFile.Length;

        Array.Copy(encryptionHeader, 0, blobData, offset, encryptionHeader.Length);
        offset += encryptionHeader.Length;

        Array.Copy(saltValue, 0, blobData, offset, saltValue.Length);
        offset += saltValue.Length;

        Array.Copy(encryptedVerifier, 0, blobData, offset, encryptedVerifier.Length);
        offset += encryptedVerifier.Length;

        Array.Copy(encryptedVerifierHash, 0, blobData, offset, encryptedVerifierHash.Length);
    }

	/// <summary>
	/// Returns a copy of the blob.
	/// </summary>
	public byte[] GetBytes()
	{
		return ByteArrayHelper.Clone(blobData);
	}

    public byte[] TransformToBuffer()
    {
        // Passes the whole blob through a codec that the node's scope creates anew on each call.
        IByteCodec codec = GetScope().CreateCodec();
        byte[] buffer = codec.Transform(blobData);
        return buffer;
    }

    public byte[] GetClone()
    {
        return ByteArrayHelper.Clone(blobData);
    }

    internal byte[] GetHeader()
    {
        return ByteArrayHelper.CopyRange(blobData, 0, 32);
    }

    internal byte[] GetSalt()
    {
        return ByteArrayHelper.CopyRange(blobData, 32, 40);
    }

    internal byte[] GetEncryptedKey()
    {
        // Its length follows the scope's hash size: with a 20-byte hash, the key spans bytes 40 to
        // 80 and the verifier starts at 80.
        return ByteArrayHelper.CopyRange(blobData, 40, 40 + GetScope().GetHashSize() * 2);
    }

    internal byte[] GetVerifier()
    {
        // Runs from the end of the encrypted key up to the signature, so its length is whatever
        // lies between them.
        return ByteArrayHelper.CopyRange(blobData, 40 + GetScope().GetHashSize() * 2, blobData.Length - 32);
    }

    internal byte[] GetSignature()
    {
        return ByteArrayHelper.CopyRange(blobData, blobData.Length - 32, blobData.Length);
    }

	/// <summary>
	/// Holds unchanged bytes passed to constructor.
	/// </summary>
	internal readonly byte[] blobData;
}
