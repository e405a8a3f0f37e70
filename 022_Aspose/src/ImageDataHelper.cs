/// <summary>
/// Adds no members; it only gives FilterBase2 a sealed concrete type.
/// </summary>
internal sealed class ImageDataHelper : FilterBase2
{
}
