/// <summary>
/// CreateCipher needs SetParameters to have been called first, and that argument must be a
/// CipherParameters3 or the cast throws. It takes key bytes from bcow with 16 and iv bytes sized by
/// the chain entry kind's GetBits, both drawn from the parameters' random source. It then builds a
/// KeyPair3 from the result of ChainFactory.akxr.
/// </summary>
internal sealed class EncryptionEngine : CipherProviderBase
{
    public EncryptionEngine()
    {
    }

    public void SetParameters(BitmapData2 parameters)
    {
        this.parameters = (CipherParameters3)parameters;
    }

    public KeyPair3 CreateCipher()
    {
        RandomSource random = this.parameters.ejir();
        byte[] key = RandomSource.bcow(random, 16);
        ChainEntry entry = this.parameters.ctak();
        RecordKind5 kind = entry.efie();
        BlockCipher cipherSpec = entry.efif();
        byte[] iv = RandomSource.bcow(random, kind.GetBits());
        HashTreeSegment cipherParameters = ChainFactory.akxr(kind, cipherSpec, 0, key, iv);
        return new KeyPair3(cipherParameters.exav(), cipherParameters);
    }

    private CipherParameters3 parameters;
}
