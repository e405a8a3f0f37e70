/// <summary>
/// The data properties container.
/// </summary>
internal sealed class FixedLengthWrapper : TypeMetadata
{
    public FixedLengthWrapper(System.Type parentProperty) : base(parentProperty)
    {
        // Marks the described data as fixed length.
        Provider = PixelKind.FixedLength;
    }
}
