/// <summary>
/// Runs the base extra-data check, then reads array settings, and always reports that extra data is
/// present.
/// </summary>
internal sealed class FinalizingStep : ScaleCommand
{
    protected override bool HasExtraData()
    {
        base.HasExtraData();
        ReadArraySettings();
        return true;
    }
}
