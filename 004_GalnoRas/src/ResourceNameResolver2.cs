/// <summary>
/// Builds a key for the named algorithm from the inherited password, salt and iteration count, with
/// the key size taken from CipherFactory2.Default.
/// </summary>
internal sealed class ResourceNameResolver2 : Pbkdf2KeyDerivation2
{
	internal override KeyParameter CreateKey(string algorithm)
	{
		KeyDerivation derivation = new KeyDerivation();
		derivation.Initialize(PasswordKeyDerivation.ToBytes(password), salt, iterationCount);
		return (KeyParameter)derivation.CreateKey(algorithm, CipherFactory2.Default.GetKeySize(algorithm));
	}
}
