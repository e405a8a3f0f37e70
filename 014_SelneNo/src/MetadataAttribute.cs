/// <summary>
/// An attribute that takes a MetadataKey argument but stores nothing from it.
/// </summary>
internal sealed class MetadataAttribute : System.Attribute {
    public MetadataAttribute(MetadataKey key) { }
}
