/// <summary>
/// Holds a text value with its required, enabled, position and numeral-format settings plus a dirty
/// flag; the constructor and Configure set all of these together and clear the flag, after which
/// only the text and the flag can change.
/// </summary>
internal sealed class TextFormatter
{
    private string text;
    private bool enabled;
    private int position;
    private bool required;
    private ZenbeMex.Saving.NumeralFormat numeralFormat;
    private bool dirty;

    internal TextFormatter(string text, bool required, bool enabled, int position, ZenbeMex.Saving.NumeralFormat numeralFormat)
    {
        Configure(text, required, enabled, position, numeralFormat);
    }

    /// <summary>
    /// Overwrites every setting at once so an instance can be reused, and always resets dirty to
    /// false.
    /// </summary>
    internal void Configure(string text, bool required, bool enabled, int position, ZenbeMex.Saving.NumeralFormat numeralFormat)
    {
        this.text = text;
        this.required = required;
        this.enabled = enabled;
        this.position = position;
        this.numeralFormat = numeralFormat;
        dirty = false;
    }

    internal string GetText()
    {
        return text;
    }

    /// <summary>
    /// Changes only the text; the dirty flag keeps its value until SetDirty is called.
    /// </summary>
    internal void SetText(string text)
    {
        this.text = text;
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    internal int GetPosition()
    {
        return position;
    }

    internal bool IsRequired()
    {
        return required;
    }

    internal ZenbeMex.Saving.NumeralFormat GetNumeralFormat()
    {
        return numeralFormat;
    }

    internal bool IsDirty()
    {
        return dirty;
    }

    internal void SetDirty(bool dirty)
    {
        this.dirty = dirty;
    }
}
