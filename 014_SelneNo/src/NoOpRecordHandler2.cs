/*
 * WMF record handler whose record processing and object-selection methods do nothing, so records
 * routed to it have no effect.
 */
using SelneNo.FileFormats.Wmf.Objects;

sealed class NoOpRecordHandler2 : WmfRecordHandler
{
    public NoOpRecordHandler2()
    {
    }

    public override void ProcessRecord(WmfObject graphicsObject, BinaryStreamReader reader, WmfRecord record)
    {
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
    }
}
