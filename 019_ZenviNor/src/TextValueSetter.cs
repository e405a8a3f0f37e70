/// <summary>
/// Writes strings through WriteStringFlag with true, turning null into an empty string first.
/// </summary>
internal sealed class TextValueSetter : SummaryInfoWriter
{
    protected override void WriteStringValue(string value)
    {
        if (value == null)
            value = string.Empty;
        WriteStringFlag(value, true);
    }
}
