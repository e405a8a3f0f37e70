/// <summary>
/// Declares only a parameterless constructor and holds no state or behavior.
/// </summary>
internal sealed class EmptyRecordHandler
{
    public EmptyRecordHandler()
    {
    }
}
