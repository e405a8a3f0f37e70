/// <summary>
/// Record2 subtype built either empty or from a prototype record.
/// </summary>
internal abstract class WrapperBase : Record2
{
    internal WrapperBase()
    {
    }

    protected WrapperBase(Record2 prototype)
        : base(prototype)
    {
    }
}
