/// <summary>
/// Supplies the delimiters that open and close a DOCTYPE declaration for this labeled element.
/// </summary>
internal sealed class DoctypeDelimiters : LabeledElement
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string __n0d170b82cbaf0676c25f24e8()
    {
        return "<!DOCTYPE";
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetSuffix()
    {
        return ">";
    }
}
