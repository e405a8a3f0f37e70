/*
 * Holds rendering options as get/set pairs with defaults: fill color White, fill and stroke
 * enabled, and an empty font name array. The clip path, font provider, pattern and user data start
 * as null.
 */
using SelneNo;

[Label]
internal sealed class RenderOptions3
{
    private object userData;
    private CodePage2 fontProvider;
    private CharsetId pattern;
    private ClipPath clipPath;
    private Color fillColor = Color.White;
    private bool fillEnabled = true;
    private bool strokeEnabled = true;
    /// <summary>
    /// Starts as an empty array rather than null, so code that iterates the font names works before
    /// SetFontNames is called.
    /// </summary>
    private string[] fontNames = new string[0];

    public RenderOptions3()
    {
    }

    public ClipPath GetClipPath()
    {
        return clipPath;
    }

    public void SetClipPath(ClipPath value)
    {
        clipPath = value;
    }

    public void SetFontNames(string[] value)
    {
        // The array is stored as given, so later changes to it show through GetFontNames.
        fontNames = value;
    }

    public string[] GetFontNames()
    {
        return fontNames;
    }

    public CodePage2 GetFontProvider()
    {
        return fontProvider;
    }

    public void SetFontProvider(CodePage2 value)
    {
        fontProvider = value;
    }

    public CharsetId GetPattern()
    {
        return pattern;
    }

    public void SetPattern(CharsetId value)
    {
        pattern = value;
    }

    public Color GetFillColor()
    {
        return fillColor;
    }

    public void SetFillColor(Color value)
    {
        fillColor = value;
    }

    /// <summary>
    /// User data is reachable only from inside the assembly.
    /// </summary>
    internal object GetUserData()
    {
        return userData;
    }

    internal void SetUserData(object value)
    {
        userData = value;
    }

    public bool GetFillEnabled()
    {
        return fillEnabled;
    }

    public void SetFillEnabled(bool value)
    {
        fillEnabled = value;
    }

    public bool GetStrokeEnabled()
    {
        return strokeEnabled;
    }

    public void SetStrokeEnabled(bool value)
    {
        strokeEnabled = value;
    }
}
