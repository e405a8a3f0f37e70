/// <summary>
/// Replays a WMF create-region record: the object must be a WmfCreateRegion, else an
/// ArgumentException naming both types is thrown, and its Index and Region are passed on through
/// the context's call chain.
/// </summary>
internal sealed class CreateRegionRecord : WmfRecordHandler
{
    public override void ApplyRecord(global::SelneNo.FileFormats.Wmf.Objects.WmfObject graphicObject, bool isPlayback, global::IPositionable context)
    {
        global::SelneNo.FileFormats.Wmf.Objects.WmfCreateRegion createRegion = graphicObject as global::SelneNo.FileFormats.Wmf.Objects.WmfCreateRegion;
        if (createRegion == null)
        {
            throw new global::System.ArgumentException(GetType().Name + global::StringDecoder.DecodeString(312921183) + graphicObject.GetType().Name);
        }

        context.__n5494c4c189119ddac4bbeb55().bxzg().adjh(createRegion.Index, createRegion.Region);
    }
}
