/// <summary>
/// Validates strings whose numeric value must not be negative.
/// </summary>
internal sealed class NumericStringValidator : DoubleValueConverter
{
    /// <summary>
    /// Validates the specified string.
    /// </summary>
    /// <param name="value">
    /// The string to validate.
    /// </param>
    /// <returns>
    /// <see langword="true" /> if the source string was valid; otherwise, <see langword="false" />.
    /// </returns>
    internal override bool IsValidName(string value)
    {
        // The base check runs first because GetValue only reflects a string the base converter has
        // accepted.
        if (!base.IsValidName(value))
        {
            return false;
        }

        // Zero passes; only values strictly below zero are rejected.
        if (GetValue() < 0.0)
        {
            return false;
        }

        return true;
    }
}
