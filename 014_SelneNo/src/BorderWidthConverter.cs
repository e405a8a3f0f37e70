/// <summary>
/// Converts between the three BorderWidth members (Medium, Thick, Thin) and their keyword strings,
/// with both directions reading the same three StringTable entries. ToString throws
/// ArgumentException for any other value. TryParse lowercases its input before comparing, so a
/// string produced by ToString parses back only if the table entry is itself lowercase.
/// </summary>
internal sealed class BorderWidthConverter : EnumConverterBase<global::Aspose.Css.Model.Type.BorderWidth>
{
    public BorderWidthConverter()
        : base()
    {
    }

    public override string ToString(global::Aspose.Css.Model.Type.BorderWidth @enum)
    {
        // Each named member returns a fixed table entry, and any other value, such as an integer
        // cast to the enum, reaches the default branch.
        switch (@enum)
        {
            case Aspose.Css.Model.Type.BorderWidth.Medium:
                return StringTable.GetString(1522928250);
            case Aspose.Css.Model.Type.BorderWidth.Thick:
                return StringTable.GetString(1522927515);
            case Aspose.Css.Model.Type.BorderWidth.Thin:
                return StringTable.GetString(1522927503);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Matching ignores case through ToLower, which uses the current culture. A null value throws,
    /// and an unknown keyword returns false.
    /// </summary>
    public override bool TryParse(string value, out global::Aspose.Css.Model.Type.BorderWidth @enum)
    {
        string lowered = value.ToLower();
        if (lowered == StringTable.GetString(1522928250))
        {
            @enum = global::Aspose.Css.Model.Type.BorderWidth.Medium;
            return true;
        }

        if (lowered == StringTable.GetString(1522927515))
        {
            @enum = global::Aspose.Css.Model.Type.BorderWidth.Thick;
            return true;
        }

        if (lowered == StringTable.GetString(1522927503))
        {
            @enum = global::Aspose.Css.Model.Type.BorderWidth.Thin;
            return true;
        }

        // The out parameter must be assigned on every path, so a failed match sets the enum's zero
        // value and callers must check the return value first.
        @enum = default(global::Aspose.Css.Model.Type.BorderWidth);
        return false;
    }
}
