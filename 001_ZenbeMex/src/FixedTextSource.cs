/// <summary>
/// Layout source whose only setup is a fixed table string given to its base.
/// </summary>
internal sealed class FixedTextSource : DefaultLayoutBase
{
    internal FixedTextSource() : base(StringTable2.Lookup(-2076442517)) { }
}
