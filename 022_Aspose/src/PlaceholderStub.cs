/// <summary>
/// Has no members except a parameterless constructor that does nothing.
/// </summary>
internal sealed class PlaceholderStub
{
    public PlaceholderStub()
    {
    }
}
