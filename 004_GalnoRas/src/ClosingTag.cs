/// <summary>
/// Renders an end tag as "&lt;/name&gt;", leaving off the "&gt;" when the enabled flag marks an
/// unclosed bracket; a private helper describes both values for debugging.
/// </summary>
internal sealed class ClosingTag : NamedSetting
{
    private string GetDebugDescription()
    {
        string format = "EndTag: '{0}'; HasUnclosedBracket: '{1}'.";
        string name = GetName();
        string hasUnclosedBracket = IsEnabled() ? "yes" : "no";
        return string.Format(format, name, hasUnclosedBracket);
    }

    public override string ToString()
    {
        string format = "</{0}{1}";
        string name = GetName();
        string closing = IsEnabled() ? string.Empty : ">";
        return string.Format(format, name, closing);
    }
}
