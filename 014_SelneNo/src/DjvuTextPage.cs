using Newtonsoft.Json;

/// <summary>
/// Represents DJVU page with information that was obtained from the extracted OCR text.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class DjvuTextPage : DjvuPageHolder
{
    /// <summary>
    /// Serialization is opt-in, so only fields marked JsonProperty, like this array, are part of
    /// the saved state.
    /// </summary>
    [JsonProperty]
    private DjvuPageElement[] textItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuTextPage" /> class.
    /// </summary>
    /// <param name="page">The page with parsed OCR text.</param>
    /// <param name="texts">Page text items.</param>
    public DjvuTextPage(SelneNo.FileFormats.Djvu.DjvuPage page, DjvuPageElement[] texts)
        : base(page)
    {
        this.textItems = texts;
    }

    /// <summary>
    /// Gets recognized page text items.
    /// </summary>
    /// <value>
    /// The text items.
    /// </value>
    public DjvuPageElement[] GetTextItems()
    {   
        // The stored array itself is returned, not a copy. Changes made by the caller affect this
        // page.
        var result = this.textItems;
        return result;
    }

    /// <summary>
    /// Sets recognized page text items.
    /// </summary>
    /// <param name="texts">Recognized page text items.</param>
    private void SetTextItems(DjvuPageElement[] texts)
    {
        // This is a reference comparison, so assignment is skipped only when the same array
        // instance is passed.
        if (this.GetTextItems() != texts)
        {
            this.textItems = texts;
        }
    }
}
