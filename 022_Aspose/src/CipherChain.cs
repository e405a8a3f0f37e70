/*
 * Builds a chain of five ciphers, each a CascadeCipher over one ckp. Their keys and IVs are all
 * requested in turn from a single PbkdfFallbackDeriveBytes over the password and salt. The
 * long-seed constructor first turns the seed into a salt through mig.
 */
using System.Security.Cryptography;

internal abstract partial class CipherChain
{
    private readonly SymmetricAlgorithm[] algorithms;
    public CipherChain(byte[] password, long seed)
        : this(password, mig(seed))
    {
    }
    public CipherChain(byte[] password, byte[] salt)
    {
        PbkdfFallbackDeriveBytes deriveBytes = new PbkdfFallbackDeriveBytes(password, salt, 1);
        SymmetricAlgorithm[] chain = new SymmetricAlgorithm[5];
        for (int index = 0; index < 5; index++)
        {
            CascadeCipher cipher = new CascadeCipher(new SymmetricAlgorithm[] { new ckp() });
            // KeySize is in bits, so dividing by 8 gives the number of key bytes requested; thz()
            // is divided by 8 in the same way for the IV.
            cipher.Key = deriveBytes.GetBytes(cipher.KeySize / 8);
            cipher.IV = deriveBytes.GetBytes(cipher.thz() / 8);
            chain[index] = cipher;
        }

        algorithms = chain;
    }
}
