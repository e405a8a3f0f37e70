/// <summary>
/// Stores a raw string for the "Zoom" property. IndexOf keeps the whole input unparsed and returns
/// 0, and Accept applies nothing to the document.
/// </summary>
internal sealed class StringValueStyle : NumericFormatBase
{
    private string value;

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "Zoom";
    }

    /// <inheritdoc />
    public override int IndexOf(string value)
    {
        this.value = value;
        return 0;
    }

    /// <inheritdoc />
    public override void Accept(IDocumentState display)
    {
    }

    /// <inheritdoc />
    public override string ToString()
    {
        string format = "Zoom{0}";
        // A null or empty value renders as "ZoomZoom", and a value of "x" renders as "Zoomx".
        object arg = ((!string.IsNullOrEmpty(value)) ? value : "Zoom");
        return string.Format(format, arg);
    }
}
