/// <summary>
/// Holds a compact flag, a PixelDecoder that GetMesh returns, and items converted from an object
/// array, which subclasses read through protected getters.
/// </summary>
internal abstract class ArrayBackedBase<T> : IMeshSource where T : DataNode
{
    private readonly PixelDecoder decoder;
    private readonly bool compactFlag;
    private readonly T[] items;
    public abstract int Read(int p0);
    public ArrayBackedBase(bool compact, object[] source, PixelDecoder pixelDecoder)
    {
        compactFlag = compact;
        // Elements that are not T become null instead of throwing, and the array keeps the length
        // of the source.
        items = System.Array.ConvertAll(source, (object item) => item as T);
        decoder = pixelDecoder;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public PixelDecoder GetMesh()
    {
        return decoder;
    }

    protected bool GetCompactFlag()
    {
        return compactFlag;
    }

    protected T[] GetItems()
    {
        return items;
    }
}
