/// <summary>
/// Maps GeometryKind values to ShapeGeometry in one static Hashtable; Lookup returns null for kinds
/// never added.
/// </summary>
internal sealed class TypeRegistry
{
    private static System.Collections.Hashtable table;
    private static void Register(GeometryKind kind, ShapeGeometry geometry)
    {
        table.Add(kind, geometry);
    }
    internal static ShapeGeometry Lookup(GeometryKind kind)
    {
        return (ShapeGeometry)table[kind];
    }
}
