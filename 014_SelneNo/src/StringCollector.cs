/// <summary>
/// Provides abilities to extract string results using StringBuilder.
/// </summary>
internal sealed class StringCollector : IDitherer {
    /// <summary>
    /// Accumulates all appended text for the collector's lifetime; nothing clears it.
    /// </summary>
    private System.Text.StringBuilder builder = new System.Text.StringBuilder();

    public StringCollector()
    {
    }

    /// <summary>
    /// Returns everything appended so far without resetting the builder.
    /// </summary>
    public string GetText()
    {
        return builder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSupported()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled()
    {
        return true;
    }

    public void AppendText(string text)
    {
        builder.AppendFormat(StringTable.GetString(1522873104), text);
    }

    /// <summary>
    /// Writes text through the same table format string as AppendText, so both methods produce
    /// identical output.
    /// </summary>
    public void AppendSegment(string text)
    {
        builder.AppendFormat(StringTable.GetString(1522873104), text);
    }
}
