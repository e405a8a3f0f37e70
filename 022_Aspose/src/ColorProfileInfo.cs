/// <summary>
/// Holds a name and two version bytes; the constructor assigns nothing.
/// </summary>
internal sealed class ColorProfileInfo : LoadedObject
{
    private string name;
    private byte majorVersion;
    private byte minorVersion;
    public ColorProfileInfo()
    {
    }
}
