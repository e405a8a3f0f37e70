/// <summary>
/// Converts <b>speak-numeral</b> property values to the actual type and back.
/// </summary>
internal sealed class SpeakNumeralConverter : EnumConverterBase<global::Aspose.Css.Model.Type.SpeakNumeral>
{
    #region SerializationMethods
    #pragma warning restore 1591
    /// <summary>
    /// Continuous and Digits each map to one StringTable key, the same key TryParse tests, so
    /// serialized text parses back to its member.
    /// </summary>
    public override string ToString(global::Aspose.Css.Model.Type.SpeakNumeral value)
    {
        switch (value)
        {
            case global::Aspose.Css.Model.Type.SpeakNumeral.Continuous:
                return StringTable.GetString(1522938208);
            case global::Aspose.Css.Model.Type.SpeakNumeral.Digits:
                return StringTable.GetString(1522939579);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out global::Aspose.Css.Model.Type.SpeakNumeral value)
    {
        // The text is lowered with the current culture before the two equality checks; a null text
        // throws here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522938208))
        {
            value = global::Aspose.Css.Model.Type.SpeakNumeral.Continuous; return true;
        }
        if (lowered == StringTable.GetString(1522939579))
        {
            value = global::Aspose.Css.Model.Type.SpeakNumeral.Digits; return true;
        }
        // Unmatched text throws with a different message key from the one ToString uses, so this
        // method only ever returns true.
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
    #pragma warning restore 1591
    #endregion serializationMethods
}
