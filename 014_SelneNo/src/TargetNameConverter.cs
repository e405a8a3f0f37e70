/// <summary>
/// Converts <b>target-name</b> property values to the actual type and back.
/// </summary>
internal sealed class TargetNameConverter : EnumConverterBase<global::Aspose.Css.Model.Type.TargetName>
{
    #region SerializationMethods
    #pragma warning restore 1591
    /// <summary>
    /// Each of the five members maps to its own StringTable key. TryParse checks the same keys in
    /// the same order (Current, Root, Parent, New, Modal), so every output of this method parses
    /// back to its member.
    /// </summary>
    public override string ToString(global::Aspose.Css.Model.Type.TargetName value)
    {
        switch (value)
        {
            case global::Aspose.Css.Model.Type.TargetName.Current:
                return StringTable.GetString(1522938128);
            case global::Aspose.Css.Model.Type.TargetName.Root:
                return StringTable.GetString(1522938118);
            case global::Aspose.Css.Model.Type.TargetName.Parent:
                return StringTable.GetString(1522938123);
            case global::Aspose.Css.Model.Type.TargetName.New:
                return StringTable.GetString(1522938366);
            case global::Aspose.Css.Model.Type.TargetName.Modal:
                return StringTable.GetString(1522938336);
            default:
                // Values outside the five members, for example an integer cast to TargetName,
                // throw an ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out global::Aspose.Css.Model.Type.TargetName value)
    {
        // The text is lowered with the current culture before the equality checks; a null text
        // throws a NullReferenceException here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522938128))
        {
            value = global::Aspose.Css.Model.Type.TargetName.Current; return true;
        }
        if (lowered == StringTable.GetString(1522938118))
        {
            value = global::Aspose.Css.Model.Type.TargetName.Root; return true;
        }
        if (lowered == StringTable.GetString(1522938123))
        {
            value = global::Aspose.Css.Model.Type.TargetName.Parent; return true;
        }
        if (lowered == StringTable.GetString(1522938366))
        {
            value = global::Aspose.Css.Model.Type.TargetName.New; return true;
        }
        if (lowered == StringTable.GetString(1522938336))
        {
            value = global::Aspose.Css.Model.Type.TargetName.Modal; return true;
        }
        // When none of the five keys match, this throw ends the call, so callers get an exception
        // rather than a false result.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
    #pragma warning restore 1591
    #endregion serializationMethods
}
