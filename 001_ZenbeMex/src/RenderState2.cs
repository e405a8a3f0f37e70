/// <summary>
/// A plain holder of public fields: a tag, handler and converter arrays, an index and options.
/// </summary>
internal sealed class RenderState2
{
    public object tag;
    public FiveTuple<MemberWriter, okv, long, byte[], string>[] handlers;
    public hjx<MemberWriter, object, string>[] converters;
    public int index;
    public ParameterDescriptor options;

    public RenderState2()
    {
    }
}
