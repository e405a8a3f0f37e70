/// <summary>
/// Has only a public parameterless constructor and holds no state.
/// </summary>
internal sealed class ReservedHelper3
{
    public ReservedHelper3()
    {
    }
}
