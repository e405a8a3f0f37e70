/*
 * Represents a math fraction: it reports its kind as Fraction and accepts a node only if that node
 * is an OfficeMath whose own kind is Numerator or Denominator. The fraction type is read and
 * written through the same number, 15460, so the two accessors must stay in step.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Math;
using System.Runtime.CompilerServices;

internal sealed class FractionImp : Nta
{
    public FractionImp()
    {
    }

    internal override bool Nta1RIb(Node a)
    {
        if (a.NodeType == NodeType.OfficeMath)
        {
            // A Numerator or Denominator child passes; any other math kind, such as another
            // Fraction, is refused.
            Nta imp = ((OfficeMath)a).C();
            return imp.Nta1RId() == MathObjectType.Numerator || imp.Nta1RId() == MathObjectType.Denominator;
        }

        return false;
    }

    [SpecialName]
    internal override MathObjectType Nta1RId()
    {
        return MathObjectType.Fraction;
    }

    internal Ita GetFractionType()
    {
        return (Ita)f(15460);
    }

    internal void SetFractionType(Ita value)
    {
        o(15460, value, value != 0);
    }
}
