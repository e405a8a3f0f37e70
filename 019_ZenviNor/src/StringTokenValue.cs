/// <summary>
/// A tagged value that is never null; both its name and its tagged string form use the same
/// resource string.
/// </summary>
internal sealed class StringTokenValue : TaggedValueBase
{
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800798);
    }

    public override bool IsNull()
    {
        return false;
    }

    public override string ToString()
    {
        return AppendTag(ResourceStrings2.GetString(-922800798));
    }
}
