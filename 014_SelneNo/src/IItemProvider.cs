/// <summary>
/// Yields a pixel kind and exposes a readable and settable integer index.
/// </summary>
internal interface IItemProvider
{
    PixelKind2 GetItem();
    int GetIndex();
    void SetIndex(int index);
}
