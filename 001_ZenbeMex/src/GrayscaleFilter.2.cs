/// <summary>
/// Replaces a color with gray channels equal to 0.299·red + 0.587·green + 0.114·blue, truncated,
/// and keeps dicf(); for example, (255, 0, 0) gives 76. ApplyStyle sends a formatted string to the
/// loader's efsk.
/// </summary>
internal sealed class GrayscaleFilter : KeyedOperand
{
    public GrayscaleFilter()
      : base()
    {
    }

    public override ColorValue2 Transform(ColorValue2 color)
    {
        double num = 0.299 * (double)color.GetRed() + 0.587 * (double)color.GetGreen() + 0.114 * (double)color.GetBlue();
        return new ColorValue2(color.dicf(), (int)num, (int)num, (int)num);
    }

    public override IParagraphLayout Clone() => new GrayscaleFilter();

    public override void ApplyStyle(string name, IDocumentContext2 context)
    {
        context.GetLoader().efsk(string.Format(StringTable2.Lookup(-2076800250), (object)name));
    }

    public override BlendMode GetLayout() => BlendMode.Grayscale;
}
