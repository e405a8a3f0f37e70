/// <summary>
/// Marker attribute whose constructor accepts an mjb value and keeps nothing.
/// </summary>
internal sealed class TypeKindAttribute : System.Attribute
{
    public TypeKindAttribute(mjb kind)
    {}
}
