/// <summary>
/// Derives from IntegerSequenceBase and adds only a parameterless constructor.
/// </summary>
internal sealed class NullImageHandler : IntegerSequenceBase
{
    public NullImageHandler() { }
}
