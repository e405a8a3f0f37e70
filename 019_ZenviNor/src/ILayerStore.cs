/// <summary>
/// Keeps IMeshElement values under integer keys; Exchange also takes a bool, and both lookups
/// return a ContextScope.
/// </summary>
internal interface ILayerStore
{
    IMeshElement Exchange(int p0, IMeshElement p1, bool p2);
    ContextScope FindByKey(int p0);
    ContextScope FindByIndex(int p0);
    void Store(int p0, IMeshElement p1);
}
