/// <summary>
/// Converts WordWrap values Normal and BreakWord to and from keyword strings, using the same two
/// string table entries in both directions, so ToString output parses back to its value.
/// </summary>
internal sealed class WordWrapConverter : EnumConverterBase<Aspose.Css.Model.Type.WordWrap>
{
    // <inheritdoc/><br />
    public override string ToString(Aspose.Css.Model.Type.WordWrap a)
    {
        switch (a)
        {
            case Aspose.Css.Model.Type.WordWrap.Normal:
                return StringTable.GetString(1522927038);

            case Aspose.Css.Model.Type.WordWrap.BreakWord:
                return StringTable.GetString(1522939280);

            default:
                // Any other value, such as an integer cast to the enum, throws ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    // <inheritdoc/><br />
    public override bool TryParse(string a, out Aspose.Css.Model.Type.WordWrap b)
    {
        // Input is compared lower-cased. A null input throws, and an unmatched keyword
        // returns false.
        string text = a.ToLower();
        if (text == StringTable.GetString(1522927038))
        {
            b = Aspose.Css.Model.Type.WordWrap.Normal;
            return true;
        }
        if (text == StringTable.GetString(1522939280))
        {
            b = Aspose.Css.Model.Type.WordWrap.BreakWord;
            return true;
        }
        // On a miss b is set to the enum default, which callers must ignore when false is
        // returned.
        b = default(Aspose.Css.Model.Type.WordWrap);
        return false;
    }
}
