/// <summary>
/// Declares nothing beyond a parameterless constructor with an empty body.
/// </summary>
internal sealed class EmptyStub
{
    public EmptyStub()
    {
    }
}
