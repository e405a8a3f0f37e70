/// <summary>
/// Carries a placement, text, font name and text style. Both constructors start Style at the
/// default TextStyle, and the second also sets the other three.
/// </summary>
internal sealed class SignatureAppearance2
{
    public SignatureAppearance2()
    {
        Style = default(TextStyle);
    }

    public SignatureAppearance2(ValidationMode placement, string text, string fontName) : this()
    {
        Placement = placement;
        Text = text;
        FontName = fontName;
    }

    public ValidationMode Placement { get; set; }

    public string Text { get; set; }

    public string FontName { get; set; }

    public TextStyle Style { get; set; }
}
