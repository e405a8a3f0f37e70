/// <summary>
/// Empty type carrying the Label attribute, with only a constructor.
/// </summary>
[Label]
internal sealed class EmptyLayoutMarker
{
    //methods
    public EmptyLayoutMarker()
    {
    }
}
