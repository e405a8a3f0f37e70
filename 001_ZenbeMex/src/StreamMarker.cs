/// <summary>
/// A shared, stateless visitor whose single override writes code 4 to the target on a break.
/// </summary>
internal sealed class StreamMarker : NodeVisitorBase
{
    public StreamMarker()
    {
    }

    public static readonly StreamMarker Instance = new StreamMarker();

    public override void WriteBreak(EvalStack target)
    {
        target.WriteCode(4);
    }
}
