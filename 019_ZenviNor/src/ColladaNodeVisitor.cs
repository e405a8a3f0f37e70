/*
 * Walks one COLLADA node for the geometry readers. The node's transform is built from the one
 * linked to its holder plus the node's own transform items. That transform is then handed to every
 * instanced geometry, instanced node and inline child node. ReadNode passes each child holder to
 * the handler that holder creates, so building recurses through the scene graph into the shared
 * builder. TryReadInputs follows the same traversal but merges the bounds the children report into
 * one min/max pair. A child whose holder or handler comes back null is skipped without error.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class ColladaNodeVisitor : ColladaReaderBase
{
    /// <summary>
    /// Builds this node's contents into builder; the container, builder and document are passed
    /// unchanged to every child reader.
    /// </summary>
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        // Nothing is built when the document, its item list or the holder is null, or when the
        // container is not a VisitableNode2.
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }

        var node = holder.Element() as Node;
        if (node == null)
        {
            return;
        }

        // Starts from the transform GetControllerOf returns for this holder; ApplyTransforms then
        // folds in the node's own transform items.
        var transform = GetControllerOf(holder);

        if (node.TransformItems != null)
        {
            transform = ColladaHelper.ApplyTransforms(node.TransformItems, transform);
        }

        if (node.InstanceGeometry != null)
        {
            foreach (var instanceGeometry in node.InstanceGeometry)
            {
                // Each child holder is created with this node's composed transform, so transforms
                // build up as the hierarchy gets deeper.
                var childHolder = instanceGeometry.CreateHolder(transform);
                if (childHolder != null)
                {
                    // A null holder or a null handler makes this child be skipped silently.
                    var reader = childHolder.CreateHandler();
                    if (reader != null)
                    {
                        reader.ReadNode(childHolder, container, builder, collada);
                    }
                }
            }
        }

        // Instanced nodes go through the same dispatch as instanced geometry, after all geometry
        // instances.
        if (node.InstanceNode != null)
        {
            foreach (var instanceNode in node.InstanceNode)
            {
                var childHolder = instanceNode.CreateHolder(transform);
                if (childHolder != null)
                {
                    var reader = childHolder.CreateHandler();
                    if (reader != null)
                    {
                        reader.ReadNode(childHolder, container, builder, collada);
                    }
                }
            }
        }

        // Inline child nodes are visited last, with the same composed transform.
        if (node.Nodes != null)
        {
            foreach (var childNode in node.Nodes)
            {
                var childHolder = childNode.CreateHolder(transform);
                if (childHolder != null)
                {
                    var reader = childHolder.CreateHandler();
                    if (reader != null)
                    {
                        reader.ReadNode(childHolder, container, builder, collada);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Computes the bounds of everything under this node by asking each child reader for its bounds
    /// and merging them. When no child reports any bounds, it returns false and min and max stay
    /// null.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        // Both outputs start null, so the first child that succeeds supplies the starting box.
        min = null;
        max = null;
        // Unlike ReadNode, this method does not check the container type.
        if (collada == null || collada.Items == null || holder == null)
        {
            return false;
        }

        var node = holder.Element() as Node;
        if (node == null)
        {
            return false;
        }

        var transform = GetControllerOf(holder);

        if (node.TransformItems != null)
        {
            transform = ColladaHelper.ApplyTransforms(node.TransformItems, transform);
        }

        if (node.InstanceGeometry != null)
        {
            foreach (var instanceGeometry in node.InstanceGeometry)
            {
                var childHolder = instanceGeometry.CreateHolder(transform);
                if (childHolder != null)
                {
                    var reader = childHolder.CreateHandler();
                    if (reader != null)
                    {
                        if (reader.TryReadInputs(childHolder, collada, out Vector3D2 childMin, out Vector3D2 childMax))
                        {
                            // The first box reported is taken as it is. Later boxes are merged by
                            // passing the four corner points to ComputeBounds. For example, a
                            // current box of min (0,0,0) and max (1,1,1) plus a child box of min
                            // (-2,0.5,0) and max (0,3,1) gives min (-2,0,0) and max (1,3,1).
                            if (min == null && max == null)
                            {
                                min = childMin;
                                max = childMax;
                            }
                            else
                            {
                                ColladaHelper.ComputeBounds(new Point3D[] { new Point3D(min), new Point3D(max), new Point3D(childMin), new Point3D(childMax) }, out var newMin, out var newMax);

                                min = new Vector3D2(newMin.X, newMin.Y, newMin.Z);
                                max = new Vector3D2(newMax.X, newMax.Y, newMax.Z);
                            }
                        }
                    }
                }
            }
        }

        if (node.InstanceNode != null)
        {
            foreach (var instanceNode in node.InstanceNode)
            {
                var childHolder = instanceNode.CreateHolder(transform);
                if (childHolder != null)
                {
                    var reader = childHolder.CreateHandler();
                    // Same merge as for instanced geometry; here the null-handler check and the
                    // bounds call share one condition.
                    if (reader != null && reader.TryReadInputs(childHolder, collada, out Vector3D2 childMin, out Vector3D2 childMax))
                    {
                        if (min == null && max == null)
                        {
                            min = childMin;
                            max = childMax;
                        }
                        else
                        {
                            ColladaHelper.ComputeBounds(new Point3D[] { new Point3D(min), new Point3D(max), new Point3D(childMin), new Point3D(childMax) }, out var newMin, out var newMax);

                            min = new Vector3D2(newMin.X, newMin.Y, newMin.Z);
                            max = new Vector3D2(newMax.X, newMax.Y, newMax.Z);
                        }
                    }
                }
            }
        }

        if (node.Nodes != null)
        {
            foreach (var childNode in node.Nodes)
            {
                var childHolder = childNode.CreateHolder(transform);
                if (childHolder != null)
                {
                    var reader = childHolder.CreateHandler();
                    // Inline child nodes add their bounds the same way.
                    if (reader != null && reader.TryReadInputs(childHolder, collada, out Vector3D2 childMin, out Vector3D2 childMax))
                    {
                        if (min == null && max == null)
                        {
                            min = childMin;
                            max = childMax;
                        }
                        else
                        {
                            ColladaHelper.ComputeBounds(new Point3D[] { new Point3D(min), new Point3D(max), new Point3D(childMin), new Point3D(childMax) }, out var newMin, out var newMax);

                            min = new Vector3D2(newMin.X, newMin.Y, newMin.Z);
                            max = new Vector3D2(newMax.X, newMax.Y, newMax.Z);
                        }
                    }
                }
            }
        }

        // Returns true only when at least one child supplied bounds. The node's own transform
        // items alone never produce a box.
        return min != null && max != null;
    }
}
