/*
 * Pairs a GridLocation, fixed at construction, with a DecoderBase that starts null and can be
 * replaced at any time through SetExtraData.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ObjectContext
{
    private readonly GridLocation context;
    private DecoderBase extraData;

    public ObjectContext(GridLocation table)
    {
        this.context = table;
        this.extraData = null;
    }

    public GridLocation GetContext()
    {
        return this.context;
    }

    public DecoderBase GetExtraData()
    {
        return this.extraData;
    }

    public void SetExtraData(DecoderBase value)
    {
        this.extraData = value;
    }
}
