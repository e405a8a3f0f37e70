/// <summary>
/// Mutable holder of two flags and a one-byte priority.
/// </summary>
internal sealed class ProcessingOptions2
{
    public bool IsEnabled;

    public bool IsLocked;

    public byte Priority;
}
