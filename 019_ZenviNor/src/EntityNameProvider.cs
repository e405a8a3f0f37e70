/// <summary>
/// Node whose type name comes from a fixed resource-string lookup.
/// </summary>
internal sealed class EntityNameProvider : ValueNode
{
    public override string GetTypeName() => ResourceStrings2.GetString(-923309379);
}
