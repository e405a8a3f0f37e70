using System.Reflection;

internal sealed class EmbeddedResource : ResourceBundle
{
    /// <summary>Initializes a new instance of the <see cref="EmbeddedResource" /> class.</summary>
    internal EmbeddedResource()
        : base("GalnoRas.Signature.Domain.Resources.LocalizedText", Assembly.GetExecutingAssembly())
    {
    }
}
