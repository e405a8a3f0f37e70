/*
 * Abstract base for descriptors holding three byte components and a weight, with a kind number
 * from subclasses guarding the setters. The default weight is 0.35 for mode 0 and 0.1 for any
 * other mode, and UpdateWeight only switches between those defaults. FindMatch tries a fixed list
 * of prototypes in order and returns the first descriptor one of them creates.
 */
using System;

internal abstract class TypeDescriptor3
{
    protected byte componentOne;
    protected byte componentTwo;
    protected byte componentThree;
    protected double weight;
    internal abstract int GetKind();

    protected abstract bool TryCreate(int first, int second, out TypeDescriptor3 descriptor);

    internal abstract TypeDescriptor3 Clone();

    protected TypeDescriptor3(byte first, byte second, byte third, double weight)
    {
        componentOne = first;
        componentTwo = second;
        componentThree = third;
        this.weight = weight;
    }

    protected TypeDescriptor3(int mode)
    {
        weight = ((mode == 0) ? 0.35 : 0.1);
    }

    /// <summary>
    /// Order matters, because FindMatch returns on the first prototype that succeeds, so earlier
    /// entries take precedence.
    /// </summary>
    private static readonly TypeDescriptor3[] prototypes = new TypeDescriptor3[9]
    {
        new ColorValue5(0),
        new SingleLevelNode(0),
        new ColorStyle2(0),
        new ColorNode(0),
        new YellowColor(0),
        new ColorPlotItem(0),
        new PaletteColor(0),
        new RgbColor(0),
        new RankedNode(0, 8)
    };

    internal double GetWeight()
    {
        return weight;
    }

    internal byte GetComponentOne()
    {
        return componentOne;
    }

    internal byte GetComponentTwo()
    {
        return componentTwo;
    }

    internal byte GetComponentThree()
    {
        return componentThree;
    }

    internal static TypeDescriptor3 FindMatch(int first, int second)
    {
        TypeDescriptor3[] array = prototypes;
        foreach (TypeDescriptor3 prototype in array)
        {
            // TryCreate receives the pair as (second, first).
            if (prototype.TryCreate(second, first, out TypeDescriptor3 match))
            {
                return match;
            }
        }
        return null;
    }

    /// <summary>
    /// Both Try setters apply only when kind equals GetKind; otherwise they return false and leave
    /// the object unchanged.
    /// </summary>
    internal bool TrySetWeight(int kind, double value)
    {
        if (kind != GetKind())
        {
            return false;
        }
        weight = value;
        return true;
    }

    internal bool TrySetComponents(int kind, int first, int second, int third)
    {
        if (kind != GetKind())
        {
            return false;
        }
        SetComponents(first, second, third);
        return true;
    }

    internal void UpdateWeight(int mode)
    {
        // Only a weight still at the other mode's default is switched: 0.1 with UpdateWeight(0)
        // becomes 0.35, while a custom 0.5 stays.
        int otherMode = (mode == 0) ? 1 : 0;
        if (!HasDefaultWeight(otherMode))
        {
            return;
        }
        SetDefaultWeight(mode);
    }

    internal void SetDefaultWeight(int mode)
    {
        weight = ((mode == 0) ? 0.35 : 0.1);
    }

    protected void SetComponents(int first, int second, int third)
    {
        // A value outside 0 to 255 leaves its component unchanged: SetComponents(300, 10, -1)
        // changes only componentTwo, to 10.
        componentOne = (first >= 0 && first <= 255) ? ((byte)first) : componentOne;
        componentTwo = (second >= 0 && second <= 255) ? ((byte)second) : componentTwo;
        componentThree = (third >= 0 && third <= 255) ? ((byte)third) : componentThree;
    }

    private bool HasDefaultWeight(int mode)
    {
        double expected = (mode == 0) ? 0.35 : 0.1;
        // The difference must be below double.Epsilon, so in practice only exact equality counts.
        return Math.Abs(GetWeight() - expected) < double.Epsilon;
    }
}
