using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Extends the base filter so that the lower parts of math subscripts also match.
/// </summary>
internal sealed class SubscriptFilter : NodeFilter
{
    public SubscriptFilter()
    {
    }

    internal override bool IsMatch(Node node)
    {
        if (base.IsMatch(node))
            return true;

        // Do not visit subScript's lower part,
        // as it should be handled in corresponding node's visiting.
        if (node.NodeType == NodeType.OfficeMath)
        {
            if (((OfficeMath)node).GetMathElement().GetObjectType() == MathObjectType.SubscriptPart)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Reports the whole subscript kind, not the part kind this filter matches.
    /// </summary>
    internal override MathObjectType SubscriptKind()
    {
        return MathObjectType.Subscript;
    }
}
