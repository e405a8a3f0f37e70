/// <summary>
/// Command that holds a numeric code read from its tag.
/// </summary>
internal sealed class IndexedCode : NumericFormatBase
{
    /// <summary>
    /// -1 means no code has been parsed yet.
    /// </summary>
    private int code = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:IndexedCode"/> class.
    /// </summary>
    public IndexedCode()
    {
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802914);
    }

    public int GetCode()
    {
        return this.code;
    }

    public void SetCode(int value)
    {
        this.code = value;
    }

    /// <summary>
    /// Parses the code from the tag.
    /// </summary>
    /// <param name="tag">The tag; its code starts at the third character and the last character is skipped.</param>
    /// <returns>Always 0.</returns>
    public override int IndexOf(string tag)
    {
        // Drops the first two and the last character, so a tag shorter than 3 characters throws
        // and non-numeric content throws FormatException.
        this.code = int.Parse(tag.Substring(2, tag.Length - 1 - 2));
        return 0;
    }

    /// <summary>
    /// Applies the color map of the code to the document state.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
        // Only codes -3, 1 and 3 change the shading; any other code leaves the state as it is.
        if (this.code == -3 || this.code == 1 || this.code == 3)
        {
            ShadingState shading = ColorMapCodec.CreateColorMap(this.code);
            state.SetShading(shading);
        }
    }

    /// <summary>
    /// Used to print in debug mode.
    /// </summary>
    /// <returns>The to string</returns>
    public override string ToString()
    {
        // The placeholder in the format string is replaced with the parsed code.
        return TextSeparator + ResourceStrings2.GetString(-922802460).Replace(ResourceStrings2.GetString(-923331296), this.code.ToString());
    }
}
