using System.IO;

/// <summary>
/// Defines <see cref="SurrogateSerializer" />
/// </summary>
internal sealed class SurrogateSerializer : ISurrogateSelector2
{
    /// <summary>
    /// Gets the surrogate selector
    /// </summary>
    /// <returns>The <see cref="System.Runtime.Serialization.ISurrogateSelector"/></returns>
    public System.Runtime.Serialization.ISurrogateSelector GetSurrogateSelector()
    {
        return null;
    }
    /// <summary>
    /// Sets the surrogate selector
    /// </summary>
    /// <param name="selector">The selector<see cref="System.Runtime.Serialization.ISurrogateSelector"/></param>
    public void SetSurrogateSelector(System.Runtime.Serialization.ISurrogateSelector selector)
    {
    }
    /// <summary>
    /// The ReadObject
    /// </summary>
    /// <param name="stream">The stream<see cref="Stream"/></param>
    /// <returns>The <see cref="object"/></returns>
    public object ReadObject(Stream stream)
    {
        return Serializer.DeserializeAny(stream);
    }
    /// <summary>
    /// The WriteObject
    /// </summary>
    /// <param name="stream">The stream<see cref="Stream"/></param>
    /// <param name="value">The value<see cref="object"/></param>
    public void WriteObject(Stream stream, object value)
    {
        Serializer.Serialize(value, stream);
    }
}
