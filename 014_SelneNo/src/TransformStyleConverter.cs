using Aspose.Css.Model.Type;

/// <summary>
/// Converts a TransformStyle to a string and vice versa.
/// </summary>
internal sealed class TransformStyleConverter : EnumConverterBase<TransformStyle>
{
    /// <summary>
    /// Converts a enum value to a string.
    /// </summary>
    /// <param name="val">The enum value.</param>
    /// <returns>A string equivalent to a enum value. If no equivalent is found, an exception is thrown.</returns>
    public override string ToString(TransformStyle val)
    {
        switch (val)
        {
            case TransformStyle.Flat:
                return "flat";
            case TransformStyle.Preserve3D:
                return "preserve-3d";
        }
        throw new System.ArgumentException("Undefined value.");
    }

    /// <summary>
    /// Converts a string into enum value.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="val">The enum value.</param>
    /// <returns>True if the conversion is succeeded; otherwise an exception is thrown.</returns>
    public override bool TryParse(string str, out TransformStyle val)
    {
        string value = str.ToLower();
        if (value == "flat")
        {
            val = TransformStyle.Flat;
            return true;
        }

        if (value == "preserve-3d")
        {
            val = TransformStyle.Preserve3D;
            return true;
        }
        throw new System.ArgumentException("Undefined value.");
    }
}
