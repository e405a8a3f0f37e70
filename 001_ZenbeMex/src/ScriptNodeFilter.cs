/*
 * Math object handler for subscript-superscript objects whose argument test also accepts Office
 * Math nodes of the subscript-part or superscript-part type; Enabled and SetEnabled read and write
 * attribute 15550 as a bool.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class ScriptNodeFilter : MathObjectHandler
{
    internal override bool IsArgumentNode(Node node)
    {
        if (base.IsArgumentNode(node))
        {
            return true;
        }
        if (node.NodeType == NodeType.OfficeMath)
        {
            MathObjectType type = ((OfficeMath)node).GetHandler().GetMathObjectType;
            return type == MathObjectType.SubscriptPart || type == MathObjectType.SuperscriptPart;
        }
        return false;
    }

    internal override MathObjectType GetMathObjectType
    {
        get
        {
            return MathObjectType.SubSuperscript;
        }
    }

    internal bool Enabled()
    {
        return (bool)FetchAttribute(15550);
    }

    internal void SetEnabled(bool value)
    {
        SetAttribute(15550, value, value);
    }
}
