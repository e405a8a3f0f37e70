/// <summary>
/// Linked item whose type name is a fixed resource string.
/// </summary>
internal sealed class TypeDescriptionProvider : LinkedItem2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923309462);
    }
}
