/*
 * Visits a GLB scene when there is no root node builder and forwards the scene itself. Otherwise
 * it fetches the converter's node for the root, replaces it with node.CreateNode(null) when
 * IsNodeRequired reports true, and forwards that node instead.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.GLB.Scenes;

internal readonly partial struct SceneNode3 : SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Scene>
{
    private readonly NodeBuilder _Root;

    private readonly IReadOnlyList<FixedTransformer> _Transformers;

    private readonly int _Depth;

    private string GetDisplayName()
    {
        // A missing root and a root with a null name both fall back to the resource string.
        return _Root?.Name ?? ResourceStrings2.GetString(-923336345);
    }

    public void Visit(ZenviNor.FileFormats.GLB.Scene scene, SceneConverter converter)
    {
        if (_Root == null)
        {
            cxsc(scene, converter);
            return;
        }

        ZenviNor.FileFormats.GLB.Node node = converter.GetNode(_Root);

        if (SceneConverter.IsNodeRequired(node, true)) node = node.CreateNode(null);

        cxsc(node, converter);
    }
}
