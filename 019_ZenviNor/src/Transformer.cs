/*
 * Holds a fixed registry of one prototype instance per transformer kind. Find asks each prototype
 * in list order to create a matching transformer, either from raw values or from an existing
 * transformer. The first success wins, so list order sets precedence, and null means no prototype
 * matched. Each instance carries a weight and a count, which default to 4 and 0.
 */
using System.Collections.Generic;

internal abstract class Transformer
{
    private double weight;
    internal abstract int[] GetCodes();
    internal abstract int GetLevel();
    protected abstract bool TryCreate(Transformer p0, out Transformer p1);
    protected abstract bool TryCreate(int p0, double p1, int p2, out Transformer p3);
    private int count;
    /// <summary>
    /// The position in this list is the match priority. Moving an entry can change which
    /// transformer Find returns when several prototypes accept the same input.
    /// </summary>
    private static readonly System.Collections.Generic.List<Transformer> transformers = new System.Collections.Generic.List<Transformer>()
    {
        new PathSegmentNode(),
        new CoordinateRecord(),
        new KindTagNode(),
        new NumericNode(),
        new MeasureValue(),
        new TypedCodeGroup(),
        new DualSizeDescriptor(),
        new BoundedRange(),
        new IntRange(),
        new RangeOption(),
        new SentinelNode(),
        new RankValue(),
        new TaggedValueNode(),
        new Coordinate4(),
        new PairOperand(),
        new RelativeValue(),
        new TypedItem()
    };
    protected Transformer()
    {
        SetWeight(4);
        SetCount(0);
    }
    protected Transformer(double a, int b)
    {
        SetWeight(a);
        SetCount(b);
    }
    internal double GetWeight()
    {
        return weight;
    }
    private void SetWeight(double a)
    {
        weight = a;
    }
    internal int GetCount()
    {
        return count;
    }
    private void SetCount(int a)
    {
        count = a;
    }
    internal static Transformer Find(int a, double b, int c)
    {
        foreach (var d in transformers)
        {
            Transformer e;
            if (d.TryCreate(a, b, c, out e))
            {
                return e;
            }
        }

        return null;
    }
    internal static Transformer Find(Transformer a)
    {
        foreach (var b in transformers)
        {
            Transformer c;
            if (b.TryCreate(a, out c))
            {
                return c;
            }
        }

        return null;
    }
    /// <summary>
    /// Always returns null, the same result Find gives when nothing matches.
    /// </summary>
    internal static Transformer Unresolved()
    {
        return null;
    }
}
