/*
 * A fraction math node that accepts an OfficeMath node only when that node's math node is a
 * numerator or denominator; any other node type is rejected. The bar style is stored as attribute
 * 15460.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class FractionMatcher : MathNode
{
    public FractionMatcher()
    {
    }

    internal override bool Accepts(Node node)
    {
        if (node.NodeType == NodeType.OfficeMath)
        {
            MathNode parent = ((OfficeMath)node).GetMathNode();
            return parent.GetObjectType() == MathObjectType.Numerator || parent.GetObjectType() == MathObjectType.Denominator;
        }

        return false;
    }

    internal override MathObjectType GetObjectType()
    {
        return MathObjectType.Fraction;
    }

    internal BarStyle GetFraction()
    {
        return (BarStyle)GetAttribute(15460);
    }

    internal void SetFraction(BarStyle value)
    {
        // The third argument is true exactly when the style's integer value is non-zero.
        SetAttribute(15460, value, (int)value != 0);
    }
}
