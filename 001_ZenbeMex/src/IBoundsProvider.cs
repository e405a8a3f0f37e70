/// <summary>
/// Supplies bounds in the form of an IByteBuffer3.
/// </summary>
internal interface IBoundsProvider
{
    IByteBuffer3 GetBounds();
}
