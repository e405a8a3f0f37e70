/// <summary>
/// Writes the shape count as a small int; the bool override is empty.
/// </summary>
internal sealed class ShortRecord : LinetypeShapeTable
{
    protected override void WriteShapeCount(short value)
    {
        this.WriteSmallInt(value);
    }

    protected override void __nccde09506abbd94b9826e0ee(bool value)
    {
    }
}
