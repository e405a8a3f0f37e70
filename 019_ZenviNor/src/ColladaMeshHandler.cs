/*
 * Handles a COLLADA mesh node in two passes that begin the same way. Both first register the
 * mesh's vertices and each of its sources with the Collada object by id, then bind each child
 * element to the node's controller and bind-material and pass it to the handler that the result
 * creates. ReadNode passes renderer and matrix on for drawing, while TryReadInputs merges the
 * bounding boxes that the children report. Both return early when the Collada items, the node, the
 * mesh or its items are missing.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

/// <summary>
/// Mesh helper class.
/// </summary>
internal sealed class ColladaMeshHandler : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder node, ContainerElement renderer, ColladaGeometryBuilder matrix, Collada g)
    {
        // If renderer is not a VisitableNode2, nothing is registered or read.
        if (g == null || g.Items == null || node == null || !(renderer is VisitableNode2))
        {
            return;
        }

        Mesh mesh = node.Element() as Mesh;
        if (mesh == null || mesh.Items == null)
        {
            return;
        }

        if (mesh.Vertices != null)
        {
            // Registration comes before the children are handled, so child handlers can resolve
            // vertex and source ids through g.
            g.RegisterVertices(mesh.Vertices.Id, mesh.Vertices);
        }

        if (mesh.Source != null)
        {
            foreach (Source source in mesh.Source)
            {
                g.RegisterSource(source.Id, source);
            }
        }

        foreach (object item in mesh.Items)
        {
            ColladaElement itemNode = item as ColladaElement;
            if (itemNode != null)
            {
                // Items that are not ColladaElement are skipped, and so is any item for which
                // BindMaterialTo or CreateHandler returns null.
                ElementHolder newNode = itemNode.BindMaterialTo(GetControllerOf(node), GetBindMaterial(node));
                if (newNode != null)
                {
                    ColladaReaderBase helper = newNode.CreateHandler();
                    helper?.ReadNode(newNode, renderer, matrix, g);
                }
            }
        }
    }

    internal override bool TryReadInputs(ElementHolder node, Collada g, out Vector3D2 min, out Vector3D2 max)
    {
        // Both bounds stay null until the first child reports bounds, and the null check below
        // uses this to spot that first child.
        min = null;
        max = null;
        if (g == null || g.Items == null || node == null)
        {
            return false;
        }

        Mesh mesh = node.Element() as Mesh;
        if (mesh == null || mesh.Items == null)
        {
            return false;
        }

        if (mesh.Vertices != null)
        {
            g.RegisterVertices(mesh.Vertices.Id, mesh.Vertices);
        }

        if (mesh.Source != null)
        {
            foreach (Source source in mesh.Source)
            {
                g.RegisterSource(source.Id, source);
            }
        }

        foreach (object item in mesh.Items)
        {
            ColladaElement itemNode = item as ColladaElement;
            if (itemNode != null)
            {
                ElementHolder newNode = itemNode.BindMaterialTo(GetControllerOf(node), GetBindMaterial(node));
                if (newNode != null)
                {
                    ColladaReaderBase helper = newNode.CreateHandler();
                    // A child that cannot report bounds is skipped and does not reset what was
                    // gathered from the others.
                    if (helper == null || !helper.TryReadInputs(newNode, g, out var tmpMin, out var tmpMax))
                    {
                        continue;
                    }

                    if (min == null && max == null)
                    {
                        min = tmpMin;
                        max = tmpMax;
                    }
                    else
                    {
                        // The current box corners and the child's corners go together through
                        // ComputeBounds, and the result is turned back into Vector3D2 values.
                        ColladaHelper.ComputeBounds(new[] { new Point3D(min), new Point3D(max), new Point3D(tmpMin), new Point3D(tmpMax) }, out Point3D newMin, out Point3D newMax);
                        min = new Vector3D2(newMin.X, newMin.Y, newMin.Z);
                        max = new Vector3D2(newMax.X, newMax.Y, newMax.Z);
                    }
                }
            }
        }

        // Returns false when no child reported bounds; min and max are then both null.
        return min != null && max != null;
    }
}
