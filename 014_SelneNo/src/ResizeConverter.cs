/// <summary>
/// Converts the four Resize members to and from keyword strings held in the string table. Both
/// directions read the same four entries, so a new member must be added to both methods.
/// </summary>
internal sealed class ResizeConverter : EnumConverterBase<Aspose.Css.Model.Type.Resize> {
    public ResizeConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.Resize value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.Resize.None:
                return StringTable.GetString(1522926715);

            case Aspose.Css.Model.Type.Resize.Both:
                return StringTable.GetString(1522926669);

            case Aspose.Css.Model.Type.Resize.Horizontal:
                return StringTable.GetString(1522939488);

            case Aspose.Css.Model.Type.Resize.Vertical:
                return StringTable.GetString(1522939475);

            default:
                // Values outside the four named members, such as a cast integer, throw
                // ArgumentException instead of returning a string.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Matching ignores case because the input is lowered first. Text that matches nothing
    /// returns false, and null text throws on ToLower.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.Resize result)
    {
        // Comparisons use exact equality after lowering, so surrounding spaces make a match fail.
        string value = text.ToLower();
        if (value == StringTable.GetString(1522926715))
        {
            result = Aspose.Css.Model.Type.Resize.None;
            return true;
        }

        if (value == StringTable.GetString(1522926669))
        {
            result = Aspose.Css.Model.Type.Resize.Both;
            return true;
        }

        if (value == StringTable.GetString(1522939488))
        {
            result = Aspose.Css.Model.Type.Resize.Horizontal;
            return true;
        }

        if (value == StringTable.GetString(1522939475))
        {
            result = Aspose.Css.Model.Type.Resize.Vertical;
            return true;
        }

        // The out value is set to the enum's default even on failure, as C# requires for out
        // parameters.
        result = default(Aspose.Css.Model.Type.Resize);
        return false;
    }
}
