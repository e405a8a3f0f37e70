/// <summary>
/// Passes every string write on to WriteStringField.
/// </summary>
internal sealed class TextRecord : TableStyleObjectWriter
{
    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
