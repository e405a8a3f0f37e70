/// <summary>
/// Carries the color mode given to EMF record writers, starting at the enum's default value.
/// </summary>
internal sealed class RecordWriteContext
{
    public BitmapStorageKind ColorMode;

    public RecordWriteContext()
    {
        ColorMode = default(BitmapStorageKind);
    }
}
