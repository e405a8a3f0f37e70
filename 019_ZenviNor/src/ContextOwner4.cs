/// <summary>
/// Creates one RecordHandlerBase3 bound to itself at construction and returns that same handler
/// from every GetTarget call.
/// </summary>
internal sealed class ContextOwner4 : NodeVisitor2
{
    private readonly RecordHandlerBase3 handler;

    public ContextOwner4()
    {
        handler = new RecordHandlerBase3(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementVisitor5 GetTarget()
    {
        return handler;
    }
}
