/*
 * Applies a ValueObject record by passing its d() value to the state's SetTarget.
 */
using System.Runtime.CompilerServices;

internal sealed class ValueWriter : ValueWriterBase 
{
    public ValueWriter() 
    {
    }

    protected override void WriteValue(Record2 record, GraphicsState3 state) 
    {
        ValueObject h = (ValueObject)record;
        state.SetTarget(h.d());
    }
}
