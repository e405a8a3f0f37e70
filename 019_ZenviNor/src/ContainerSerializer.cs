/*
 * Serializes PointSequence3 nodes by writing their kind property and then one point entry per
 * point. It rebuilds them by reading the kind, then every scope found under the point key. Both
 * directions use the same resource keys, so changing a key on one side breaks round trips.
 */
using System.Collections.Generic;

internal sealed class ContainerSerializer : TiffTagWriter2
{
    protected override string GetElementName()
    {
        return ResourceStrings2.GetString(-922774888);
    }

    public override bool CanHandle(NodeBase5 node)
    {
        return node is PointSequence3;
    }

    protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
    {
        var sequence = node as PointSequence3;

        context.GetLayerRenderer().WriteProperty(ResourceStrings2.GetString(-922774935), sequence.GetKind());

        foreach (Vector3D2 point in sequence.GetPoints())
        {
            context.GetLayerRenderer().WritePoint(ResourceStrings2.GetString(-922799174), point);
        }
    }

    protected override NodeBase5 CreateEntry(ScopedValueReader reader)
    {
        var points = new List<Offset2D>();
        ArgbColor3 kind;

        // Without the kind entry no sequence is built, and null is returned.
        if (reader.TryGetNodeRef(ResourceStrings2.GetString(-922774935), out kind))
        {
            foreach (ConfigNode scopeNode in reader.FindScopes(ResourceStrings2.GetString(-922799174)))
            {
                // Each point is read while its scope is active. Points that fail to read are
                // dropped rather than treated as errors.
                using (new RenderScope(scopeNode))
                {
                    Offset2D point;
                    if (reader.ReadPoint(out point))
                    {
                        points.Add(point);
                    }
                }
            }

            return new PointSequence3(Vector3D2.FromPointFArray(points.ToArray()), kind);
        }

        return null;
    }
}
