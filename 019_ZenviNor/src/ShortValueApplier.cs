/// <summary>
/// Writes view-mode shorts as small ints, and its boolean override does nothing.
/// </summary>
internal sealed class ShortValueApplier : ShortValueWriter
{
    protected override void WriteViewMode(short value)
    { WriteSmallInt(value); }

    protected override void __nccde09506abbd94b9826e0ee(bool obsolete)
    { }
}
