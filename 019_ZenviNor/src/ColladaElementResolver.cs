/*
 * Finds a COLLADA element by id. The first top-level item whose type is T1 is taken as the
 * library. The element is then searched for only if T1 and T0 form one of six library and element
 * pairs. Each pair has a finder that scans its list in order and returns the first item whose Id
 * equals the given id. Any missing input, a library that is absent, or a type pair that is not
 * supported all give null rather than an exception.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

/// <summary>
/// T1 is the library type to locate and T0 is the element type expected inside it.
/// </summary>
internal static class ColladaElementResolver<T0, T1>
    where T0 : class
    where T1 : class
{
    /// <summary>
    /// For example, FindElement for Geometry in LibraryGeometries with id "m1" finds the first
    /// LibraryGeometries item and returns its first geometry whose Id is "m1".
    /// </summary>
    internal static T0 FindElement(string id, Collada collada)
    {
        if (collada == null || collada.Items == null || string.IsNullOrEmpty(id))
        {
            return default(T0);
        }
        T1 library;
        library = default(T1);
        // Only the first library of type T1 is searched, so a matching element in a later library
        // of the same type is not found.
        foreach (ColladaElement element in collada.Items)
        {
            library = element as T1;
            if (library != null)
                break;
        }
        if (library == null)
        {
            return default(T0);
        }
        // Each branch needs both the library's runtime type and the exact type of T0 to match, so
        // a subclass of VisualScene given as T0 falls through to null.
        if (library is LibraryVisualScenes && typeof(T0) == typeof(VisualScene))
        {
            return FindVisualScene(library as LibraryVisualScenes, id) as T0;
        }
        if (library is LibraryGeometries && typeof(T0) == typeof(Geometry))
        {
            return FindGeometry(library as LibraryGeometries, id) as T0;
        }
        if (library is LibraryMaterials && typeof(T0) == typeof(Material))
        {
            return FindMaterial(library as LibraryMaterials, id) as T0;
        }
        if (library is LibraryEffects && typeof(T0) == typeof(Effect))
        {
            return FindEffect(library as LibraryEffects, id) as T0;
        }
        if (library is LibraryCameras && typeof(T0) == typeof(Camera))
        {
            return FindCamera(library as LibraryCameras, id) as T0;
        }
        if (library is LibraryNodes && typeof(T0) == typeof(Node))
        {
            return FindNode(library as LibraryNodes, id) as T0;
        }
        // A supported library paired with a T0 that does not match it, such as LibraryCameras with
        // Geometry, ends here with null.
        return default(T0);
    }
    private static Camera FindCamera(LibraryCameras library, string id)
    {
        if (library == null || library.Camera == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        // Ids are compared with string equality, which is case-sensitive and ordinal, and the
        // first match wins when ids are duplicated.
        foreach (Camera item in library.Camera)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    private static VisualScene FindVisualScene(LibraryVisualScenes library, string id)
    {
        if (library == null || library.VisualScene == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (VisualScene item in library.VisualScene)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    private static Node FindNode(LibraryNodes library, string id)
    {
        if (library == null || library.Nodes == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (Node item in library.Nodes)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    private static Geometry FindGeometry(LibraryGeometries library, string id)
    {
        if (library == null || library.Geometry == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (Geometry item in library.Geometry)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    private static Material FindMaterial(LibraryMaterials library, string id)
    {
        if (library == null || library.Material == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (Material item in library.Material)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    private static Effect FindEffect(LibraryEffects library, string id)
    {
        if (library == null || library.Effect == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (Effect item in library.Effect)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
}
