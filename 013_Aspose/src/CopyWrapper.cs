/// <summary>
/// Sealed subclass that only passes a source FileHeader3 to the base constructor.
/// </summary>
internal sealed class CopyWrapper : FileHeader3
{
    internal CopyWrapper(FileHeader3 source)
        : base(source)
    {
    }
}
