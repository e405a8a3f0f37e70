/// <summary>
/// Passes the cast record's value to jam on the drawing state's jru() object.
/// </summary>
internal sealed class ItemWriter2 : ItemWriterBase
{
    public ItemWriter2()
    {
    }

    internal override void WriteItem(FileHeader3 d, DrawingState v)
    {
        var record = (I6)d;
        v.jru().jam(record.d());
    }
}
