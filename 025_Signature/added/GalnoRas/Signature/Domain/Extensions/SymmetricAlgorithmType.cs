namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Symmetric algorithms that encrypt signature data.
    /// </summary>
    public enum SymmetricAlgorithmType
    {
        DES,
        RC2,
        Rijndael,
        TripleDES
    }
}
