/// <summary>
/// BlockBase of LayoutKind.Sequence over the given source, with 1 as its third argument.
/// </summary>
internal sealed class TaggedSequence
    : BlockBase
{
    public TaggedSequence(BlockSource source)
      : base(LayoutKind.Sequence, source, 1)
    {
    }
}
