/*
 * Collects text: both setters append their value through the same string-table format, GetText
 * returns everything appended so far, and both flags always report true.
 */
using System.Text;

internal sealed class TextAccumulator : IToggleState
{
    private readonly StringBuilder builder = new StringBuilder();

    public bool IsEnabled()
    {
        return true;
    }

    public bool IsHidden()
    {
        return true;
    }

    public void SetEnabledState(string value)
    {
        this.builder.AppendFormat(StringTable.DecodeString(2109601461), value);
    }

    public void SetHiddenState(string value)
    {
        this.builder.AppendFormat(StringTable.DecodeString(2109601461), value);
    }

    public string GetText()
    {
        return this.builder.ToString();
    }
}
