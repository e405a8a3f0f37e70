using SelneNo;

/// <summary>
/// Holds the settings of a font: name, italic flag, size and weight.
/// </summary>
internal sealed class FontSettings
{
    /// <summary>Name of the font</summary>
    private string fontName;

    /// <summary>Indicates whether the font is italic.</summary>
    private bool isItalic;

    /// <summary>Character height in world units</summary>
    private float fontSize;

    /// <summary>Font weight; values above 600 indicate bold.</summary>
    private int fontWeight;

    /// <summary>
    /// Gets name of the font
    /// </summary>
    public string GetFontName()
    {
        return this.fontName;
    }

    /// <summary>
    /// Sets name of the font
    /// </summary>
    public void SetFontName(string value)
    {
        this.fontName = value;
    }

    /// <summary>
    /// Checks whether the font is italic.
    /// </summary>
    public bool IsItalic()
    {
        return this.isItalic;
    }

    /// <summary>
    /// Sets whether the font is italic.
    /// </summary>
    public void SetItalic(bool value)
    {
        this.isItalic = value;
    }

    /// <summary>
    /// Gets character height in world units
    /// </summary>
    public float GetSize()
    {
        return this.fontSize;
    }

    /// <summary>
    /// Sets character height in world units
    /// </summary>
    public void SetSize(float value)
    {
        this.fontSize = value;
    }

    /// <summary>
    /// Gets the font weight; values above 600 indicate bold.
    /// </summary>
    public int GetWeight()
    {
        return this.fontWeight;
    }

    /// <summary>
    /// Sets the font weight; values above 600 indicate bold.
    /// </summary>
    public void SetWeight(int value)
    {
        this.fontWeight = value;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    public override string ToString()
    {
        // The text form is built by ObjectFormatter from this instance, not by hand.
        return ObjectFormatter.Describe<FontSettings>(this);
    }

    /// <summary>
    /// Returns new instance of the <see cref="Font"/> class.
    /// </summary>
    public Font CreateFont()
    {
        // Starts from no style bits so that bold can be OR-ed in next; italic and bold combine,
        // e.g. italic at weight 700 gives Italic | Bold.
        var fontStyle = this.IsItalic() == true ? FontStyle.Italic : 0;
        // The bound is strict: weight 600 stays regular and 601 or more turns bold, so semibold
        // values such as 600 are not drawn bold.
        if (this.GetWeight() > 600)
        {
            fontStyle |= FontStyle.Bold;
        }

        // GraphicsUnit.World makes the size a height in world units rather than points, so the
        // drawn text scales with any transform on the graphics.
        return new Font(this.GetFontName(), this.GetSize(), fontStyle, GraphicsUnit.World);
    }
}
