/// <summary>
/// Mutable holder pairing a scale factor with a bounds box.
/// </summary>
internal sealed class ScaledEntry
{
    public double Scale;
    public BoundsBox Bounds;

    public ScaledEntry()
    {
    }
}
