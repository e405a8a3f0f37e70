/*
 * Adds to the base match the OfficeMath nodes whose fgyi().agdw() type is a subscript or
 * superscript part, and reports PreSubSuperscript as its own object type.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class SubSuperscriptNodeFilter : MathNode
{
    internal override bool MatchesNode(Node node)
    {
        if (base.MatchesNode(node))
            return true;

        if (node.NodeType == NodeType.OfficeMath)
        {
            MathObjectType type = ((OfficeMath)node).fgyi().agdw();
            if (type == MathObjectType.SubscriptPart || type == MathObjectType.SuperscriptPart)
                return true;
        }

        return false;
    }

    internal override MathObjectType GetObjectType()
    {
        return MathObjectType.PreSubSuperscript;
    }
}
