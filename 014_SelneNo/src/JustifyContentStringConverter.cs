/// <summary>
/// Converts the five JustifyContent values to and from StringTable strings, using the same entry
/// for a value in both directions; any other value or text throws ArgumentException.
/// </summary>
internal sealed class JustifyContentStringConverter : EnumConverterBase<Aspose.Css.Model.Type.JustifyContent>
{
    public JustifyContentStringConverter()
    {}

    public override string ToString(Aspose.Css.Model.Type.JustifyContent value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.JustifyContent.FlexStart:
                return StringTable.GetString(1522928148);
            case Aspose.Css.Model.Type.JustifyContent.FlexEnd:
                return StringTable.GetString(1522928135);
            case Aspose.Css.Model.Type.JustifyContent.Center:
                return StringTable.GetString(1522928372);
            case Aspose.Css.Model.Type.JustifyContent.SpaceBetween:
                return StringTable.GetString(1522928379);
            case Aspose.Css.Model.Type.JustifyContent.SpaceAround:
                return StringTable.GetString(1522928343);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Lowercases the text with the current culture and compares it exactly against each entry, so
    /// the method never returns false: unmatched text throws, and null text fails in ToLower. A
    /// ToString result parses back only if its entry equals its own lowercase form.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.JustifyContent value)
    {
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522928148))
        {
            value = Aspose.Css.Model.Type.JustifyContent.FlexStart;
            return true;
        }
        else if (lowered == StringTable.GetString(1522928135))
        {
            value = Aspose.Css.Model.Type.JustifyContent.FlexEnd;
            return true;
        }
        else if (lowered == StringTable.GetString(1522928372))
        {
            value = Aspose.Css.Model.Type.JustifyContent.Center;
            return true;
        }
        else if (lowered == StringTable.GetString(1522928379))
        {
            value = Aspose.Css.Model.Type.JustifyContent.SpaceBetween;
            return true;
        }
        else if (lowered == StringTable.GetString(1522928343))
        {
            value = Aspose.Css.Model.Type.JustifyContent.SpaceAround;
            return true;
        }
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}
