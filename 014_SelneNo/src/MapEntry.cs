/// <summary>
/// Plain data holder: an int VersionActual and a double VersionUpdated.
/// </summary>
internal sealed class MapEntry
{
    public int VersionActual;

    public double VersionUpdated;
}
