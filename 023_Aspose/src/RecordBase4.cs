/// <summary>
/// An abstract Layer that adds nothing; subclasses pass a HandleSource to Layer's constructor.
/// </summary>
internal abstract class RecordBase4 : Layer
{
    protected RecordBase4(HandleSource d)
        : base(d)
    {
    }
}
