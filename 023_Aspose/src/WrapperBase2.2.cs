/// <summary>
/// Abstract ReadContext subclass whose constructor only passes the context to its base.
/// </summary>
internal abstract class WrapperBase2 : ReadContext
{
    internal WrapperBase2(ReadContext context) : base(context)
    {
    }
}
