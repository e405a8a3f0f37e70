/// <summary>
/// Holds text formatting: font name, size, System.Drawing style flags, color and an Alignment2.
/// Each value is read and written through a same-named method pair with no checks, so any value,
/// including a null name or a zero size, is stored as given.
/// </summary>
internal sealed class TextStyle2
{
    private string fontName;
    private float fontSize;
    private System.Drawing.FontStyle fontStyle;
    private System.Drawing.Color color;
    private Alignment2 alignment;
    public string FontName() { return this.fontName; }
    public void FontName(string value) { this.fontName = value; }
    public float FontSize() { return this.fontSize; }
    public void FontSize(float value) { this.fontSize = value; }
    public System.Drawing.FontStyle FontStyle() { return this.fontStyle; }
    public void FontStyle(System.Drawing.FontStyle value) { this.fontStyle = value; }
    public System.Drawing.Color Color() { return this.color; }
    public void Color(System.Drawing.Color value) { this.color = value; }
    public Alignment2 Alignment() { return this.alignment; }
    public void Alignment(Alignment2 value) { this.alignment = value; }
}
