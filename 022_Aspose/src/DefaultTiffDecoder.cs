/// <summary>
/// Default decoder settings for tiff images.
/// </summary>
internal sealed class DefaultTiffDecoder : SettingsBase
{
}
