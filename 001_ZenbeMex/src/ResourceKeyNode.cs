/// <summary>
/// Exception carrying a fixed message from StringTable2; the constructor takes no arguments.
/// </summary>
internal sealed class ResourceKeyNode : ExceptionBase
{
    internal ResourceKeyNode()
        : base(StringTable2.Lookup(-2076438948))
    {
    }
}
