/// <summary>
/// Value node whose type name is looked up from the resource strings.
/// </summary>
internal sealed class DefaultNode2 : ValueNode
{
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923309406);
    }
}
