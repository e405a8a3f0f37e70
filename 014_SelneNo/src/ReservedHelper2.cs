/// <summary>
/// Empty sealed class with nothing but a public parameterless constructor.
/// </summary>
internal sealed class ReservedHelper2
{
    public ReservedHelper2()
    {
    }
}
