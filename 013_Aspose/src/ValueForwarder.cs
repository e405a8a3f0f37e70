/*
 * Task that, when executed, runs a layout value function against the sink and stores the result
 * for GetValue, which returns null until Execute runs; a null function is rejected at
 * construction.
 */
using System;

internal sealed class ValueForwarder : AsyncTask
{
    private readonly LayoutValueFunc valueFunc;
    private object value;

    public ValueForwarder(LayoutValueFunc valueFunc)
    {
        if (valueFunc == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013459091), StringTable.Get(2013459078));
        }
        this.valueFunc = valueFunc;
    }

    protected override object GetValue()
    {
        return this.value;
    }

    protected override void Execute(ILayoutSink sink)
    {
        this.value = this.valueFunc.Invoke(sink);
    }
}
