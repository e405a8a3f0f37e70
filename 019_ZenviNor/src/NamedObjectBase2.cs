/// <summary>
/// Overrides GetName to return a fixed resource string and adds nothing else.
/// </summary>
internal class NamedObjectBase2 : PropertyBag
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923445218);
    }
}
