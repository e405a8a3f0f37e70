using System;
using Aspose.Css.Model.Type;

/// <summary>
/// Converts 'text-justify' values to and from strings.
/// </summary>
internal sealed class TextJustifyConverter : EnumConverterBase<TextJustify>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TextJustifyConverter"/> class.
    /// </summary>
    public TextJustifyConverter()
    {
    }

    /// <summary>
    /// Converts value of 'text-justify' attribute to its string representation.
    /// </summary>
    /// <param name="value">Value of 'text-justify' attribute to convert</param>
    /// <returns>String representation of specified value</returns>
    public override string ToString(TextJustify value)
    {
        // Each value maps to the same string that TryParse accepts, so output parses back to the
        // same value.
        switch (value)
        {
            case TextJustify.Auto:
                return StringTable.GetString(1522926965);
            case TextJustify.None:
                return StringTable.GetString(1522926715);

            case TextJustify.InterWord:
                return StringTable.GetString(1522938671);
            case TextJustify.InterIdeograph:
                return StringTable.GetString(1522938654);
            case TextJustify.InterCluster:
                return StringTable.GetString(1522938868);
            case TextJustify.Distribute:
                return StringTable.GetString(1522938848);
            case TextJustify.Kashida:
                return StringTable.GetString(1522938835);

            // Values outside the listed members throw instead of returning a string.
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Parses string value and convert it to 'text-justify' attribute's value
    /// </summary>
    /// <param name="source">String to process</param>
    /// <param name="result">Converted text-justify attribute value</param>
    /// <returns>true if attribute's value was parsed successfully; an exception is thrown otherwise</returns>
    public override bool TryParse(string source, out TextJustify result)
    {
        // Matching ignores case by lowering the input; a null source throws here.
        var k = source.ToLower();

        if (k == StringTable.GetString(1522926965))
        {
            result = TextJustify.Auto;
            return true;
        }

        if (k == StringTable.GetString(1522926715))
        {
            result = TextJustify.None;
            return true;
        }

        if (k == StringTable.GetString(1522938671))
        {
            result = TextJustify.InterWord;
            return true;
        }

        if (k == StringTable.GetString(1522938654))
        {
            result = TextJustify.InterIdeograph;
            return true;
        }

        if (k == StringTable.GetString(1522938868))
        {
            result = TextJustify.InterCluster;
            return true;
        }

        if (k == StringTable.GetString(1522938848))
        {
            result = TextJustify.Distribute;
            return true;
        }

        if (k == StringTable.GetString(1522938835))
        {
            result = TextJustify.Kashida;
            return true;
        }

        // Despite the Try name, an unknown string throws rather than returning false, so the
        // method never returns false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
