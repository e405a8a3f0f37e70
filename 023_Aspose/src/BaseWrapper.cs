/// <summary>
/// Abstract ReadContext that can be built from either a parent ReadContext or an ActionContext.
/// </summary>
internal abstract class BaseWrapper : ReadContext
{
    protected BaseWrapper(ReadContext parent) : base(parent)
    {
    }

    protected BaseWrapper(ActionContext context) : base(context)
    {
    }
}
