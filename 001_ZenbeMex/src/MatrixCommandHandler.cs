/*
 * Turns a flat list of coordinate values into calls to akoj on stack.bacq(), six values per call,
 * taken in order as m11, m12, m21, m22, offsetX and offsetY.
 */
using System.Collections.Generic;

internal sealed class MatrixCommandHandler : ListVisitorBase
{
    public static readonly MatrixCommandHandler Instance = new MatrixCommandHandler();

    public override void ProcessList(EvalStack stack, IList<CoordinateValue> values)
    {
        if (stack.bacq() == null)
        {
            return;
        }

        int index = 0;

        // Runs only while a full group of six remains, so leftover values are ignored; for
        // example, 13 values make two calls and drop the last value.
        while (index + 5 < values.Count)
        {
            double m11 = values[index++].edrc();
            double m12 = values[index++].edrc();
            double m21 = values[index++].edrc();
            double m22 = values[index++].edrc();
            double offsetX = values[index++].edrc();
            double offsetY = values[index++].edrc();
            stack.bacq().akoj(m11, m12, m21, m22, offsetX, offsetY);
        }
    }

    protected override int GetMinimumCount()
    {
        return 6;
    }
}
