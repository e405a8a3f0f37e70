/// <summary>
/// Reads the prefix by consuming a count from the stream, then discards that count.
/// </summary>
internal sealed class DeferredStep : SpatialFilterObject
{
    protected override void ReadPrefix()
    {
        var count = this.ReadCount();
        return;
    }
}
