/*
 * Creates an AES instance whose key and IV are derived from the password with PasswordDeriveBytes,
 * salted by bytes built from the salt seed. The password, passed through AesKeyGenerator.PadToSize
 * with the key size table, only fixes the key length; the actual key comes from the derivation.
 */
using System.Security.Cryptography;
using System.Text;

internal sealed class PasswordAesFactory : 
    CipherFactoryBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static int[] legalKeySizes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static int[] blockSizes;

    static PasswordAesFactory()
    {
        legalKeySizes = new[]
        {
                        16,
                        32
        };

        blockSizes = new[]
        {
                        16
        };
    }

    protected override SymmetricAlgorithm CreateAlgorithm(string algorithmName)
    {
#pragma warning disable CA1416 // Validate platform compatibility
        var key = this.GenerateKey();         
        var dataArray = this.GenerateSalt(key.Length);
        var keyLength = key.Length;
        var algorithm = Aes.Create();
        // The key length in bytes sets the key size, so a 32-byte word gives 256 bits. Aes rejects
        // any size other than 128, 192 or 256 bits.
        algorithm.KeySize = keyLength * 8; // bits = bytes * 8

        using (var passwordDeriv = new PasswordDeriveBytes(this.GetPassword(), dataArray))
        {
            // Key and IV are read in sequence from the same derivation, so the IV is the 16 bytes
            // that follow the key (BlockSize is 128 bits). Swapping these two lines changes both
            // values.
            algorithm.Key = passwordDeriv.GetBytes(algorithm.KeySize / 8); // Bits to bytes
            algorithm.IV = passwordDeriv.GetBytes(algorithm.BlockSize / 8); // Bits to bytes
        }
#pragma warning restore CA1416 // Validate platform compatibility

        return algorithm;
    }

    private string GenerateKeyWord()
    {
        const int Index = 0;

        return AesKeyGenerator.PadToSize(this.GetPassword(), legalKeySizes, Index);
    }

    private string GenerateSaltWord(int index)
    {
        return AesKeyGenerator.PadToSize(this.GetSaltSeed(), blockSizes, index);
    }

    private byte[] GenerateKey()
    {
        var word = this.GenerateKeyWord();

        return Encoding.ASCII.GetBytes(word);
    }

    private byte[] GenerateSalt(int index)
    {
        var word = this.GenerateSaltWord(index);

        return Encoding.ASCII.GetBytes(word);
    }
}
