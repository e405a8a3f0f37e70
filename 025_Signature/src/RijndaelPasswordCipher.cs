/*
 * Builds a Rijndael cipher whose key and IV are derived with Rfc2898DeriveBytes from GetKey() and
 * the ASCII bytes of the salt.
 */
using System.Security.Cryptography;
using System.Text;
using GalnoRas.Signature.Domain.Extensions;

/// <summary>
/// Represents symmetric Rijndael encryption with a password derived key
/// </summary>
internal sealed class RijndaelPasswordCipher : SymmetricEncryptionBase
{
    public RijndaelPasswordCipher(string source)
        : this(source, StringDecryptor.GetString(-2029203639))
    {
    }

    public RijndaelPasswordCipher(string source, string value)
        : base(SymmetricAlgorithmType.Rijndael, source, value)
    {
    }

    protected override SymmetricAlgorithm CreateAlgorithm(string salt)
    {
        byte[] saltBytes = Encoding.ASCII.GetBytes(salt);
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(GetKey(), saltBytes);
        RijndaelManaged algorithm = new RijndaelManaged();
        // With RijndaelManaged's default 256-bit key and 128-bit block, this takes 32 key bytes
        // and then 16 IV bytes from one derivation stream.
        algorithm.Key = deriveBytes.GetBytes(algorithm.KeySize / 8);
        algorithm.IV = deriveBytes.GetBytes(algorithm.BlockSize / 8);
        return algorithm;
    }
}
