/*
 * Math node that stores one of eight allowed MathObjectType values, reports it through agdw, and
 * holds a spacing clamped to the range -2 to 2.
 */
using System;
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class MathObjectAdapter : MathNode
{
    private readonly MathObjectType mathObjectType;

    private int spacing;

    /// <summary>
    /// Any type other than the eight listed throws InvalidOperationException, so every instance
    /// holds one of them.
    /// </summary>
    internal MathObjectAdapter(MathObjectType type)
    {
        switch (type)
        {
            case MathObjectType.Degree:
            case MathObjectType.Argument:
            case MathObjectType.Denominator:
            case MathObjectType.Numerator:
            case MathObjectType.FunctionName:
            case MathObjectType.Limit:
            case MathObjectType.SubscriptPart:
            case MathObjectType.SuperscriptPart:
                this.mathObjectType = type;
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076991924));
        }
    }

    internal override bool agdw(Node node)
    {
        return MathNode.avaa(node);
    }

    internal int Spacing()
    {
        return this.spacing;
    }

    /// <summary>
    /// Clamps value to the range -2 to 2, so 5 becomes 2 and -7 becomes -2. A value that clamps to
    /// 0 is ignored, so this setter cannot reset spacing to 0.
    /// </summary>
    internal void Spacing(int value)
    {
        int clamped = value < -2 ? -2 : (value > 2 ? 2 : value);
        if (clamped != 0)
        {
            this.spacing = clamped;
        }
    }

    internal override bool avab()
    {
        return false;
    }

    internal override bool avac()
    {
        return false;
    }

    internal override MathObjectType agdw()
    {
        return this.mathObjectType;
    }
}
