/*
 * A data point of axis kind ahjm that carries a fixed name and reports its position as the base
 * aamm() value plus one, so 2 gives 3.
 */
using System.Diagnostics;
using ZenbeMex;

internal sealed class LabeledCategory : DataPoint
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    internal LabeledCategory(int index, string name) : base(index, AxisKind2.ahjm)
    {
        this.name = name;
    }

    internal override string Name()
    {
        return name;
    }

    internal override double Position()
    {
        return aamm() + 1;
    }
}
