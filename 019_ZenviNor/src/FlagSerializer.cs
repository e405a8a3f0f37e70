/// <summary>
/// After the inherited fields, reads one trailing bit and discards it.
/// </summary>
internal class FlagSerializer:XRecordCloning
{
    protected override void ReadTrailingFields()
    {
         ReadBit();
    }
}
