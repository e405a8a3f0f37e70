/// <summary>
/// A placeholder layout block that passes zero as its last base argument and does nothing on
/// completion.
/// </summary>
internal sealed class PlaceholderBlock : BlockBase
{
    public PlaceholderBlock(BlockSource source)
        : base(LayoutKind.Placeholder, source, 0)
    {
    }

    internal override void Complete()
    {
    }
}
