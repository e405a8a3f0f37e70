/// <summary>
/// Reads and applies ByteMarker elements. ReadEntity fills a marker from the state's header: it
/// takes one value as the tag and valueCount (4) values as its contents. ProcessEntity hands the
/// marker to the object on top of the state's stack and then defers to the base class. Both return
/// false, rather than throwing, when the state or element is unusable.
/// </summary>
internal sealed class IndexedWriteRule : CodecBase4
{
    private int valueCount = 4;

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ByteMarker();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        ByteMarker marker = default(ByteMarker);
        if (state == null)
        {
            return false;
        }
        marker = element as ByteMarker;
        if (marker == null)
        {
            return false;
        }
        if (state.GetHeader() == null)
        {
            return false;
        }
        try
        {
            marker.SetTag(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            marker.SetValues(state.GetHeader().__ne72e56a37e6939219efab4b5(valueCount));
        }
        catch (System.Exception)
        {
            // Any exception from either header read becomes false. The marker may already hold its
            // tag by then.
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        ByteMarker marker = default(ByteMarker);
        if (state == null)
        {
            return false;
        }
        marker = element as ByteMarker;
        if (marker == null)
        {
            return false;
        }
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().emkw().awof(marker);
        }
        return base.ProcessEntity(state, element);
    }
}
