/// <summary>
/// Extends INamed with merging against another INamed, mapping a name and a bool merge check.
/// </summary>
internal interface IMergeable : INamed
{
    void MergeWith(INamed other);
    string MergeName(string name);
    bool CanMerge();
}
