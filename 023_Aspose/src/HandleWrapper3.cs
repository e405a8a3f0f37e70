/// <summary>
/// A ClipOnlyObjectHandler that only forwards its source to the base constructor.
/// </summary>
internal sealed class HandleWrapper3 : ClipOnlyObjectHandler
{
    public HandleWrapper3(HandleSource source) : base(source)
    {
    }
}
