/// <summary>
/// Geometry group whose type name comes from a resource string.
/// </summary>
internal sealed class TypeNameProvider5 : ColladaGeometryGroup
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923716343);
    }
}
