/// <summary>
/// Extends the extra-data step to also read array settings, and reports true regardless of the base
/// result.
/// </summary>
internal class PostLoadInitializer : EntityHandleWriter
{
    protected override bool HasExtraData()
    {
        base.HasExtraData();
        this.ReadArraySettings();
        return true;
    }
}
