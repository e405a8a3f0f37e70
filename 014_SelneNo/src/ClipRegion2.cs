/// <summary>
/// Holds a clip on/off flag together with a DeltaMode value.
/// </summary>
internal sealed class ClipRegion2
{
    public bool Enabled;

    public DeltaMode Mode;
}
