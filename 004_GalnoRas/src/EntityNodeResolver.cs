/*
 * Returns the nearest Shape ancestor of the node reached through the Line-type entity list, or
 * null when neither lookup finds one.
 */
using ZenbeMex;

internal sealed class EntityNodeResolver : NodeBase
{
    public override ZenbeMex.Node GetParentNode()
    {
        LayoutEntityList<LayoutEntity> entities = cgrk(ZenbeMex.Layout.LayoutEntityType.Line, true);

        ZenbeMex.Node shapeNode = entities.bwvr()
            .__n61be596c67422a69394033ed().GetAncestor(NodeType.Shape);

        return shapeNode ?? entities.bwvr().__n61be596c67422a69394033ed()
                   .GetAncestor(NodeType.Shape);
    }
}
