/// <summary>
/// Has no fields or behaviour, and its constructor does nothing.
/// </summary>
internal sealed class PlaceholderState
{
    public PlaceholderState()
    {
    }
}
