/// <summary>
/// Adds no members; it only gives PixelConverterBase a sealed concrete type.
/// </summary>
internal sealed class ReaderPlaceholder : PixelConverterBase
{
}
