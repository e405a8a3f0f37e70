/// <summary>
/// Creates a RenderState with its flag set to false, then gives it the resource from Codec2.avyw()
/// for Horizontal or a new writer context for Vertical; any other kmb value returns null.
/// </summary>
internal sealed class AewBuilder
{
    public static RenderState Build(kmb a2)
    {
        var state = new RenderState();
        state.SetFlag(false);
        switch (a2)
        {
            case kmb.Horizontal:
                state.SetResource(Codec2.avyw());
                break;
            case kmb.Vertical:
                state.SetContext(WriterState.CreateState(false));
                break;
            default:
                return null;
        }

        return state;
    }
}
