/*
 * Resolves a geometry instance's URL to a geometry in the COLLADA geometry library and passes the
 * work on to a handler made for the material-bound element. Both methods walk the same chain. Only
 * local URLs starting with '#' are followed, and the fragment is looked up among the library
 * geometries. The geometry item is bound to the holder's controller and the instance's
 * bind_material, and the result creates the handler that receives the call. If any link is
 * missing, ReadNode returns without doing anything and TryReadInputs returns false with both
 * outputs null.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class GeometryBinder : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder object1, ContainerElement container, ColladaGeometryBuilder builder, Collada input)
    {
        // ReadNode also needs the container to be a VisitableNode2. TryReadInputs gets no
        // container, so it skips that check.
        if (input == null || input.Items == null || object1 == null || !(container is VisitableNode2))
        {
            return;
        }

        InstanceGeometry geo = object1.Element() as InstanceGeometry;
        if (geo == null || string.IsNullOrEmpty(geo.Url))
        {
            return;
        }

        // Only references inside the same document are followed. A URL with text before the '#' is
        // ignored.
        if (!geo.Url.StartsWith("#"))
        {
            return;
        }

        // TrimStart removes every leading '#', so '#geom' and '##geom' both look up 'geom'.
        var geometry = ColladaElementResolver<Geometry, LibraryGeometries>.FindElement(geo.Url.TrimStart('#'), input);
        if (geometry == null || geometry.Item == null)
        {
            return;
        }

        var td = geometry.Item as ColladaElement;
        if (td == null)
        {
            return;
        }

        var material = td.BindMaterialTo(this.GetControllerOf(object1), geo.BindMaterial);
        if (material == null)
        {
            return;
        }

        var pel = material.CreateHandler();
        if (pel == null)
        {
            return;
        }

        pel.ReadNode(material, container, builder, input);
    }

    internal override bool TryReadInputs(ElementHolder object1, Collada input, out Vector3D2 pci, out Vector3D2 triangles)
    {
        pci = null;
        triangles = null;

        if (input == null || input.Items == null || object1 == null)
        {
            return false;
        }

        var geo = object1.Element() as InstanceGeometry;
        if (geo == null || string.IsNullOrEmpty(geo.Url))
        {
            return false;
        }

        if (!geo.Url.StartsWith("#"))
        {
            return false;
        }

        var geometry = ColladaElementResolver<Geometry, LibraryGeometries>.FindElement(geo.Url.TrimStart('#'), input);
        if (geometry == null || geometry.Item == null)
        {
            return false;
        }

        var td = geometry.Item as ColladaElement;
        if (td == null)
        {
            return false;
        }

        var material = td.BindMaterialTo(this.GetControllerOf(object1), geo.BindMaterial);
        if (material == null)
        {
            return false;
        }

        var pel = material.CreateHandler();
        if (pel == null)
        {
            return false;
        }

        return pel.TryReadInputs(material, input, out pci, out triangles);
    }
}
