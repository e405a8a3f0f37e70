/// <summary>
/// ImageWriterBase subtype with no fields and only a parameterless constructor.
/// </summary>
internal sealed class TiffFramePlaceholder : ImageWriterBase {
    public TiffFramePlaceholder() {
    }
}
