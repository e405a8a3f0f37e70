/*
 * Holds one list of doubles by reference, and the private object-typed pair reads and writes that
 * same field.
 */
using System.Collections.Generic;

internal sealed class DoubleListHolder : ElementContainer
{
    private List<double> values;

    public List<double> GetValueList()
    {
        return this.values;
    }

    public void SetValueList(List<double> value)
    {
        this.values = value;
    }

    private object YesOptions()
    {
        return this.GetValueList();
    }

    private void NoOptions(object value)
    {
        // A non-null value of any other type throws InvalidCastException.
        this.SetValueList((List<double>)value);
    }
}
