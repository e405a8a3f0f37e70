/*
 * Maps the five TextDecorationSkip values to keyword strings from StringTable and back. Both
 * directions use the same StringTable entry for each value, so changing one key affects formatting
 * and parsing alike. In ToString, any value outside the five throws ArgumentException.
 */
using System;
using Aspose.Css.Model.Type;

/// <summary>
/// TextDecorationSkipQuavalior class.
/// </summary>
internal sealed class TextDecorationSkipConverter : EnumConverterBase<TextDecorationSkip>
{
    /// <summary>
    /// Value as string.
    /// </summary>
    /// <param name="value">Enum value.</param>
    /// <returns>Value as string.</returns>
    public override string ToString(TextDecorationSkip value)
    {
        switch (value)
        {
                case TextDecorationSkip.None:
                    return StringTable.GetString(1522926715);
                case TextDecorationSkip.Objects:
                    return StringTable.GetString(1522938084);
                case TextDecorationSkip.Spaces:
                    return StringTable.GetString(1522938090);
                case TextDecorationSkip.Ink:
                    return StringTable.GetString(1522938073);
                case TextDecorationSkip.Edges:
                    return StringTable.GetString(1522938051);
                default:
                    throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Get value from string.
    /// </summary>
    /// <param name="stringValue">string value.</param>
    /// <param name="result">Output enum value.</param>
    /// <returns>true if parsed ok.</returns>
    public override bool TryParse(string stringValue, out TextDecorationSkip result)
    {
        // Lowercasing with the current culture makes the input's case irrelevant, but the input is
        // compared against the table text exactly as stored. A null string throws
        // NullReferenceException here.
        string lowered = stringValue.ToLower();
        if (lowered == StringTable.GetString(1522926715))
        {
            result = TextDecorationSkip.None;
            return true;
        }

        if (lowered == StringTable.GetString(1522938084))
        {
            result = TextDecorationSkip.Objects;
            return true;
        }

        if (lowered == StringTable.GetString(1522938090))
        {
            result = TextDecorationSkip.Spaces;
            return true;
        }

        if (lowered == StringTable.GetString(1522938073))
        {
            result = TextDecorationSkip.Ink;
            return true;
        }

        if (lowered == StringTable.GetString(1522938051))
        {
            result = TextDecorationSkip.Edges;
            return true;
        }

        // When nothing matches, this throws ArgumentException instead of returning false, so the
        // method never returns false and callers must catch the exception to handle unknown input.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
