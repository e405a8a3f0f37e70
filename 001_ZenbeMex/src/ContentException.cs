/// <summary>
/// Passes a fixed string-table text to NamedBase; takes no arguments.
/// </summary>
internal sealed class ContentException : NamedBase
{
    internal ContentException()
      : base(StringTable.cgza(1247618449))
    { }
}
