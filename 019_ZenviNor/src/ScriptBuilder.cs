/*
 * Collects labels and tags as angle-bracketed text in a single buffer. ToText returns everything
 * appended so far, and both state flags always report true.
 */
using System.Text;
internal sealed class ScriptBuilder : ILabeled2
{
    private readonly StringBuilder builder = new StringBuilder();

    public ScriptBuilder()
    {
    }
    public string ToText()
    {
        string result = builder.ToString();
        return result;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled()
    {
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsVisible()
    {
        return true;
    }

    public void SetLabel(string label)
    {
        // SetLabel and SetTag format the same way, so the text does not tell them apart; for
        // example "x" is appended as <x>.
        builder.AppendFormat("<{0}>", label);
    }

    public void SetTag(string payload)
    {
        builder.AppendFormat("<{0}>", payload);
    }
}
