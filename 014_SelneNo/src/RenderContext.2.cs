/// <summary>
/// Plain holder of six public data fields, built from an InstanceState passed to the base.
/// </summary>
internal sealed class RenderContext : InstanceState
{
    public ShortPair Pair;
    public CoefficientTable Body;
    public ByteSegment Segment;
    public ValueBlock Values;
    public TimeRecord Time;
    public DataBlock Data;

    public RenderContext(InstanceState state) : base(state)
    {
    }
}
