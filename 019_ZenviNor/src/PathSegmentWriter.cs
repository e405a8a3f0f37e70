/*
 * Turns sets of contour nodes into line segments inside a container. Each set with items gets its
 * own shape group holding one path. Each qualifying node adds a two-point sequence to that path,
 * moved by the holder's controller matrix when there is one and coloured with the holder's colour
 * when it provides one. The group is added even when no node qualified. Nothing happens when the
 * sets are null or the container is not a VisitableNode2.
 */
using ZenviNor.Primitives;

internal abstract class PathSegmentWriter : ColladaReaderBase
{
    protected void AddPathSegments(ElementHolder holder, IndexedItemSet[] sets, ContainerElement container)
    {
        if (sets == null || !(container is VisitableNode2))
        {
            return;
        }

        ArgbColor3 color;
        Vector3D2[] vertices;
        int k;
        Point3D point;
        PathGeometry3 path;
        foreach (IndexedItemSet set in sets)
        {
            if (set.GetItems() != null)
            {
                // Fetched once per set, although it depends only on the holder.
                Matrix4 controller = GetControllerOf(holder);
                ShapeGroup group = new ShapeGroup();
                path = new PathGeometry3();
                group.AddChild(path);
                color = null;
                IContextProvider provider = holder as IContextProvider;
                if (provider != null)
                {
                    color = provider.GetColor();
                }

                if (color != null)
                {
                    // A holder colour gives the group a pen of width 0.
                    group.SetPen(new PenSettings(color, 0f));
                }

                foreach (ContourNode node in set.GetItems())
                {
                    // Nodes missing either link or either endpoint are skipped without notice.
                    if (node.HasStartLink() && node.HasEndLink() && node.GetStart() != null && node.GetEnd() != null)
                    {
                        vertices = new Vector3D2[]
                        {
                            new Vector3D2(node.GetStart().X, node.GetStart().Y, node.GetStart().Z),
                            new Vector3D2(node.GetEnd().X, node.GetEnd().Y, node.GetEnd().Z)
                        };
                        if (controller != null)
                        {
                            for (k = 0; k < vertices.Length; k++)
                            {
                                // Each vertex is moved through a Point3D, because the controller
                                // is applied to that type, then copied back.
                                point = new Point3D(vertices[k]);
                                point.Transform(controller);
                                vertices[k] = new Vector3D2(point.X, point.Y, point.Z);
                            }
                        }

                        PointSequence3 sequence;
                        // Without a colour, the sequence is built from its vertices alone.
                        if (color == null)
                        {
                            sequence = new PointSequence3(vertices);
                        }
                        else
                        {
                            sequence = new PointSequence3(vertices, color);
                        }

                        path.AddChild(sequence);
                    }
                }

                // The group carrying the path and its pen goes into the container.
                container.AddChild(group);
            }
        }
    }
}
