/*
 * Fills a CMX arrow spec from the stream as path points followed by one float arrow offset, with a
 * separate versioned layout, and registers specs in the shared cache by object id.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxArrowSpecReader : CmxRecordReader, IEncoder<CmxArrowSpec>
{
    public CmxArrowSpecReader()
    {
    }

    public void Encode(StreamFilterState state, CmxArrowSpec spec)
    {
        spec.Points = this.ReadPathPoints(state, 5);
        spec.ArrowOffset = state.GetReader().ReadFloat();
    }

    public void EncodeWithQuality(StreamFilterState state, CmxArrowSpec spec, byte version, int length)
    {
        // Only version 1 is read here; any other version leaves the spec's points and offset as
        // they were.
        if (version == 1)
        {
            spec.Points = this.ReadPathPoints(state, 9);
            spec.ArrowOffset = state.GetReader().ReadFloat();
        }
    }

    public void EncodeWithTag(StreamFilterState state, CmxArrowSpec spec, ushort objectId)
    {
        state.GetCache().GetArrows()[objectId] = spec;
    }
}
