/// <summary>
/// Item with a title and a description.
/// </summary>
internal interface ITitledItem
{
    /// <summary>
    /// Gets the title.
    /// </summary>
    string GetTitle();

    /// <summary>
    /// Sets the title.
    /// </summary>
    void SetTitle3(string p0);

    /// <summary>
    /// Gets the description.
    /// </summary>
    string GetDescription();

    /// <summary>
    /// Sets the description.
    /// </summary>
    void SetDescription(string p0);
}
