/// <summary>
/// Abstract disposable base that keeps the tile enumerator its derived image sources read from;
/// subclasses define Refresh and Flush.
/// </summary>
internal abstract class ImageSourceBase3<T> : Aspose.PSD.DisposableObject
{
    protected readonly TileEnumerator<T> source;

    public abstract bool Refresh();

    public abstract void Flush();

    protected ImageSourceBase3(TileEnumerator<T> source)
    {
        this.source = source;
    }
}
