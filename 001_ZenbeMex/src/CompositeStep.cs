/// <summary>
/// Composite layout block whose Execute runs a position pass and then a list-format update, both
/// built over cqft() and sharing the given string set.
/// </summary>
internal sealed class CompositeStep : BlockBase
{
    private readonly IStringSet strings;

    public CompositeStep(BlockSource source, IStringSet strings) : base(LayoutKind.Composite, source, 0)
    {
        this.strings = strings;
    }

    internal override void Execute()
    {
        PositionPass positionPass = new PositionPass(cqft(), strings);
        ListFormatUpdater listUpdater = new ListFormatUpdater(cqft(), strings, false);
        positionPass.abla();
        listUpdater.Update();
    }
}
