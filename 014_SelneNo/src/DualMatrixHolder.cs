/*
 * Reads one or two lengths from a style value into a first and a second field. A value whose
 * GetCode returns 2 is treated as a list: a single entry fills both fields, otherwise the first
 * two entries fill them in order and any further entries are ignored. Any other value is read as
 * one length that is used for both fields.
 */
using System;

internal sealed class DualMatrixHolder : ValueNodeBase
{
    private SizedStyleKey first;
    private SizedStyleKey second;

    private DualMatrixHolder(ValueBase value) : base(value)
    {
        if (value.GetCode() == 2)
        {
            var list = (OptionList)GetNode();
            if (list.Count() == 1)
            {
                CssLength length = CssLength.FromCssValue((UnsupportedDataReader)list[0]);
                this.second = length;
                this.first = length;
            }
            else
            {
                first = CssLength.FromCssValue((UnsupportedDataReader)list[0]);
                this.second = CssLength.FromCssValue((UnsupportedDataReader)list[1]);
            }
        }
        else
        {
            CssLength length = CssLength.FromCssValue((UnsupportedDataReader)value);
            this.second = length;
            this.first = length;
        }
    }

    internal static DualMatrixHolder Create(ValueBase value)
    {
        return new DualMatrixHolder(value);
    }

    public SizedStyleKey GetSecondMatrix()
    {
        return this.second;
    }

    public SizedStyleKey GetFirstMatrix()
    {
        return this.first;
    }
}
