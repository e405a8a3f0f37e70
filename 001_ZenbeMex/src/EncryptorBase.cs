/// <summary>
/// Verify first checks the container's trail byte against the version the subclass expects. It then
/// passes the cipher parameters and verifier bytes through a CryptoTransform, built on the
/// subclass's cipher over a memory buffer. The result is whether the payload bytes could be written
/// through it.
/// </summary>
internal abstract class EncryptorBase : VerifierBase
{
    protected abstract IRecordAccess CreateCipher();
    protected abstract short GetExpectedVersion();
    protected EncryptorBase(ByteSource3 source, CipherBase4 cipher) : base(source, cipher)
    {
    }
    public override bool Verify(EmbeddedObjectData data, byte[] verifier)
    {
        CharsetKey header = data.GetContainer();
        if (header != null && header.TrailByte() != this.GetExpectedVersion())
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077822075) + header.ToString());
        }
        IStreamBuffer buffer = new CryptoTransform(this.CreateCipher(), new MemoryBufferWriter());
        buffer.Write(false, this.cipherParameters);
        if (header == null)
        {
            // With no container, only the part of the verifier selected by the arguments 16 and 20
            // is written.
            buffer.WriteBytes(verifier, 16, 20);
        }
        else
        {
            buffer.WriteBytes(verifier, 0, verifier.Length);
        }
        return buffer.TryWriteBytes(data.GetPayload());
    }
}
