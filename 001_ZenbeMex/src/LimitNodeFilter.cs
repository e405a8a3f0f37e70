/// <summary>
/// Accepts what the base filter accepts, plus OfficeMath nodes whose fhfc().afrp() is Limit.
/// ObjectType still reports UpperLimit, not the Limit type it matches.
/// </summary>
internal sealed class LimitNodeFilter : NodeFilter
{
    internal override bool Matches(ZenbeMex.Node node)
    {
        if (base.Matches(node))
            return true;

        return node.NodeType == ZenbeMex.NodeType.OfficeMath
            && ((ZenbeMex.Math.OfficeMath)node).fhfc().afrp() == ZenbeMex.Math.MathObjectType.Limit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Math.MathObjectType ObjectType()
    {
        return ZenbeMex.Math.MathObjectType.UpperLimit;
    }
}
