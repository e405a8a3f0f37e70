/// <summary>
/// Marks each run the base filter accepts as flipped and returns the base filter's verdict.
/// </summary>
internal abstract class SelectableFilter : SelectionFilter
{
    public override bool Process(GlyphRun run)
    {
        if (base.Process(run))
        {
            if (!run.IsFlipped())
            {
                run.SetFlipped(true);
            }
            return true;
        }
        return false;
    }
}
