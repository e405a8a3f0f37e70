/// <summary>
/// Reports its type name from a fixed entry in the resource string table.
/// </summary>
internal sealed class DefaultNameProvider2 : ValueNode
{
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923330679);
    }
}
