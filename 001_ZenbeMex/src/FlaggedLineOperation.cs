/// <summary>
/// Line operation whose ApplyOptions sets three things on the canvas in this order: the base
/// option, then option true, then the flagged mode given at construction.
/// </summary>
internal sealed class FlaggedLineOperation : LineOperation
{
    private readonly bool flagged;

    public FlaggedLineOperation(float width, LineContext context, bool flagged) : base(width, context)
    {
        this.flagged = flagged;
    }

    public override void ApplyOptions()
    {
        GetCanvas().SetOption(GetBaseOption());
        GetCanvas().SetOption(true);
        GetCanvas().SetFlaggedMode(flagged);
    }
}
