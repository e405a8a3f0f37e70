/// <summary>
/// Keeps the raw text of an SSFILL command and writes it back unchanged; executing it has no
/// effect.
/// </summary>
internal sealed class TextValue : NumericFormatBase
{
    /// <summary>
    /// Gets the command name.
    /// </summary>
    public override string GetName()
    {
        return "SSFILL";
    }

    private string data = null;

    /// <summary>
    /// Attaches the preceding data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Number of processed bytes</returns>
    public override int IndexOf(string data)
    {
        // Stores the whole string and reports zero processed characters.
        this.data = data;
        return 0;
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        var enc = "{0}";
        // With no stored data the bare command name is emitted instead.
        var data = string.IsNullOrEmpty(this.data) ? "SSFILL" : this.data;
        return string.Format(enc, data);
    }
}
