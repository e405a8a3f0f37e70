/// <summary>
/// Memberless abstract base whose protected constructor allows only derived types to be created.
/// </summary>
internal abstract class AbstractMarker
{
    protected AbstractMarker()
    {
    }
}
