/// <summary>
/// Exposes the base class's stored byte as a ContentData value, casting in both directions.
/// </summary>
internal sealed class ByteKindProperty : ByteValueBase
{
    public ContentData GetKind()
    {
        return (ContentData)GetByteValue();
    }

    public void SetKind(ContentData value)
    {
        SetByteValue((byte)value);
    }
}
