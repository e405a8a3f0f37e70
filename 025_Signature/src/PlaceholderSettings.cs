/// <summary>
/// Declares no members, so its instances hold no state.
/// </summary>
internal sealed class PlaceholderSettings
{
}
