/// <summary>
/// A format option whose display name falls back to a fixed resource string when none was assigned.
/// </summary>
internal sealed class TitleOption : NumericFormatBase
{
    /// <summary>
    /// The assigned name.
    /// </summary>
    private string name;

    /// <summary>
    /// Gets the default name.
    /// </summary>
    /// <returns>The default name.</returns>
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800900);
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="newName">The new name.</param>
    /// <returns>0.</returns>
    public override int IndexOf(string newName)
    {
        // Stores the name and always reports index 0.
        this.name = newName;
        return 0;
    }

    /// <summary>
    /// Accepts the document state.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        string displayText = ResourceStrings2.GetString(-922801591);
        // A null or empty assigned name shows the same text as GetName; the format string is
        // shared with the other option classes.
        return string.Format(displayText, !string.IsNullOrEmpty(this.name) ? this.name : ResourceStrings2.GetString(-922800900));
    }
}
