/// <summary>
/// Copies a value record's value into the drawing state.
/// </summary>
internal sealed class ValueWriter : ValueWriterBase
{
    protected override void WriteValue(FileHeader3 header, DrawingState state)
    {
        ValueRecord record = (ValueRecord)header;
        
        state.SetValue(record.GetValue());
    }
}
