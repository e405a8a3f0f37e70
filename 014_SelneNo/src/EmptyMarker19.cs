/// <summary>
/// Has no fields or behaviour; its only member is a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker19
{
    public EmptyMarker19()
    {
    }
}
