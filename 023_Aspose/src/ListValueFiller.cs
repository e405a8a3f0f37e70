using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class ListValueFiller : FourierTransformBase, IFillable, IBufferControl
{
    public ListValueFiller(IList<Complex> values) : base(values)
    {
        Normalized(true);
    }

    public void SetValues(System.Collections.Generic.IList<int> values, int offset)
    {
        int num = 0;
        // At most values.Count - offset samples are copied, capped by the buffer size. With 10
        // values, offset 2 and 16 points, 8 are copied. An offset at or past the end copies
        // nothing, and unfilled points keep their old values.
        int num2 = Math.Min(values.Count - offset, this.points.Count);
        System.Collections.Generic.IList<Complex> list = this.points;
        if (values is int[])
        {
            int[] numArray = (int[])values;
            for (num = 0; num < num2; num++)
            {
                list[num] = ItemFactory2.d(numArray[num + offset]);
            }
        }
        else
        {
            for (int i = 0; i < num2; i++)
            {
                list[i] = ItemFactory2.d(values[i + offset]);
            }
        }
    }
}
