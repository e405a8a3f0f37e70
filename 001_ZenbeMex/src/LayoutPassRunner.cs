/// <summary>
/// Runs the content pass and then the position pass over a block.
/// </summary>
internal sealed class LayoutPassRunner : BlockBase
{
    public LayoutPassRunner(BlockSource source, IStringSet strings) : base(LayoutKind.Block, source, 0)
    {
        m_strings = strings;
    }

    internal override void RunPasses()
    {
        // Both passes are built over the same cqft() source.
        ContentPass contentPass = new ContentPass(cqft(), false);
        PositionPass positionPass = new PositionPass(cqft(), m_strings);
        // Keep this order: the content pass finishes completely before the position pass begins.
        contentPass.RunPasses();
        positionPass.RunPasses();
    }

    private readonly IStringSet m_strings;
}
