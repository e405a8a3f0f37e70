namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Writes the data of a signature as text and reads it back.
    /// </summary>
    public interface IDataSerializer
    {
        string Serialize(object data);

        T Deserialize<T>(string value) where T : class;
    }
}
