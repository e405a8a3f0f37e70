namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Encodes the data of a signature to text and decodes it back.
    /// </summary>
    public interface IDataEncryption
    {
        string Encode(string source);

        string Decode(string source);
    }
}
