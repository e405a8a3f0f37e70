/// <summary>
/// Converts between the four Fit values and their keyword strings, using the same four table
/// strings in both directions. ToString throws ArgumentException for any value outside the four.
/// TryParse lowercases the input by the current culture's rules and compares it with each keyword
/// in turn, so matching ignores case. A match sets result and returns true, and no match throws
/// ArgumentException, so it never returns false. A null text throws from ToLower.
/// </summary>
internal sealed class FitConverter : EnumConverterBase<Aspose.Css.Model.Type.Fit>
{
    public FitConverter()
    {
    }
    public override string ToString(Aspose.Css.Model.Type.Fit value)
    {
        switch (value)
        {
        case Aspose.Css.Model.Type.Fit.Fill:
            return StringTable.GetString(1522926272);
        case Aspose.Css.Model.Type.Fit.Hidden:
            return StringTable.GetString(1522927486);
        case Aspose.Css.Model.Type.Fit.Meet:
            return StringTable.GetString(1522926261);
        case Aspose.Css.Model.Type.Fit.Slice:
            return StringTable.GetString(1522926270);
        default:
            throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string text, out Aspose.Css.Model.Type.Fit result)
    {
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522926272))
        {
            result = Aspose.Css.Model.Type.Fit.Fill;
            return true;
        }
        if (lowered == StringTable.GetString(1522927486))
        {
            result = Aspose.Css.Model.Type.Fit.Hidden;
            return true;
        }
        if (lowered == StringTable.GetString(1522926261))
        {
            result = Aspose.Css.Model.Type.Fit.Meet;
            return true;
        }
        if (lowered == StringTable.GetString(1522926270))
        {
            result = Aspose.Css.Model.Type.Fit.Slice;
            return true;
        }
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}
