using Aspose.Css.Model.Type;

/// <summary>
/// Converts a WhiteSpace to a string and vice versa.
/// </summary>
internal sealed class WhiteSpaceConverter : EnumConverterBase<WhiteSpace>
{
    /// <summary>
    /// Converts a enum value to a string.
    /// </summary>
    /// <param name="val">The enum value.</param>
    /// <returns>A string equivalent to a enum value. If no equivalent is found, an exception is thrown.</returns>
    public override string ToString(WhiteSpace val)
    {
        switch (val)
        {
            case WhiteSpace.Normal:
                return "normal";
            case WhiteSpace.Pre:
                return "pre";
            case WhiteSpace.Nowrap:
                return "nowrap";
            case WhiteSpace.PreWrap:
                return "pre-wrap";
            case WhiteSpace.PreLine:
                return "pre-line";
        }
        throw new System.ArgumentException("Undefined value.");
    }

    /// <summary>
    /// Converts a string into enum value.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="val">The enum value.</param>
    /// <returns>True if the conversion is succeeded; otherwise an exception is thrown.</returns>
    public override bool TryParse(string str, out WhiteSpace val)
    {
        string value = str.ToLower();
        if (value == "normal")
        {
            val = WhiteSpace.Normal;
            return true;
        }

        if (value == "pre")
        {
            val = WhiteSpace.Pre;
            return true;
        }

        if (value == "nowrap")
        {
            val = WhiteSpace.Nowrap;
            return true;
        }

        if (value == "pre-wrap")
        {
            val = WhiteSpace.PreWrap;
            return true;
        }

        if (value == "pre-line")
        {
            val = WhiteSpace.PreLine;
            return true;
        }
        throw new System.ArgumentException("Undefined value.");
    }
}
