/// <summary>
/// Value node whose type name is a fixed resource string.
/// </summary>
internal sealed class TypeDisplayNameProvider : ValueNode
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923309499);
    }
}
