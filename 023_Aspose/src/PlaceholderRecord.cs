/// <summary>
/// Empty class with no fields or methods, so its instances carry no data.
/// </summary>
internal sealed class PlaceholderRecord
{
}
