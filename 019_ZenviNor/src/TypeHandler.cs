/*
 * Base for handlers that apply a protocol message to a segment buffer, plus a fixed table of nine
 * handler instances that is searched by type id.
 */
#pragma warning disable 1591

internal abstract class TypeHandler
{
    internal abstract int GetTypeId();

    internal abstract void Apply(ProtocolMessage message, ref SegmentBuffer buffer);

    private static readonly TypeHandler[] handlers = new TypeHandler[] {new RunLengthDecoder6(), new StyleModifier(), new NoOpStepHandler(), new DefaultIntRecord(), new PayloadDecoder2(), new RunLengthDecoder2(), new RleDecoder2(), new ApplyStep(), new ChunkSplitter()};

    /// <summary>
    /// Searches the table in order and returns the first handler whose id matches, or null if none
    /// does.
    /// </summary>
    internal static TypeHandler FindById(int id)
    {
        foreach (TypeHandler handler in handlers)
        {
            if (handler.GetTypeId() == id)
            {
                return handler;
            }
        }

        return null;
    }
}
