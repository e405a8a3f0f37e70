/// <summary>
/// A counter without the start-at flag always matches and gets this position as its start. A
/// flagged counter matches only if the position equals start + 1, for example start 3 and position
/// 4.
/// </summary>
internal sealed class SequentialPositionRule : IListLevelRule
{
    private readonly int position;

    internal SequentialPositionRule(int position)
    {
        this.position = position;
    }

    bool IListLevelRule.Matches(ListLevelCounter counter)
    {
        return !counter.GetStartAtFlag() || this.position == counter.GetStart() + 1;
    }

    void IListLevelRule.Apply(ListLevelCounter counter)
    {
        if (!counter.GetStartAtFlag())
        {
            counter.SetStart(this.position);
        }
    }
}
