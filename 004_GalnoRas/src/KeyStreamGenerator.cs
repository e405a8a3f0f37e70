/*
 * Derives a key stream of any requested length by hashing, block by block, the shared secret
 * followed by a DER-encoded structure. That structure holds the algorithm identifier, a 1-based
 * block counter, optional extra data and the stored length value. Initialize stores those inputs
 * from a KeyedPayload. FillKeyStream then joins the digest outputs into the caller's buffer,
 * cutting the last block short.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class KeyStreamGenerator : BlockSource
{
    public KeyStreamGenerator(IByteStream engine)
    {
        this.digest = engine;
    }

    /// <summary>
    /// Must run before FillKeyStream, which reads every field set here. The cast throws
    /// InvalidCastException if parameters isn't a KeyedPayload.
    /// </summary>
    public void Initialize(BinaryPayloadBase parameters)
    {
        KeyedPayload keyedPayload = (KeyedPayload)parameters;
        this.algorithm = keyedPayload.GetSource();
        this.keySize = keyedPayload.GetLength();
        this.sharedSecret = keyedPayload.GetData();
        this.extraInfo = keyedPayload.GetChecksum();
    }

    [SpecialName]
    public IByteStream GetCipher()
    {
        return this.digest;
    }

    public int FillKeyStream(byte[] output, int outOff, int length)
    {
        // Checks the room from outOff to the end of output before any hashing, so a short buffer
        // fails without partial writes.
        if (output.Length - outOff < length)
        {
            throw new DataLengthException("output buffer too small");
        }
        // GetPosition serves as the size of one digest output; each block contributes that many
        // bytes.
        int digestSize = this.digest.GetPosition();
        long requested = (long)length;
        int totalLength = length;
        bool tooLarge = requested > 8589934591L;
        if (tooLarge)
        {
            throw new ArgumentException("Output length too large");
        }
        // Ceiling division: for 70 bytes with a digest size of 32, (70 + 31) / 32 = 3 blocks.
        int blockCount = (int)((requested + (long)digestSize - 1L) / (long)digestSize);
        byte[] hash = new byte[this.digest.GetPosition()];
        int i = 1;
        while (i <= blockCount)
        {
            // Each block hashes the shared secret first, then the DER structure built below; only
            // the counter differs between blocks.
            this.digest.WriteBytes(this.sharedSecret, 0, this.sharedSecret.Length);
            // The inner sequence pairs the algorithm identifier with the block counter as four
            // big-endian bytes, so block 1 uses 00 00 00 01.
            DerSequence asn1Encodable = new DerSequence(new AsnEncodable[]
            {
                this.algorithm,
                new BinaryPartWriter(IntToBigEndian(i))
            });
            ItemList itemList = new ItemList(new AsnEncodable[]
            {
                asn1Encodable
            });
            // The extraInfo entry is added only when extraInfo is non-null; the keySize entry
            // below is added for every block.
            bool hasExtraInfo = this.extraInfo != null;
            if (hasExtraInfo)
            {
                itemList.AddRange(new AsnEncodable[]
                {
                    new ByteValueEntry(true, 0, new BinaryPartWriter(this.extraInfo))
                });
            }
            itemList.AddRange(new AsnEncodable[]
            {
                new ByteValueEntry(true, 2, new BinaryPartWriter(IntToBigEndian(this.keySize)))
            });
            byte[] array = new DerSequence(itemList).GetDerOrNull();
            this.digest.WriteBytes(array, 0, array.Length);
            // Writes the finished digest for this block into hash.
            this.digest.ReadBytes(hash, 0);
            // Whole blocks are copied while more than one block's worth remains; the last block
            // copies only the remainder. For 70 bytes, blocks 1 and 2 give 32 bytes each and block
            // 3 gives 6.
            bool moreThanBlock = (long)length > (long)digestSize;
            if (moreThanBlock)
            {
                Array.Copy(hash, 0, output, outOff, digestSize);
                outOff += digestSize;
                length -= digestSize;
            }
            else
            {
                Array.Copy(hash, 0, output, outOff, length);
            }
            i++;
        }
        this.digest.Flush();
        // Returns the total number of bytes written, 70 for the example above.
        return totalLength;
    }

    /// <summary>
    /// Encodes the index most significant byte first, so 258 becomes 00 00 01 02.
    /// </summary>
    private byte[] IntToBigEndian(int index)
    {
        return new byte[]
        {
            (byte)(index >> 24),
            (byte)(index >> 16),
            (byte)(index >> 8),
            (byte)index
        };
    }

    private readonly IByteStream digest;

    private ObjectIdentifier algorithm;

    private int keySize;

    private byte[] sharedSecret;

    private byte[] extraInfo;
}
