/// <summary>
/// Stateless, with one shared Instance. abio takes a value through bacu and hands its edrb() result
/// to bacl.
/// </summary>
internal sealed class PassThroughHandler : NodeVisitorBase
{
    public PassThroughHandler()
    {
    }

    public static readonly PassThroughHandler Instance = new PassThroughHandler();

    public override void abio(EvalStack stack)
    {
        var value = stack.bacu();

        stack.bacl(value.edrb());
    }
}
