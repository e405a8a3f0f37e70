/*
 * Signs a digest into one fixed-size block, or checks a block against a digest. The byte stream
 * collects the data and supplies the digest, and the record access does the key work. Write must
 * be called first to pick the direction, because ToArray works only in writing mode and
 * TryWriteBytes only in reading mode.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Signs or verifies a digest, packing the two signature numbers into one block.
/// </summary>
internal sealed class SignatureSession : IStreamBuffer
{
    private readonly IByteStream byteStream;
    private readonly IRecordAccess recordAccess;
    private readonly int totalLength;
    private int partLength;
    private bool forWriting;

    public SignatureSession(IRecordAccess access, IByteStream stream)
    {
        recordAccess = access;
        byteStream = stream;
        // The half length is the stream position at construction time, and the block holds two
        // halves of that length.
        partLength = stream.GetPosition();
        totalLength = partLength * 2;
    }


    [SpecialName]
    public string ReadString()
    {
        return byteStream.GetText() + "/" + recordAccess.KeyName();
    }

    public void Write(bool writing, ICipherParameters parameters)
    {
        forWriting = writing;
        CipherParameters2 wrapped = parameters as CipherParameters2;

        // A CipherParameters2 wrapper is unwrapped with copo() for the direction check, but
        // recordAccess.Initialize still receives the original parameters.
        CipherBase4 cipher = wrapped != null ? (CipherBase4)wrapped.copo() : (CipherBase4)parameters;
        if (writing && !cipher.dozt())
            throw new CryptoException2("Encryption algorithm requires a stream starting at the current position for encryption."
                );

        if (!writing && cipher.dozt())
            throw new CryptoException2("Encryption algorithm requires a stream starting with the beggining of the encrypted data for decryption."
                );

        Flush();
        recordAccess.Initialize(writing, parameters);
    }

    public void WriteByte(byte value)
    {
        byteStream.WriteByte(value);
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        byteStream.WriteChunk(buffer, offset, count);
    }

    public int GetLength()
    {
        return totalLength;
    }

    public byte[] ToArray()
    {
        if (!forWriting)
            throw new InvalidOperationException("Cannot encipher block, algorithm not configured for encryption.");

        byte[] digest = new byte[byteStream.GetPosition()];
        byteStream.ReadInto(digest, 0);
        // Any failure while generating or placing the pair is rethrown as CryptoWrapperException
        // with the same message.
        try
        {
            BigNumber[] pair = recordAccess.GenerateBlindingPair(digest);
            byte[] result = new byte[totalLength];
            byte[] first = pair[0].axjr();
            byte[] second = pair[1].axjr();
            // Both numbers are right-aligned in their halves: second in the first half and first
            // in the second. With partLength 32, a 31-byte second number starts at offset 1 and a
            // 32-byte first number at offset 32.
            second.CopyTo(result, partLength - second.Length);
            first.CopyTo(result, totalLength - first.Length);
            return result;
        }
        catch (Exception ex)
        {
            throw new CryptoWrapperException(ex.Message, ex);
        }
    }

    public bool TryWriteBytes(byte[] data)
    {
        if (forWriting)
            throw new InvalidOperationException("Cannot decipher block, algorithm not configured for decryption.");

        byte[] digest = new byte[byteStream.GetPosition()];
        byteStream.ReadInto(digest, 0);
        BigNumber first, second;
        try
        {
            // Reads the halves back in the layout ToArray writes, so first comes from bytes
            // partLength to 2 × partLength and second from the start of the block.
            first = new BigNumber(1, data, partLength, partLength);
            second = new BigNumber(1, data, 0, partLength);
        }
        catch (Exception custom)
        {
            throw new CryptoWrapperException("Unable to decode block data.", custom);
        }

        return recordAccess.VerifyBlindingPair(digest, first, second);
    }

    public void Flush()
    {
        byteStream.Flush();
    }
}
