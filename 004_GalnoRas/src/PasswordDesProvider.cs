/// <summary>
/// Builds a DES algorithm whose key and IV are both derived with PBKDF2 from GetPassword() and the
/// ASCII bytes of the salt text.
/// </summary>
internal sealed class PasswordDesProvider : CipherFactoryBase {
    protected override System.Security.Cryptography.SymmetricAlgorithm CreateSymmetricAlgorithm(string saltText) {
        byte[] salt = System.Text.Encoding.ASCII.GetBytes(saltText);
        System.Security.Cryptography.Rfc2898DeriveBytes keyDerivation = new System.Security.Cryptography.Rfc2898DeriveBytes(GetPassword(), salt);
        System.Security.Cryptography.DESCryptoServiceProvider algorithm = new System.Security.Cryptography.DESCryptoServiceProvider();
        algorithm.Key = keyDerivation.GetBytes(algorithm.KeySize / 8);
        // The IV is read after the key from the same derivation stream, so swapping these two
        // calls changes both values.
        algorithm.IV = keyDerivation.GetBytes(algorithm.BlockSize / 8);
        return algorithm;
    }
}
