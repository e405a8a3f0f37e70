/// <summary>
/// Declares the XML attribute reader interface but adds no state of its own.
/// </summary>
internal sealed class FallbackCodec : IXmlAttributeReader
{
    public FallbackCodec()
    {
    }
}
