/// <summary>
/// Index provider that also gathers per-index statistics and counts, a default value, a group
/// resolver and an IDynamicObject summary. It compares two objects and returns the result as a
/// string.
/// </summary>
internal interface IStatsCollector : IIndexProvider
{
    object GetStat(int index);
    object GetDefault();
    IColorSpaceResolver GetGroup();
    IDynamicObject GetSummary();
    void SetEnabled(bool enabled);
    object GetCount(int index);
    string Compare(object first, object second);
    void SetItem(object target, int row, int column, object value);
}
