/// <summary>
/// Child-count match: a nonzero index requires btwc() to equal it, while index zero requires btwc()
/// above zero.
/// </summary>
internal sealed class ChildCountRule : IndexedElementBase
{
    public override bool MatchesChildCount(DisplaySettings settings)
    {
        if (this.GetIndex() != 0)
        {
            return settings.GetInsets().btwc() == this.GetIndex();
        }

        return settings.GetInsets().btwc() > this.GetIndex();
    }
}
