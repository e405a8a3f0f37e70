/// <summary>
/// Passes the mna value of an r1 record's d() to state.v.
/// </summary>
internal sealed class PropertyRenderer : nU3
{
    public PropertyRenderer()
    {
    }
    protected override void nU3iFd(FileHeader3 header, DrawingState state)
    {
        r1 record = (r1)header;
        state.v(record.d().mna());
    }
}
