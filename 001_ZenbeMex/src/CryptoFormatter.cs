/// <summary>
/// Subclasses supply the cipher key factory and the expected key-size code; Transform checks a
/// non-null key against that code, sets up a CryptoTransform over a memory writer with the
/// inherited Parameters and input bytes, pushes the data through and returns the buffered result.
/// </summary>
internal abstract class CryptoFormatter : FilterBase2
{
    protected abstract IRecordAccess CreateCipherKey(int keySize);

    protected abstract short GetKeySize();

    protected CryptoFormatter(ByteSource3 source, CipherBase4 cipher) : base(source, cipher)
    {
    }

    public override byte[] Transform(CharsetKey key, byte[] data)
    {
        if (key != null && key.TrailByte() != GetKeySize())
        {
            throw new System.InvalidOperationException("Private key algorithm mismatch: " + key);
        }
        // A null key skips the check above and takes size 2.
        int keySize = ((key == null) ? 2 : ByteLengthHelper.GetByteLength(key.LeadByte()));
        IStreamBuffer buffer = new CryptoTransform(CreateCipherKey(keySize), new MemoryBufferWriter());
        buffer.Write(true, new CipherParameters2(Parameters, Input.GetBytes()));
        if (key == null)
        {
            // Without a key only the fixed range given by 16 and 20 is fed in, not the whole
            // array.
            buffer.WriteBytes(data, 16, 20);
        }
        else
        {
            buffer.WriteBytes(data, 0, data.Length);
        }
        byte[] result;
        try
        {
            result = buffer.ToArray();
        }
        catch (CryptoException3 cause)
        {
            // Cipher failures surface as CodecException2 with code 80.
            throw new CodecException2(80, cause);
        }
        return result;
    }
}
