/// <summary>
/// A named value.
/// </summary>
internal sealed class NamedValue3 : NumericFormatBase
{
    /// <summary>
    /// The name.
    /// </summary>
    private string name;

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string GetName() => ResourceStrings2.GetString(-922800720);

    /// <summary>
    /// Stores the given name.
    /// </summary>
    /// <param name="str">The str<see cref="string"/>.</param>
    /// <returns>The <see cref="int"/>.</returns>
    public override int IndexOf(string str)
    {
        this.name = str;
        return 0;
    }

    /// <summary>
    /// Accepts the document state.
    /// </summary>
    /// <param name="state">The state<see cref="IDocumentState"/>.</param>
    public override void Accept(IDocumentState state)
    {
        // do nothing
    }

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => string.Format(ResourceStrings2.GetString(-922801591), !string.IsNullOrEmpty(this.name) ? this.name : ResourceStrings2.GetString(-922800720));
}
