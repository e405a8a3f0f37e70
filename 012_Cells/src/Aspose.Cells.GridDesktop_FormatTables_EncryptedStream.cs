/// <summary>
/// Wraps an inner block stream built from the given cipher provider and decrypts through it.
/// ApplyState must run first: it copies an algorithm identifier, an integer parameter and key bytes
/// from a BlockStreamCipher state. Each ReadDecrypted packs the algorithm and the parameter's bytes
/// into a serialized DER sequence, hands it and the key to the inner stream, then delegates the
/// read.
/// </summary>
internal sealed class EncryptedStream : BlockStreamBase
{
    private readonly BlockStreamBase innerStream;
    private ObjectIdentifier algorithmId;
    private int parameter;
    private byte[] keyData;

    public EncryptedStream(BlockCipher streamProvider)
    {
        this.innerStream = (BlockStreamBase)new zv(streamProvider);
    }

    public void ApplyState(BinaryBase streamInfo)
    {
        BlockStreamCipher cipher = (BlockStreamCipher) streamInfo;
        this.algorithmId = cipher.btzs();
        this.parameter = cipher.btzt();
        this.keyData = cipher.btzu();
    }

    public BlockCipher Output
    {
        get
        {
            return this.innerStream.Output;
        }
    }

    public int ReadDecrypted(byte[] buffer, int offset, int count)
    {
        DerSequence parameterSequence = new DerSequence(new SerializableBase[2]{ new Algorithm(this.algorithmId, (SerializableBase) Defaults.kdx), new AsnContextTag(true, 2, (SerializableBase) new AsnOctetString(ArrayUtil.bgqy((uint) this.parameter))) });
        this.innerStream.ApplyState((BinaryBase) new CipherInput(this.keyData, parameterSequence.TrySerialize()));
        return this.innerStream.ReadDecrypted(buffer, offset, count);
    }
}
