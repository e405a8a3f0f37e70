/// <summary>
/// Passes ProcessorOptions2 straight to ReaderBase2 and adds no members of its own.
/// </summary>
internal sealed class ReaderWrapper : ReaderBase2
{
    public ReaderWrapper(ProcessorOptions2 options)
      : base(options)
    {
    }
}
