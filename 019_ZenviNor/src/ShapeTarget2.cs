/// <summary>
/// Indexed item that exposes its entry as the result and formats itself as the entry's name, when
/// present, plus an index suffix, all between resource-string delimiters.
/// </summary>
internal sealed class ShapeTarget2 : IndexedItem
{
    public IIdentityProperties GetResult()
    {
        return this.entry;
    }
    public override string ToString()
    {
        string indexText = ResourceStrings2.GetString(-923332114) + GetIndex().ToString();
        // Index 0 drops the suffix, so only non-zero indexes appear in the text.
        if (GetIndex() == 0)
        {
            indexText = string.Empty;
        }
        if (entry == null)
        {
            return ResourceStrings2.GetString(-923332100) + indexText + ResourceStrings2.GetString(-923333629);
        }
        else
        {
            return ResourceStrings2.GetString(-923332100) + entry.GetName() + indexText + ResourceStrings2.GetString(-923333629);
        }
    }
}
