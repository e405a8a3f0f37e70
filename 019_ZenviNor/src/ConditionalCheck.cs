/// <summary>
/// Reads one bit for the handle section and discards it.
/// </summary>
internal class ConditionalCheck : ObjectDataReader2
{
    protected override void ReadHandles()
    {
        _ = ReadBit();
    }
}
