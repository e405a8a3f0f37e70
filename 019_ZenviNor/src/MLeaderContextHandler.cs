/*
 * Base writer for multileader context data. It attaches the given bit writer as its buffer, keeps
 * the context data for subclasses, and provides empty hooks for leader lines, leader nodes and the
 * end of the context.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class MLeaderContextHandler : CadObjectWriter
{
    protected readonly CadMLeaderContextData contextData;
    public MLeaderContextHandler(BitWriter5 writer, CadMLeaderContextData contextData, DimensionData dimensionData) : base(dimensionData)
    {
        this.SetBuffer(writer);
        this.contextData = contextData;
    }

    protected virtual void OnLeaderLine(CadMLeaderLine attribute)
    {
    }

    protected virtual void OnLeaderNode(CadMLeaderNode attribute)
    {
    }

    protected virtual void OnContextEnd()
    {
    }
}
