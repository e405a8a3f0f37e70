/// <summary>
/// Creates a loader object and a Transport.
/// </summary>
internal interface ResourceProviderBase
{
    object CreateLoader();
    Transport CreateStream();
}
