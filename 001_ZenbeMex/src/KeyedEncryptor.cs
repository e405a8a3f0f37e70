/// <summary>
/// Encrypt casts its argument to fhc. It allocates key and IV arrays sized by the algorithm, passes
/// them to cjul with the stored random source, and returns szy(iv, key).
/// </summary>
internal sealed class KeyedEncryptor : bzv
{
    public KeyedEncryptor(RandomSource enc)
    {
        m_encryptionAlgorithm = onl.ddxj(enc);
    }

    public pig Encrypt(ItemResult rel)
    {
        fhc mrel = (fhc)rel;
        koj alg = mrel.dlmx().ccfh();
        byte[] key = new byte[alg.cjvc()];
        byte[] iv = new byte[alg.cjvb()];
        alg.cjul(key, iv, mrel.biju(), m_encryptionAlgorithm);
        return new szy(iv, key);
    }

    private RandomSource m_encryptionAlgorithm;
}
