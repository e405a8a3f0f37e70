/// <summary>
/// Supplies elements as an IHost through a single getter.
/// </summary>
internal interface IElementSource
{
    IHost GetElements();
}
