/// <summary>
/// Derives a key for the named algorithm from the UTF-8 bytes of the password, the salt and the
/// iteration count, using the key size that CipherFactory2.Default reports.
/// </summary>
internal sealed class TextResourceFactory : Pbkdf2KeyDerivation2
{
    internal override KeyParameter CreateKey(string algorithm)
    {
        KeyDerivation derivation = new KeyDerivation();
        derivation.Initialize(PasswordKeyDerivation.ToUtf8Bytes(password), salt, iterationCount);
        return (KeyParameter)derivation.CreateKey(algorithm, CipherFactory2.Default.GetKeySize(algorithm));
    }
}
