/// <summary>
/// Adds nothing to StoredFile, so it behaves exactly like the base type.
/// </summary>
internal sealed class PassThroughDesigner : StoredFile
{
    public PassThroughDesigner()
    {
    }
}
