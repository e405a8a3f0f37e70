/// <summary>
/// Represents a field that holds a single number.
/// </summary>
internal sealed class SingleValueField : NumericFormatBase
{
    /// <summary>
    /// The value.
    /// </summary>
    private float number;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797588);
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public float GetValue()
    {
        return number;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public void SetValue(float value)
    {
        number = value;
    }

    /// <inheritdoc/>
    public override int IndexOf(string value)
    {
        // Two leading characters and one trailing character are dropped before parsing. For
        // example, "ab1.5)" parses as 1.5. Text shorter than three characters throws.
        value = value.Substring(2, value.Length - 1 - 2);
        number = float.Parse(value, DefaultFormat);

        return 0;
    }

    /// <inheritdoc/>
    public override void Accept(IDocumentState writer)
    {
        // The value is divided by ten before it is handed to the writer context.
        writer.GetContext().__n2acfad417c8c4764592105a1(LayoutMath.DivideByTen(number));
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // The value is printed with two decimal places inside the resource template.
        return TextSeparator + ResourceStrings2.GetString(-922797582).Replace(ResourceStrings2.GetString(-923331296), number.ToString(TwoDigitFormat));
    }
}
