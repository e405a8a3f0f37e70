/// <summary>
/// A layout type whose base receives a name looked up in StringTable2.
/// </summary>
internal sealed class NamedRecord : DefaultLayoutBase
{
    internal NamedRecord() : base(StringTable2.Lookup(-2076438870))
    {
    }
}
