/// <summary>
/// Abstract BoxRecord layer with only an empty and a copying constructor.
/// </summary>
internal abstract class BaseRecord : BoxRecord
{
    internal BaseRecord()
    {
    }
    protected BaseRecord(BoxRecord source)
        : base(source)
    {
    }
}
