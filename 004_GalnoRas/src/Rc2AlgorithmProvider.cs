/// <summary>
/// Represents a crypto function provider that derives an <c>RC2</c> algorithm from a password.
/// </summary>
internal sealed class Rc2AlgorithmProvider : CipherFactoryBase
{
    /// <summary>
    /// Gets the symmetry crypto algorithm for a particular password.
    /// </summary>
    protected override System.Security.Cryptography.SymmetricAlgorithm CreateAlgorithm(
    string password)
    {
        var passwordBytesArray = System.Text.Encoding.ASCII.GetBytes(password);
        var pwd = new System.Security.Cryptography.Rfc2898DeriveBytes(GetSalt(), passwordBytesArray);
        var rc2 = new System.Security.Cryptography.RC2CryptoServiceProvider();
        rc2.Key = pwd.GetBytes(rc2.KeySize / 8);
        rc2.IV = pwd.GetBytes(rc2.BlockSize / 8);
        return rc2;
    }
}
