/// <summary>
/// Reads a scale from a key=value line and applies it to the document's color options. ToString
/// places the scale into a resource template.
/// </summary>
internal sealed class ScaleModifier : NumericFormatBase
{
    private int scale;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803295);
    }

    public int GetScale()
    {
        return scale;
    }

    public void SetScale(int value)
    {
        scale = value;
    }

    public override int IndexOf(string line)
    {
        // Takes the text after the first '='. With no '=', IndexOf returns -1 and the whole
        // trimmed line is parsed; int.Parse throws on text that is not a number.
        string value = line.Substring(line.IndexOf('=') + 1).Trim();
        scale = int.Parse(value);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (scale > 0)
        {
            IColorAdjustment options = state.GetOptions();
            // Red becomes scale/10 and blue moves by the same delta. For scale 15 with red 1.0,
            // delta is 0.5, so red becomes 1.5 and blue gains 0.5.
            float delta = scale / 10f - options.GetRed();
            options.SetRed(options.GetRed() + delta);
            options.SetBlue(options.GetBlue() + delta);
            options = (CadStyleRecord)options.WithFactor((int)state.GetContext().GetFactor());
            state.SetOptions(options);
        }
    }

    public override string ToString()
    {
        string template = ResourceStrings2.GetString(-922803269);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return template.Replace(placeholder, scale.ToString());
    }
}
