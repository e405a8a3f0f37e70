/// <summary>
/// Text style applier whose WriteTextWidth override does nothing, so it writes no width.
/// </summary>
internal sealed class NoOpInitializer : TextStyleApplier
{
    protected override void WriteTextWidth()
    {
    }
}
