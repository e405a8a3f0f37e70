using System.Security.Cryptography;
using System.Text;
using GalnoRas.Signature.Domain.Extensions;

/// <summary>
/// A class to apply DES data encryption/decryption.
/// </summary>
/// <seealso cref="SymmetricEncryptionBase" />
internal sealed class DesEncryption : SymmetricEncryptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DesEncryption" /> class.
    /// </summary>
    /// <param name="password">The password.</param>
    public DesEncryption(string password)
        : this(password, "GalnoRas.Signature")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DesEncryption" /> class.
    /// </summary>
    /// <param name="password">The password.</param>
    /// <param name="salt">The salt.</param>
    public DesEncryption(string password, string salt)
        : base(SymmetricAlgorithmType.DES, password, salt)
    {
    }

    /// <summary>
    /// Returns data transformation performer.
    /// </summary>
    /// <param name="salt">The salt.</param>
    /// <returns>
    /// Data transformation performer.
    /// </returns>
    protected override SymmetricAlgorithm CreateAlgorithm(string salt)
    {
        byte[] saltValue = Encoding.ASCII.GetBytes(salt);

        Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(GetKey(), saltValue);
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        des.Key = rfc.GetBytes(des.KeySize / 8);
        des.IV = rfc.GetBytes(des.BlockSize / 8);
        
        return des;
    }
}
