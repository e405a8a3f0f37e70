/// <summary>
/// Mutable holder for two Vector3D2 values and a tag object of any type, all set at construction.
/// </summary>
internal sealed class TablePair
{
    internal Vector3D2 First;
    internal Vector3D2 Second;
    internal object Tag;

    internal TablePair(Vector3D2 first, Vector3D2 second, object tag)
    {
        this.First = first;
        this.Second = second;
        this.Tag = tag;
    }
}
