/// <summary>
/// Holds options on top of SerializationOptions: a text value and the enabled, strict and verbose
/// flags. Each has a getter and setter without validation. The flags default to false and the text
/// to null.
/// </summary>
internal sealed class RenderOptions4 : SerializationOptions
{
    private string text;
    private bool enabled;
    private bool strict;
    private bool verbose;

    internal string GetText()
    {
      return text;
    }

    internal void SetText(string value)
    {
      text = value;
    }

    internal bool IsEnabled()
    {
      return enabled;
    }

    internal void SetEnabled(bool value)
    {
      enabled = value;
    }

    internal bool IsStrict()
    {
      return strict;
    }

    internal void SetStrict(bool value)
    {
      strict = value;
    }

    internal bool IsVerbose()
    {
      return verbose;
    }

    internal void SetVerbose(bool value)
    {
      verbose = value;
    }
}
