/// <summary>
/// A value node whose type name is a fixed string from the resource table.
/// </summary>
internal sealed class NameProvider2 : ValueNode
{
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923330684);
    }
}
