/// <summary>
/// Converts <b>overflow</b> property values to the actual type and back.
/// </summary>
internal sealed class OverflowConverter : EnumConverterBase<global::Aspose.Css.Model.Type.Overflow>
{
    #region SerializationMethods
    #pragma warning restore 1591
    /// <summary>
    /// Each of the four overflow members maps to its own StringTable key. TryParse tests the same
    /// four keys, so text produced here parses back to the same member.
    /// </summary>
    public override string ToString(global::Aspose.Css.Model.Type.Overflow value)
    {
        switch (value)
        {
            case global::Aspose.Css.Model.Type.Overflow.Auto:
                return StringTable.GetString(1522926965);
            case global::Aspose.Css.Model.Type.Overflow.Hidden:
                return StringTable.GetString(1522927486);
            case global::Aspose.Css.Model.Type.Overflow.Scroll:
                return StringTable.GetString(1522926635);
            case global::Aspose.Css.Model.Type.Overflow.Visible:
                return StringTable.GetString(1522926728);
            default:
                // Any value outside the four named members, such as an integer cast to Overflow,
                // ends here with an ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out global::Aspose.Css.Model.Type.Overflow value)
    {
        // ToLower uses the current culture, and the comparisons below run against the lowered
        // text; a null text throws a NullReferenceException here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522926965))
        {
            value = global::Aspose.Css.Model.Type.Overflow.Auto; return true;
        }
        if (lowered == StringTable.GetString(1522927486))
        {
            value = global::Aspose.Css.Model.Type.Overflow.Hidden; return true;
        }
        if (lowered == StringTable.GetString(1522926635))
        {
            value = global::Aspose.Css.Model.Type.Overflow.Scroll; return true;
        }
        if (lowered == StringTable.GetString(1522926728))
        {
            value = global::Aspose.Css.Model.Type.Overflow.Visible; return true;
        }
        // Text matching none of the four keys reaches this throw, so the method returns true or
        // throws and never returns false.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
    #pragma warning restore 1591
    #endregion serializationMethods
}
