/*
 * Reports the pre-sub-superscript object type and extends the base argument test so that nested
 * math whose own filter reports a subscript or superscript part also counts.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class RadicalNode : NodeFilter
{
    public RadicalNode()
    {
    }

    internal override bool IsArgumentNode(Node node)
    {
        if (base.IsArgumentNode(node))
        {
            return true;
        }

        // Other nested OfficeMath nodes, such as a base part, return false here.
        if (node.NodeType == NodeType.OfficeMath)
        {
            MathObjectType objectType = ((OfficeMath) node).GetNodeFilter().GetMathObjectType();
            return objectType == MathObjectType.SubscriptPart || objectType == MathObjectType.SuperscriptPart;
        }

        return false;
    }

    internal override MathObjectType GetMathObjectType()
    {
        return MathObjectType.PreSubSuperscript;
    }
}
