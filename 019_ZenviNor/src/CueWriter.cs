#nullable disable

/// <summary>
/// Writes the cue property as two values, repeating a single value.
/// </summary>
internal sealed class CueWriter : PropertyWriterBase
{
    #region properties

    /// <summary>
    /// Gets the property name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPropertyName() => ResourceStrings2.GetString(-923513984);

    /// <summary>
    /// The property is identified by CssProperty.Cue, and the name above is the text written for
    /// it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetProperty() => CssProperty.Cue;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited() => false;
    #endregion

    #region methods

    /// <summary>
    /// Writes the value as two separate values.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="value">The value.</param>
    /// <param name="quote">if set to <c>true</c> [quote].</param>
    public override void ApplyBorder(StyleResolver context, IFileSink writer, IValueAccessor value, bool quote)
    {
        // More than two values is an error naming the third. A single value is written to both
        // outputs, so "a" becomes "a" and "a".
        var numbers = ChildCollector.SplitChain(value);

        if (numbers.Count > 2)
        {
            throw CharTables.CreateValueError(numbers[2].ToString());
        }

        if (numbers.Count == 1)
        {
            numbers.Add(numbers[0]);
        }

        // The first value always goes to the first name and the second to the second, so order is
        // kept.
        writer.WriteFile(ResourceStrings2.GetString(-923514010), numbers[0], quote);
        writer.WriteFile(ResourceStrings2.GetString(-923513962), numbers[1], quote);
    }
    #endregion
}
