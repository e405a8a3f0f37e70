namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of digital signature.
    /// </summary>
    public enum DigitalSignatureType
    {
        Unknown
    }
}
