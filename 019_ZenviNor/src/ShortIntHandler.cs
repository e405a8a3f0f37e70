/// <summary>
/// Overrides HandleValue with an empty body, so every code and value passed in is ignored.
/// </summary>
internal sealed class ShortIntHandler : FlaggedObject
{
    protected override void HandleValue(short code, int value)
    {
    }
}
