/*
 * Builds a TripleDES instance whose key and IV both come from a PBKDF2 stream over the password
 * and an ASCII salt.
 */
using System.Security.Cryptography;
using System.Text;

internal sealed class TripleDesKeyDeriver : CipherFactoryBase
{
    protected override SymmetricAlgorithm CreateAlgorithm(string salt) {
        // Any non-ASCII character in the salt is encoded as '?'.
        byte[] bytes = Encoding.ASCII.GetBytes(salt);
        Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(GetPassword(), bytes);
        TripleDESCryptoServiceProvider tripleDesCryptoServiceProvider = new TripleDESCryptoServiceProvider();
        // The key's bytes are drawn first (24 at the default 192-bit size), then 8 IV bytes, so
        // changing this order would change both values.
        tripleDesCryptoServiceProvider.Key = rfc2898DeriveBytes.GetBytes(tripleDesCryptoServiceProvider.KeySize / 8);
        tripleDesCryptoServiceProvider.IV = rfc2898DeriveBytes.GetBytes(tripleDesCryptoServiceProvider.BlockSize / 8);
        return (SymmetricAlgorithm) tripleDesCryptoServiceProvider;
    }
}
