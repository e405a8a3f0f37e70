/// <summary>
/// Empty type: no fields or methods, just a public constructor.
/// </summary>
internal sealed class EmptyRecordMarker
{
    //methods
    public EmptyRecordMarker()
    {
    }
}
