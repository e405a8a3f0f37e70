/// <summary>
/// Shorthand padding property that expands its one to four values into four longhand entries,
/// written to the file sink.
/// </summary>
internal sealed class PaddingProperty : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513588);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Padding;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(
        StyleResolver stm,
        IFileSink head,
        IValueAccessor value,
        bool legacy)
    {
        System.Collections.Generic.IList<IValueAccessor> values = ChildCollector.bwvk(value);
        // Pads the list to four entries: one value a gives a,a,a,a; two values a,b give a,b,a,b;
        // three values a,b,c give a,b,c,b. Four values are kept as they are.
        switch (values.Count)
        {
            case 1:
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                values.Add(values[1]);
                break;
        }
        // A fifth value is reported as the error, so five or more values never reach the writes
        // below.
        if (values.Count > 4)
            throw duht(values[4]);
        head.WriteFile(ResourceStrings2.GetString(-923513570), values[0], legacy);
        head.WriteFile(ResourceStrings2.GetString(-923513108), values[1], legacy);
        // The third key is the same one PaddingBottomProperty returns as its keyword, so values[2]
        // goes to that longhand.
        head.WriteFile(ResourceStrings2.GetString(-923513096), values[2], legacy);
        head.WriteFile(ResourceStrings2.GetString(-923513133), values[3], legacy);
    }
}
